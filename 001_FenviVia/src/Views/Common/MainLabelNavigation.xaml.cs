/*
 * A reusable header view with three tappable elements: a back arrow, a menu icon and an extra
 * button. The arrow pops the current page from the modal or the normal navigation stack, depending
 * on IsModal. Taps on the menu icon and the extra button run on the main thread and only act when
 * their visibility flag is true. Each then runs its bound ICommand with its own parameter and
 * raises a matching C# event, so callers can use either a binding or an event handler. All
 * settings are bindable properties with two-way default binding, so a view model can both set and
 * read them.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainLabelNavigation : ContentView
    {
        public MainLabelNavigation()
        {
            // This must run before the gesture wiring below, because flecha, MenuIcon and
            // ExtraButton are created from the XAML here and are null until then.
            InitializeComponent();

            // Tapping the back arrow chooses the stack to pop from IsModal, as read at the moment
            // of the tap. A page shown with a modal push needs IsModal set to true, or the normal
            // stack is popped instead.
            flecha.GestureRecognizers.Add(new TapGestureRecognizer(async (view) =>
            {
                if (IsModal)
                {
                    Navigation.PopModalAsync();
                }
                else
                {
                    Navigation.PopAsync();
                }
            }));

            // The menu icon's recognizer is built here but attached only further down, together
            // with the extra button's recognizer.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // The handler is queued on the main thread, so the bound command and any Clicked
                // subscribers run on the UI thread even if the tap arrives elsewhere.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The flag is checked at tap time rather than by removing the recognizer. With
                    // IsVisibleMenu left at its default of false, a tap on the icon is ignored
                    // completely and Clicked is not raised.
                    if (IsVisibleMenu)
                    {
                        //calling the icommand
                        if (Command != null)
                        {
                            // The command runs before Clicked is raised. A null Command skips this
                            // step, but the event still fires.
                            Command.Execute(CommandParameter);
                        }

                        //c#  custom event
                        Clicked?.Invoke(this, EventArgs.Empty);
                    }
                });
            };

            TapGestureRecognizer tap1 = new TapGestureRecognizer();
            tap1.Tapped += (s, e) =>
            {
                // This is the same main-thread dispatch as for the menu icon, so extra-button
                // handlers also run on the UI thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The extra button is inert until IsVisibleExtraButton is true. Its default is
                    // false, so a tap does nothing until a binding enables it.
                    if (IsVisibleExtraButton)
                    {
                        //calling the icommand
                        if (CommandExtraButton != null)
                        {
                            // CommandExtraButtonParameter is passed here, kept separate from
                            // CommandParameter, so the two buttons can send different values to
                            // their commands.
                            CommandExtraButton.Execute(CommandExtraButtonParameter);
                        }

                        //c#  custom event
                        ClickedExtraButton?.Invoke(this, EventArgs.Empty);
                    }
                });
            };

            // Each recognizer is added once in the constructor, so each view instance has exactly
            // one menu handler and one extra-button handler.
            MenuIcon.GestureRecognizers.Add(tap);
            ExtraButton.GestureRecognizers.Add(tap1);


        }

        #region Properties

        /// <summary>
        /// The default of false means the back arrow calls PopAsync unless a page sets this
        /// property.
        /// </summary>
        public static BindableProperty IsModalProperty = BindableProperty.Create(nameof(IsModal), typeof(bool), typeof(MainLabelNavigation), false, BindingMode.TwoWay, null, null, null, null, null);
        public bool IsModal
        {
            get { return (bool)GetValue(IsModalProperty); }
            set { SetValue(IsModalProperty, value); }
        }

        /// <summary>
        /// The default is an empty string, so the header starts with no text until one is bound.
        /// </summary>
        public static BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(RoundedLabel), "", BindingMode.TwoWay, null, null, null, null, null);
        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// This defaults to true, unlike the menu and extra-button flags, which start as false.
        /// </summary>
        public static BindableProperty IsVisibleTextProperty = BindableProperty.Create(nameof(IsVisibleText), typeof(bool), typeof(RoundedLabel), true, BindingMode.TwoWay, null, null, null, null);
        public bool IsVisibleText
        {
            get { return (bool)GetValue(IsVisibleTextProperty); }
            set { SetValue(IsVisibleTextProperty, value); }
        }

        /// <summary>
        /// This flag decides whether a menu tap runs Command and raises Clicked.
        /// </summary>
        public static BindableProperty IsVisibleMenuProperty = BindableProperty.Create(nameof(IsVisibleMenu), typeof(bool), typeof(MainLabelNavigation), false, BindingMode.TwoWay, null, null, null, null, null);
        public bool IsVisibleMenu
        {
            get { return (bool)GetValue(IsVisibleMenuProperty); }
            set { SetValue(IsVisibleMenuProperty, value); }
        }

        /// <summary>
        /// This is the command the menu icon runs on a tap, but only while IsVisibleMenu is true.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
        propertyName: "Command",
        returnType: typeof(ICommand),
        declaringType: typeof(MainLabelNavigation),
        defaultValue: default(ICommand),
        defaultBindingMode: BindingMode.TwoWay);
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// This value is passed unchanged to Command.Execute on each accepted menu tap. It defaults
        /// to null.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
                                                                                propertyName: "CommandParameter",
                                                                                returnType: typeof(object),
                                                                                declaringType: typeof(MainLabelNavigation),
                                                                                defaultValue: default(object),
                                                                                defaultBindingMode: BindingMode.TwoWay);
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// This event is raised after Command on each accepted menu tap, with EventArgs.Empty as
        /// its arguments.
        /// </summary>
        public event EventHandler Clicked;

        public static BindableProperty IsVisibleExtraButtonProperty = BindableProperty.Create(nameof(IsVisibleExtraButton), typeof(bool), typeof(MainLabelNavigation), false, BindingMode.TwoWay, null, null, null, null, null);
        public bool IsVisibleExtraButton
        {
            get { return (bool)GetValue(IsVisibleExtraButtonProperty); }
            set { SetValue(IsVisibleExtraButtonProperty, value); }
        }

        /// <summary>
        /// This defaults to white when no colour is bound.
        /// </summary>
        public static BindableProperty ExtraButtonIconColorProperty = BindableProperty.Create(nameof(ExtraButtonIconColor), typeof(Color), typeof(MainLabelNavigation), Color.White, BindingMode.TwoWay, null, null, null, null, null);
        public Color ExtraButtonIconColor
        {
            get
            {
                return (Color)GetValue(ExtraButtonIconColorProperty);
            }
            set { SetValue(ExtraButtonIconColorProperty, value); }
        }

        /// <summary>
        /// This defaults to an empty string, so the extra button has no icon until a value is set.
        /// </summary>
        public static BindableProperty ExtraButtonIconProperty = BindableProperty.Create(nameof(ExtraButtonIcon), typeof(string), typeof(MainLabelNavigation), string.Empty, BindingMode.TwoWay, null, null, null, null, null);
        public string ExtraButtonIcon
        {
            get
            {
                return (string)GetValue(ExtraButtonIconProperty);
            }
            set { SetValue(ExtraButtonIconProperty, value); }
        }

        /// <summary>
        /// This is the command the extra button runs on a tap, but only while IsVisibleExtraButton
        /// is true.
        /// </summary>
        public static readonly BindableProperty CommandExtraButtonProperty = BindableProperty.Create(
                                                                                propertyName: "CommandExtraButton",
                                                                                returnType: typeof(ICommand),
                                                                                declaringType: typeof(MainLabelNavigation),
                                                                                defaultValue: default(ICommand),
                                                                                defaultBindingMode: BindingMode.TwoWay);
        public ICommand CommandExtraButton
        {
            get { return (ICommand)GetValue(CommandExtraButtonProperty); }
            set { SetValue(CommandExtraButtonProperty, value); }
        }

        public static readonly BindableProperty CommandExtraButtonParameterProperty = BindableProperty.Create(
                                                                                propertyName: "CommandExtraButtonParameter",
                                                                                returnType: typeof(object),
                                                                                declaringType: typeof(MainLabelNavigation),
                                                                                defaultValue: default(object),
                                                                                defaultBindingMode: BindingMode.TwoWay);
        public object CommandExtraButtonParameter
        {
            get { return GetValue(CommandExtraButtonParameterProperty); }
            set { SetValue(CommandExtraButtonParameterProperty, value); }
        }

        /// <summary>
        /// This event is raised after CommandExtraButton on each extra-button tap that passes the
        /// visibility check.
        /// </summary>
        public event EventHandler ClickedExtraButton;

        #endregion


    }
}
