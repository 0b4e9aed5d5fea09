// Part of the phone stand-in (stubs/Device): the visible page as text. Every element a person sees or touches gets
// a line, numbered in visual order, so that a command (or a test) can name it by number or by its text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessPhone
{
    /// <summary>One numbered line of the screen.</summary>
    public sealed class Shown
    {
        public int Number { get; internal set; }
        /// <summary>"" for plain text, else botón, texto, interruptor, casilla, selector, fecha, hora, deslizador,
        /// contador, imagen, fila, pestaña, herramienta, menú.</summary>
        public string Kind { get; internal set; }
        /// <summary>What a command may call it by: its text, an entry's placeholder, the label before a switch.</summary>
        public string Name { get; internal set; }
        public string Text { get; internal set; }
        public object Target { get; internal set; }
        internal int Depth;
        public override string ToString() =>
            $"{new string(' ', Depth * 3)}{Number,2}. {(Kind == "" ? "" : "[" + Kind + "] ")}{Text}";
    }

    /// <summary>A list row: a ListView cell, or an item of a CollectionView / items control.</summary>
    public sealed class Row
    {
        public View Owner { get; internal set; }
        public Cell Cell { get; internal set; }
        public View View { get; internal set; }
        public object Item { get; internal set; }
        public int List { get; internal set; }
        public int Group { get; internal set; } = -1;
        public int Index { get; internal set; }
    }

    public sealed class Tab
    {
        public Page Owner { get; internal set; }
        public Page Page { get; internal set; }
    }

    public sealed class FlyoutToggle
    {
        public FlyoutPage Page { get; internal set; }
    }

    public sealed class Snapshot
    {
        public Page Page { get; internal set; }
        public string Title { get; internal set; }
        public IReadOnlyList<Shown> Items { get; internal set; }
        public string Text { get; internal set; }
        public override string ToString() => Text;
    }

    static class Pages
    {
        public static Page Top(Application app) => app?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app?.MainPage;

        /// <summary>The visible page and the containers it sits in, outermost first.</summary>
        public static IEnumerable<Page> Chain(Page page)
        {
            for (; page != null; page = Inner(page)) yield return page;
        }

        /// <summary>Every page Android keeps on screen (a flyout's menu and detail both), containers first.</summary>
        public static IEnumerable<Page> Living(Page page)
        {
            if (page == null) yield break;
            yield return page;
            var inner = page is FlyoutPage f ? Living(f.Flyout).Concat(Living(f.Detail)) : Living(Inner(page));
            foreach (var p in inner) yield return p;
        }

        static Page Inner(Page page) => page switch
        {
            FlyoutPage f => f.IsPresented ? f.Flyout : f.Detail,
            NavigationPage n => n.CurrentPage,
            MultiPage<Page> m => m.CurrentPage,
            CarouselPage c => c.CurrentPage,
            _ => null,
        };
    }

    sealed class ScreenReader
    {
        static readonly ConditionalWeakTable<View, Dictionary<object, View>> itemViews = new ConditionalWeakTable<View, Dictionary<object, View>>();
        readonly List<Shown> items = new List<Shown>();
        readonly StringBuilder text = new StringBuilder();
        string lastLabel;
        int depth, lists;

        public static Snapshot Read(Application app, IEnumerable<object> dialogs, IEnumerable<string> statusBar)
        {
            var r = new ScreenReader();
            var chain = Pages.Chain(Pages.Top(app)).ToList();
            var page = chain.LastOrDefault();
            var title = chain.AsEnumerable().Reverse().Select(p => p.Title).FirstOrDefault(t => !string.IsNullOrEmpty(t)) ?? "";
            bool canGoBack = chain.OfType<NavigationPage>().Any(n => n.StackDepth > 1) || app?.MainPage?.Navigation.ModalStack.Count > 0;
            r.text.AppendLine($"== {title} =={(canGoBack ? "  (← back)" : "")}{(chain.Any(p => p.IsBusy) ? "  (cargando…)" : "")}");
            foreach (var flyout in chain.OfType<FlyoutPage>())
                r.Add("menú", flyout.IsPresented ? "cerrar menú" : "☰ menú", new FlyoutToggle { Page = flyout });
            if (page != null)
            {
                var titleView = NavigationPage.GetTitleView(page);
                if (titleView != null) r.Walk(titleView, false);
                foreach (var tool in chain.SelectMany(p => p.ToolbarItems))
                    r.Add("herramienta", tool.Text ?? ImageName(tool.IconImageSource), tool);
                if (!(page is FlyoutPage || page is MultiPage<Page> || page is NavigationPage))
                    foreach (var child in Children(page)) r.Walk(child, false);
            }
            foreach (var tabs in chain.OfType<MultiPage<Page>>())
                foreach (var tab in tabs.Children)
                    r.Add("pestaña", (tab.Title ?? "") + (tab == tabs.CurrentPage ? " *" : ""), new Tab { Owner = tabs, Page = tab }, tab.Title);
            foreach (var line in statusBar ?? Enumerable.Empty<string>()) r.text.AppendLine("[notificación] " + line);
            foreach (var dialog in dialogs)
            {
                var (kind, head, message, buttons) = Describe(dialog);
                r.text.AppendLine($"┌─ {kind}: {head}");
                if (!string.IsNullOrEmpty(message)) r.text.AppendLine("│ " + Clean(message));
                r.text.AppendLine("└─ " + string.Join("  ", buttons.Select(b => "[" + b + "]")));
            }
            return new Snapshot { Page = page, Title = title, Items = r.items, Text = r.text.ToString().TrimEnd() };
        }

        public static (string Kind, string Title, string Message, List<string> Buttons) Describe(object dialog) => dialog switch
        {
            AlertArguments a => ("aviso", a.Title, a.Message, new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList()),
            ActionSheetArguments s => ("opciones", s.Title, null,
                (s.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null).ToList()),
            _ => ("?", dialog.ToString(), null, new List<string>()),
        };

        Shown Add(string kind, string line, object target, string name = null)
        {
            var shown = new Shown { Number = items.Count + 1, Kind = kind, Text = line, Name = name ?? line, Target = target, Depth = depth };
            items.Add(shown);
            text.AppendLine(shown.ToString());
            return shown;
        }

        // inside: the element's texts already stand in the line of the row or button that holds it
        void Walk(Element element, bool inside)
        {
            // Only IsVisible and Opacity hide an element here; one scrolled out of a ScrollView or
            // clipped by its parent is still read, unlike a real screen, which shows only what
            // fits.
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0)) return;
            switch (element)
            {
                case Label label:
                    var said = LabelText(label);
                    if (HasTap(label)) Add("botón", said != "" ? said : Icons(new[] { label }) is var icon && icon != "" ? icon : "(icono)", label);
                    else if (!inside && said != "") Add("", said, label);
                    if (said != "") lastLabel = said;
                    return;
                case Entry entry:
                    Input(entry.Placeholder, entry.IsPassword ? new string('•', entry.Text?.Length ?? 0) : entry.Text, entry);
                    return;
                case Editor editor:
                    Input(editor.Placeholder, editor.Text, editor);
                    return;
                case SearchBar search:
                    Input(search.Placeholder, search.Text, search);
                    return;
                case Button button:
                    Add("botón", Clean(button.Text) is var b && b != "" ? b : ImageName(button.ImageSource), button);
                    return;
                case ImageButton imageButton:
                    Add("botón", ImageName(imageButton.Source), imageButton);
                    return;
                case Switch toggle:
                    Control("interruptor", toggle.IsToggled ? "sí" : "no", toggle);
                    return;
                case CheckBox check:
                    Control("casilla", check.IsChecked ? "sí" : "no", check);
                    return;
                case Picker picker:
                    var chosen = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "—";
                    var title = picker.Title ?? Take();
                    Add("selector", $"{title}: {chosen}  ({string.Join(" | ", picker.Items)})", picker, title);
                    return;
                case DatePicker date:
                    // The date is always written as yyyy-MM-dd, whatever the DatePicker's Format,
                    // unlike Forms on Android, which displays it in that format ("d" by default).
                    Control("fecha", date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), date);
                    return;
                case TimePicker time:
                    // Likewise the time is always written as hh:mm, ignoring the TimePicker's
                    // Format, which Android uses for display.
                    Control("hora", time.Time.ToString(@"hh\:mm"), time);
                    return;
                case Slider slider:
                    Control("deslizador", $"{slider.Value:0.##} ({slider.Minimum:0.##}–{slider.Maximum:0.##})", slider);
                    return;
                case Stepper stepper:
                    Control("contador", $"{stepper.Value:0.##}", stepper);
                    return;
                case Image image when !HasTap(image):
                    if (!inside) Add("imagen", ImageName(image.Source), image);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning) text.AppendLine(new string(' ', depth * 3) + "    (cargando…)");
                    return;
                case ListView list:
                    ListRows(list);
                    return;
                case ItemsView itemsView:
                    ItemRows(itemsView, itemsView.ItemsSource, itemsView.ItemTemplate);
                    // Only a string EmptyView gets a line here; a View set as EmptyView, or an
                    // EmptyViewTemplate, shows nothing, unlike CollectionView, which displays it
                    // when the source is empty.
                    if (itemsView.ItemsSource?.Cast<object>().Any() != true && itemsView.EmptyView is string empty) Add("", empty, itemsView);
                    return;
            }
            // a custom control with several visible taps inside (a title bar: back, extra button, menu) shows each of them
            if (element is View view && (HasTap(view) || IsCustomButton(view) && Descendants(view).Count(e => e is View w && HasTap(w)
                && new[] { w }.Concat(Descendants(w)).Any(d => d is Image || d is Label l && !string.IsNullOrEmpty(l.Text))) < 2))
            {
                var state = view.GetType().GetProperty("Checked") ?? view.GetType().GetProperty("IsChecked");
                var mark = state?.PropertyType == typeof(bool) ? ((bool)state.GetValue(view) ? " (sí)" : " (no)") : "";
                Add("botón", TextInside(view) + mark, view);
                if (IsCustomButton(view)) return;
                depth++;
                foreach (var child in Children(view)) Walk(child, true);
                depth--;
                return;
            }
            var source = element.GetType().GetProperty("ItemsSource");
            var template = element.GetType().GetProperty("ItemTemplate");
            if (element is View owner && source?.GetValue(element) is IEnumerable any && template?.PropertyType == typeof(DataTemplate))
            {
                ItemRows(owner, any, (DataTemplate)template.GetValue(element));
                return;
            }
            foreach (var child in Children(element)) Walk(child, inside);
        }

        void ListRows(ListView list)
        {
            int number = ++lists;
            if (list.HeaderElement != null) Walk(list.HeaderElement, false);
            var all = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
                for (int g = 0; g < all.Count; g++)
                {
                    var group = all.GetGroup(g);
                    var head = group.HeaderContent != null ? CellText(group.HeaderContent) : Clean(group.Name);
                    text.AppendLine(new string(' ', depth * 3) + $"    — {head} —");
                    for (int i = 0; i < group.Count; i++) CellRow(list, number, group[i], g, i);
                }
            else
                for (int i = 0; i < all.Count; i++) CellRow(list, number, all[i], -1, i);
            if (list.FooterElement != null) Walk(list.FooterElement, false);
        }

        void CellRow(ListView list, int number, Cell cell, int group, int index)
        {
            var view = (cell as ViewCell)?.View;
            if (view != null && !view.IsVisible) return;
            var menu = cell.ContextActions.Count > 0 ? "  (menú: " + string.Join(" | ", cell.ContextActions.Select(m => m.Text)) + ")" : "";
            Add("fila", CellText(cell) + menu, new Row { Owner = list, Cell = cell, View = view, Item = cell.BindingContext, List = number, Group = group, Index = index }, CellText(cell));
            RowInside(view);
        }

        void ItemRows(View owner, IEnumerable source, DataTemplate template)
        {
            int number = ++lists, index = 0;
            foreach (var item in source ?? Enumerable.Empty<object>())
            {
                var view = ItemView(owner, item, template);
                if (view != null && !view.IsVisible) { index++; continue; }
                var said = view != null ? TextInside(view) : Clean(item?.ToString());
                Add("fila", said, new Row { Owner = owner, View = view, Item = item, List = number, Index = index++ });
                RowInside(view);
            }
        }

        void RowInside(View view)
        {
            if (view == null) return;
            depth++;
            foreach (var child in Children(view)) Walk(child, true);
            depth--;
        }

        static View ItemView(View owner, object item, DataTemplate template)
        {
            if (template == null || item == null) return null;
            // Every item of the source gets a view, built once and kept per owner, keyed by item
            // reference. Android's CollectionView instead inflates views only for rows near the
            // screen and recycles them for other items.
            var cache = itemViews.GetValue(owner, _ => new Dictionary<object, View>(ReferenceEqualityComparer.Instance));
            if (cache.TryGetValue(item, out var view)) return view;
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, owner);
            var content = template.CreateContent();
            view = content as View ?? (content as ViewCell)?.View;
            if (view == null) return null;
            view.BindingContext = item;
            if (owner is ItemsView itemsView) itemsView.AddLogicalChild(view);
            return cache[item] = view;
        }

        // a control without text of its own is named by the label just before it
        string Take()
        {
            var label = lastLabel;
            lastLabel = null;
            return label;
        }

        void Control(string kind, string value, View view)
        {
            var label = Take();
            Add(kind, label == null ? value : $"{label}: {value}", view, label ?? "");
        }

        void Input(string placeholder, string value, View view)
        {
            var label = Take();
            Add("texto", $"{placeholder ?? label}: \"{value ?? ""}\"", view, placeholder ?? label ?? "");
        }

        public static IEnumerable<Element> Children(Element element)
        {
            var children = ((IElementController)element).LogicalChildren;
            return element is Grid ? children.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c)) : children;
        }

        public static IEnumerable<Element> Descendants(Element element) =>
            Children(element).Where(c => !(c is VisualElement v) || v.IsVisible).SelectMany(c => new[] { c }.Concat(Descendants(c)));

        public static bool HasTap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        public static bool IsCustomButton(View view) => !(view is Button || view is ImageButton) && view.GetType().GetEvent("Clicked") != null;

        static string CellText(Cell cell) => cell switch
        {
            TextCell t => string.Join(" · ", new[] { Clean(t.Text), Clean(t.Detail) }.Where(s => s != "")),
            SwitchCell s => $"{Clean(s.Text)}: {(s.On ? "sí" : "no")}",
            EntryCell e => $"{Clean(e.Label)}: \"{e.Text}\"",
            ViewCell v when v.View != null => TextInside(v.View),
            _ => "",
        };

        static string TextInside(View view)
        {
            var all = new[] { view }.Concat(Descendants(view)).ToList();
            var said = string.Join(" · ", all.OfType<Label>().Select(LabelText).Where(s => s != ""));
            if (said == "") said = string.Join(" ", all.OfType<Image>().Select(i => "[imagen " + ImageName(i.Source) + "]"));
            if (said == "") said = Icons(all.OfType<Label>());
            return said != "" ? said : "(" + view.GetType().Name + ")";
        }

        static string LabelText(Label label) =>
            Clean(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);

        // an icon-font glyph (private use area) is named by its code: (icono f053)
        static string Icons(IEnumerable<Label> labels) => string.Join(" ", labels
            .Select(l => new string((l.Text ?? "").Where(c => c >= '\uE000' && c <= '\uF8FF').ToArray())).Where(g => g != "")
            .Select(g => "(icono " + string.Join(" ", g.Select(c => ((int)c).ToString("x"))) + ")"));

        static string ImageName(ImageSource source) => source switch
        {
            FileImageSource file => file.File,
            UriImageSource uri => uri.Uri?.ToString(),
            FontImageSource font => "icono",
            null => "",
            _ => "imagen",
        };

        /// <summary>One line, without icon-font glyphs (private use area).</summary>
        public static string Clean(string s) =>
            string.Join(" ", new string((s ?? "").Where(c => c < '\uE000' || c > '\uF8FF').ToArray())
                .Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
    }
}
