// Part of the phone stand-in (stubs/Device): the phone a person or a test holds. It starts an app the way Android
// does, keeps the pages' lifecycle (appearing, disappearing, platform enabled) as the screen changes, shows alerts
// and action sheets, and carries out touches. Each command runs on the main loop and returns once the app is idle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessPhone
{
    public sealed partial class Phone : IDisposable
    {
        readonly List<object> dialogs = new List<object>();   // alerts and action sheets, the top one last
        readonly List<Page> living = new List<Page>();         // pages that have had SendAppearing

        public MainLoop Loop { get; } = new MainLoop();
        public TextWriter Output { get; set; } = Console.Out;
        /// <summary>What the phone said besides the screen: opened links, errors, notifications.</summary>
        public List<string> Log { get; } = new List<string>();
        /// <summary>What the app threw (on Android, crashes). A command after which the app threw throws
        /// <see cref="AppErrorException"/> unless ThrowAppErrors is false.</summary>
        public List<Exception> Errors { get; } = new List<Exception>();
        public bool ThrowAppErrors { get; set; } = true;
        /// <summary>Commands that need the other stand-ins (scan, photo, file, push, notification): name → action on the rest of the line.</summary>
        public Dictionary<string, Action<string>> Hooks { get; } = new Dictionary<string, Action<string>>();
        /// <summary>The lines of the notifications shown in the status bar.</summary>
        public Func<IEnumerable<string>> StatusBar { get; set; }

        public Phone()
        {
            Loop.Error += Failed;
            Loop.WaitsForUser = () => dialogs.Count > 0;
            Loop.Invoke(() =>
            {
                typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                SetUp();
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, a) => Show(a));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (_, a) => Show(a));
            });
        }

        /// <summary>Sets Xamarin.Forms up for this phone (what Forms.Init does on Android).</summary>
        public void SetUp() => Headless.SetUp(this);

        public Application App => Application.Current;

        /// <summary>Runs <paramref name="launch"/> on the main thread (it creates the Application), starts the app
        /// and waits until its first page has appeared and settled.</summary>
        public Phone Start(Func<Application> launch) => Do(() =>
        {
            var app = launch() ?? Application.Current;
            // Android drops the modal pages when the main page is replaced
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) ClearModals(app); };
            app.SendStart();
        }, 0);

        void Failed(Exception e)
        {
            lock (Errors) Errors.Add(e);
            Say("[error] " + e);
        }

        public void Say(string line)
        {
            lock (Log) Log.Add(line);
            Output?.WriteLine(line);
        }

        void Show(object dialog)
        {
            if (Loop.IsMainThread) dialogs.Add(dialog);
            else Loop.Enqueue(() => dialogs.Add(dialog));
        }

        // --- reading the screen ---

        public Snapshot Read() => Loop.Invoke(() => ScreenReader.Read(App, dialogs, StatusBar?.Invoke()));
        public string Screen => Read().Text;
        public string Title => Read().Title;
        public Page Page => Read().Page;
        public IReadOnlyList<Shown> Items => Read().Items;
        /// <summary>The pending alerts and action sheets: (kind, title, message, buttons), the top one last.</summary>
        public IReadOnlyList<(string Kind, string Title, string Message, List<string> Buttons)> Dialogs =>
            Loop.Invoke(() => dialogs.Select(ScreenReader.Describe).ToList());
        public Shown Find(string target) => Loop.Invoke(() => Find(Read(), target, null));
        public bool Shows(string text) => Screen.Contains(text, StringComparison.OrdinalIgnoreCase);
        public T Invoke<T>(Func<T> func) => Loop.Invoke(func);
        public void Invoke(Action action) => Loop.Invoke(action);

        static Shown Find(Snapshot screen, string target, Func<Shown, bool> which)
        {
            target = target?.Trim() ?? "";
            if (int.TryParse(target, out int number))
            {
                var numbered = screen.Items.FirstOrDefault(i => i.Number == number) ?? throw new PhoneException($"No hay elemento {number} en la pantalla.");
                return which == null || which(numbered) ? numbered : throw new PhoneException($"El {number} ({numbered.Text}) no sirve para eso.");
            }
            var all = screen.Items.Where(which ?? (_ => true)).ToList();
            bool Same(string s) => string.Equals(ScreenReader.Clean(s), target, StringComparison.OrdinalIgnoreCase);
            bool Has(string s) => s?.Contains(target, StringComparison.OrdinalIgnoreCase) == true;
            return new Func<Shown, bool>[] { i => Same(i.Name), i => Same(i.Text), i => Has(i.Name), i => Has(i.Text) }
                .Select(test => all.Where(test).OrderBy(i => i.Kind == "" || i.Kind == "imagen" ? 1 : 0).FirstOrDefault())
                .FirstOrDefault(i => i != null) ?? throw new PhoneException($"No hay \"{target}\" en la pantalla.");
        }

        // --- commands (each waits until the app is idle) ---

        public Phone Tap(string target) => Touch(target, null, TapTarget);

        public Phone Type(string target, string text) => Touch(target, i => i.Kind == "texto", t =>
        {
            var input = t as InputView ?? throw new PhoneException("No se puede escribir ahí.");
            Focused(input, () =>
            {
                input.Text = text;
                (input as Entry)?.SendCompleted();
                (input as Editor)?.SendCompleted();
                (input as SearchBar)?.OnSearchButtonPressed();
            });
        });

        public Phone Pick(string target, string choice) => Touch(target, i => i.Kind is "selector" or "fecha" or "hora", t =>
        {
            switch (t)
            {
                case Picker picker:
                    var items = picker.Items.ToList();
                    int index = items.FindIndex(s => string.Equals(s, choice, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) index = items.FindIndex(s => s.Contains(choice, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) throw new PhoneException($"\"{choice}\" no está entre: {string.Join(" | ", items)}");
                    Focused(picker, () => picker.SelectedIndex = index);
                    break;
                case DatePicker date:
                    Focused(date, () => date.Date = DateTime.ParseExact(choice, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                case TimePicker time:
                    Focused(time, () => time.Time = TimeSpan.Parse(choice, CultureInfo.InvariantCulture));
                    break;
                default: throw new PhoneException("No es un selector.");
            }
        });

        public Phone Toggle(string target) => Touch(target, i => i.Kind is "interruptor" or "casilla" or "botón", t =>
        {
            if (t is Switch s) s.IsToggled = !s.IsToggled;
            else if (t is CheckBox c) c.IsChecked = !c.IsChecked;
            else TapTarget(t);
        });

        public Phone Slide(string target, double value) => Touch(target, i => i.Kind is "deslizador" or "contador", t =>
        {
            if (t is Slider s) s.Value = value;
            else if (t is Stepper st) st.Value = value;
            else throw new PhoneException("No es un deslizador.");
        });

        /// <summary>Taps a list row, by its number or text on the screen.</summary>
        public Phone Row(string target) => Touch(target, i => i.Kind == "fila", TapTarget);

        /// <summary>Taps row <paramref name="row"/> (from 1) of list <paramref name="list"/> (from 1, in screen order).</summary>
        public Phone Row(int list, int row) => Do(() =>
        {
            var screen = Ready();
            var rows = screen.Items.Where(i => i.Target is Row r && r.List == list).ToList();
            if (row < 1 || row > rows.Count) throw new PhoneException($"La lista {list} no tiene fila {row}.");
            TapTarget(rows[row - 1].Target);
        });

        /// <summary>Switches tab: by its title, its number on the screen, or its place among the tabs (from 1).</summary>
        public Phone TabTo(string target) => Do(() =>
        {
            var screen = Ready();
            var tabs = screen.Items.Where(i => i.Kind == "pestaña").ToList();
            bool place = int.TryParse(target, out int n) && !tabs.Any(t => t.Number == n);
            TapTarget(place ? (n >= 1 && n <= tabs.Count ? tabs[n - 1].Target : throw new PhoneException($"No hay pestaña {n}."))
                : Find(screen, target, i => i.Kind == "pestaña").Target);
        });

        /// <summary>Runs a row's context action (the long-press menu) by its text.</summary>
        public Phone Menu(string target, string action) => Touch(target, i => i.Kind == "fila", t =>
        {
            var cell = (t as Row)?.Cell ?? throw new PhoneException("No es una fila con menú.");
            var item = cell.ContextActions.FirstOrDefault(m => string.Equals(m.Text, action, StringComparison.OrdinalIgnoreCase))
                ?? throw new PhoneException($"El menú no tiene \"{action}\".");
            ((IMenuItemController)item).Activate();
        });

        /// <summary>Pulls a list to refresh: the list that holds the element named.</summary>
        public Phone Refresh(string target) => Touch(target, null, t =>
        {
            var element = (t as Row)?.Owner ?? t as Element;
            for (; element != null; element = element.Parent)
            {
                if (element is ListView list)
                {
                    if (!list.IsPullToRefreshEnabled) throw new PhoneException("Esa lista no se actualiza al jalarla.");
                    list.BeginRefresh();
                    return;
                }
                if (element is RefreshView refresh) { refresh.IsRefreshing = true; return; }
            }
            throw new PhoneException("No es una lista.");
        });

        /// <summary>Android's back button: closes an open dialog, else the page handles it, else pops a modal page.</summary>
        public Phone Back() => Do(() =>
        {
            if (dialogs.Count > 0)
            {
                var top = dialogs[^1];
                dialogs.Remove(top);
                if (top is AlertArguments a) a.SetResult(false);
                else ((ActionSheetArguments)top).SetResult(((ActionSheetArguments)top).Cancel);
                return;
            }
            var drawer = Pages.Chain(Pages.Top(App)).OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented);
            var modal = App.MainPage?.Navigation.ModalStack.LastOrDefault();
            if (drawer != null) drawer.IsPresented = false;
            else if (modal != null) { if (!modal.SendBackButtonPressed()) App.MainPage.Navigation.PopModalAsync(); }
            else if (App.MainPage?.SendBackButtonPressed() != true) Say("[la app pasa a segundo plano]");
        });

        /// <summary>Answers the top alert or action sheet with one of its buttons.</summary>
        public Phone Answer(string button) => Do(() =>
        {
            var top = dialogs.LastOrDefault() ?? throw new PhoneException("No hay ningún aviso abierto.");
            bool Is(string s) => s != null && string.Equals(s.Trim(), button.Trim(), StringComparison.OrdinalIgnoreCase);
            switch (top)
            {
                case AlertArguments a when Is(a.Accept): a.SetResult(true); break;
                case AlertArguments a when Is(a.Cancel): a.SetResult(false); break;
                case ActionSheetArguments s when s.Buttons.Concat(new[] { s.Destruction, s.Cancel }).FirstOrDefault(Is) is string chosen:
                    s.SetResult(chosen); break;
                default: throw new PhoneException($"El aviso no tiene el botón \"{button}\": {string.Join(" | ", ScreenReader.Describe(top).Buttons)}");
            }
            dialogs.Remove(top);
        });

        /// <summary>Runs one of the hooks the launcher registered (scan, photo, file, push, notification).</summary>
        public Phone Hook(string name, string argument) =>
            Do(() => (Hooks.TryGetValue(name, out var hook) ? hook : throw new PhoneException($"Este teléfono no sabe \"{name}\"."))(argument ?? ""));

        /// <summary>Waits until the app is idle and brings the pages' lifecycle up to date.</summary>
        public Phone Settle() => Settle(Loop.Operations);

        Phone Settle(int baseline)
        {
            for (int round = 0; round < 20; round++)
            {
                Loop.WaitIdle(baseline);
                if (!Loop.Invoke(UpdatePages)) break;
            }
            return this;
        }

        Phone Touch(string target, Func<Shown, bool> which, Action<object> action) => Do(() =>
        {
            var shown = Find(Ready(), target, which);
            if (shown.Target is VisualElement v && !v.IsEnabled) throw new PhoneException($"\"{shown.Name}\" está desactivado.");
            action(shown.Target);
        });

        Snapshot Ready()
        {
            if (dialogs.Count > 0) throw new PhoneException("Hay un aviso abierto: contesta con answer (o back).");
            return ScreenReader.Read(App, dialogs, null);
        }

        Phone Do(Action action, int? baseline = null)
        {
            int errors = Errors.Count, waiting = baseline ?? Loop.Operations;
            try { Loop.Invoke(action); }
            catch (Exception e) when (!(e is PhoneException)) { Failed(e); }
            Settle(waiting);
            lock (Errors) if (ThrowAppErrors && Errors.Count > errors) throw new AppErrorException(Errors[errors]);
            return this;
        }

        static void TapTarget(object target)
        {
            switch (target)
            {
                case Button button: button.SendClicked(); break;
                case ImageButton button: button.SendClicked(); break;
                case ToolbarItem tool: ((IMenuItemController)tool).Activate(); break;
                case Tab tab when tab.Owner is MultiPage<Page> tabs: tabs.CurrentPage = tab.Page; break;
                case FlyoutToggle toggle: toggle.Page.IsPresented = !toggle.Page.IsPresented; break;
                case Switch s: s.IsToggled = !s.IsToggled; break;
                case CheckBox c: c.IsChecked = !c.IsChecked; break;
                case Row row: TapRow(row); break;
                case View view when ScreenReader.HasTap(view):
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
                    break;
                case View view when ScreenReader.IsCustomButton(view):
                    // a custom button is clicked the way it is built: through the button or tap inside it, else its command and event
                    var inner = ScreenReader.Descendants(view).FirstOrDefault(e => e is Button || e is ImageButton || e is View w && ScreenReader.HasTap(w));
                    if (inner != null) { TapTarget(inner); break; }
                    if (view.GetType().GetProperty("Command")?.GetValue(view) is ICommand command)
                    {
                        var parameter = view.GetType().GetProperty("CommandParameter")?.GetValue(view);
                        if (command.CanExecute(parameter)) command.Execute(parameter);
                    }
                    var clicked = view.GetType().GetField("Clicked", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                    (clicked?.GetValue(view) as Delegate)?.DynamicInvoke(view, EventArgs.Empty);
                    break;
                default: throw new PhoneException("Eso no se puede tocar.");
            }
        }

        static void TapRow(Row row)
        {
            if (row.View != null && ScreenReader.HasTap(row.View)) { TapTarget(row.View); return; }
            switch (row.Owner)
            {
                case ListView list when row.Group >= 0: list.NotifyRowTapped(row.Group, row.Index, row.Cell); break;
                case ListView list: list.NotifyRowTapped(row.Index, row.Cell); break;
                case SelectableItemsView items when items.SelectionMode == SelectionMode.Multiple:
                    if (!items.SelectedItems.Remove(row.Item)) items.SelectedItems.Add(row.Item);
                    break;
                case SelectableItemsView items when items.SelectionMode == SelectionMode.Single: items.SelectedItem = row.Item; break;
                default:
                    var selected = row.Owner.GetType().GetProperty("SelectedItem");
                    if (selected?.CanWrite != true) throw new PhoneException("Esa fila no se puede tocar.");
                    selected.SetValue(row.Owner, row.Item);
                    break;
            }
        }

        // Android focuses a field or picker while the person uses it, then leaves it.
        static void Focused(VisualElement element, Action action)
        {
            element.SetValue(VisualElement.IsFocusedPropertyKey, true);
            action();
            element.SetValue(VisualElement.IsFocusedPropertyKey, false);
        }

        // Sends Appearing to the pages that came on screen and Disappearing to those that left, as Android's renderers
        // do, and lets the visible pages show their alerts (IsPlatformEnabled). True when something changed.
        bool UpdatePages()
        {
            var now = Pages.Living(Pages.Top(App)).ToList();
            var gone = living.Where(p => !now.Contains(p)).Reverse().ToList();
            foreach (var page in gone) { living.Remove(page); page.SendDisappearing(); }
            var come = now.Where(p => !living.Contains(p)).ToList();
            foreach (var page in now) page.IsPlatformEnabled = true;
            foreach (var page in come) { living.Add(page); page.SendAppearing(); }
            return gone.Count + come.Count > 0;
        }

        static void ClearModals(Application app)
        {
            var proxy = typeof(Application).GetProperty("NavigationProxy", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(app);
            var stack = typeof(NavigationProxy).GetField("_modalStack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(proxy);
            ((List<Page>)stack.GetType().GetProperty("Value").GetValue(stack)).Clear();
        }

        public void Dispose()
        {
            Loop.Dispose();
            Application.ClearCurrent();
        }
    }

    /// <summary>The command cannot be done on this screen (no such element, a dialog is open, ...).</summary>
    public sealed class PhoneException : InvalidOperationException
    {
        public PhoneException(string message) : base(message) { }
    }

    public sealed class AppErrorException : Exception
    {
        public AppErrorException(Exception error) : base("La app falló: " + error.Message, error) { }
    }
}
