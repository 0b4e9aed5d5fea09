/*
 * A tappable toggle view that flips a Checked flag, runs a bound command, raises a Clicked event
 * and restyles itself for the new state. Each state has its own badge background and label text
 * colors, held in bindable properties so XAML can set or bind them. Changes to Checked from a tap,
 * code or a binding all reach the setter and CheckedChanged. CheckedChanged fades the label and
 * badge out, swaps their colors and fades them back in. The colors are also reapplied at
 * construction and whenever the binding context changes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonSwitchBasicButton : ContentView
    {
        public Color BackgroundColor { get; set; }

        /// <summary>
        /// Two-way by default so a view model can supply the command; it runs on every enabled tap,
        /// after Checked has been toggled.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(propertyName: nameof(Command),
                                                                    returnType: typeof(ICommand),
                                                                    declaringType: typeof(CommonSwitchBasicButton),
                                                                    defaultValue: default(ICommand),
                                                                    defaultBindingMode: BindingMode.TwoWay);


        /// <summary>
        /// Passed as is to Command.Execute; null by default.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(propertyName: nameof(CommandParameter),
                                                            returnType: typeof(object),
                                                            declaringType: typeof(CommonSwitchBasicButton),
                                                            defaultValue: null,
                                                            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Badge background while Checked is true, registered under the same spelling as its
        /// accessor below. Both states default to DarkGray, so the badge looks the same until one
        /// is set.
        /// </summary>
        public static BindableProperty CheckedBackgroundColorProperty = BindableProperty.Create(propertyName: "CheckedBackgroudColor",
                                                returnType: typeof(Color),
                                                declaringType: typeof(CommonSwitchBasicButton),
                                                defaultValue: Color.DarkGray,
                                                defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty UncheckedBackgroundColorProperty = BindableProperty.Create(propertyName: "UncheckedBackgroudColor",
                                                returnType: typeof(Color),
                                                declaringType: typeof(CommonSwitchBasicButton),
                                                defaultValue: Color.DarkGray,
                                                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Label text colors for each state; both default to Black, so with defaults only the fade
        /// marks a toggle.
        /// </summary>
        public static BindableProperty CheckedTextColorProperty = BindableProperty.Create(propertyName: "CheckedTextColor",
                                                returnType: typeof(Color),
                                                declaringType: typeof(CommonSwitchBasicButton),
                                                defaultValue: Color.Black,
                                                defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty UncheckedTextColorProperty = BindableProperty.Create(propertyName: "UncheckedTextColor",
                                                returnType: typeof(Color),
                                                declaringType: typeof(CommonSwitchBasicButton),
                                                defaultValue: Color.Black,
                                                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The default must be a double for this double-typed property, hence the cast from the int
        /// literal 14.
        /// </summary>
        public static BindableProperty FontSizeProperty = BindableProperty.Create(propertyName: "FontSize",
                                                returnType: typeof(double),
                                                declaringType: typeof(CustomSwitchButton),
                                                defaultValue: (double)(14),
                                                defaultBindingMode: BindingMode.TwoWay);


        /// <summary>
        /// Label text; an empty string by default rather than null.
        /// </summary>
        public static BindableProperty TextoProperty = BindableProperty.Create(propertyName: "Texto",
                                                returnType: typeof(string),
                                                declaringType: typeof(CommonSwitchBasicButton),
                                                defaultValue: string.Empty,
                                                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The callback routes binding-driven changes through the Checked setter so the colors
        /// update; its SetValue receives the value already stored, so no further change is raised
        /// and it doesn't recurse. With the OneWay default, a tap changes this control's value but
        /// doesn't write back to a bound source unless the binding asks for TwoWay.
        /// </summary>
        public static BindableProperty CheckedProperty = BindableProperty.Create(propertyName: "Checked",
                                                            returnType: typeof(bool),
                                                            declaringType: typeof(CommonSwitchBasicButton),
                                                            propertyChanged: (bindable, value, newValue) =>
                                                            {
                                                                var btn = (CommonSwitchBasicButton)bindable;
                                                                btn.Checked = (bool)newValue;
                                                            },
                                                            defaultValue: false,
                                                            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Gates the tap handler: while false, a tap neither toggles Checked, runs Command nor
        /// raises Clicked.
        /// </summary>
        public static BindableProperty IsEnabledProperty = BindableProperty.Create(propertyName: "IsEnabled",
                                                                               returnType: typeof(bool),
                                                                               declaringType: typeof(CommonSwitchBasicButton),
                                                                    defaultValue: true,
                                                                    defaultBindingMode: BindingMode.TwoWay);

        public CommonSwitchBasicButton()
        {
            // Must run first, since it creates MainLabel and MainBadge, which CheckedChanged below
            // uses.
            InitializeComponent();

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // Runs on the main thread because the setter starts animations and assigns colors.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (IsEnabled)
                    {
                        // False becomes true and true becomes false, each through the setter so
                        // the restyle starts.
                        if (Checked == false)
                        {
                            Checked = true;
                        }
                        else
                        {
                            Checked = false;
                        }

                        // Runs after the toggle, so a command reading Checked from this control
                        // sees the new value.
                        if (Command != null && IsEnabled)
                        {
                            Command.Execute(CommandParameter);
                        }

                        // Raised last, with empty args.
                        Clicked?.Invoke(this, EventArgs.Empty);
                    }
                });
            };

            this.GestureRecognizers.Add(tap);
            // Applies the initial state's colors; the returned task isn't awaited, so the
            // constructor returns while the fades still run.
            CheckedChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Reapplies colors after a binding context change, since bound colors and Checked may
            // change with it.
            CheckedChanged();
        }

        public event EventHandler Clicked;

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        /// <summary>
        /// The accessor names keep the spelling of the registered names, so XAML must use
        /// CheckedBackgroudColor and UncheckedBackgroudColor.
        /// </summary>
        public Color CheckedBackgroudColor
        {
            get { return (Color)GetValue(CheckedBackgroundColorProperty); }
            set { SetValue(CheckedBackgroundColorProperty, value); }
        }

        public Color UncheckedBackgroudColor
        {
            get { return (Color)GetValue(UncheckedBackgroundColorProperty); }
            set { SetValue(UncheckedBackgroundColorProperty, value); }
        }

        public Color CheckedTextColor
        {
            get { return (Color)GetValue(CheckedTextColorProperty); }
            set { SetValue(CheckedTextColorProperty, value); }
        }

        public Color UncheckedTextColor
        {
            get { return (Color)GetValue(UncheckedTextColorProperty); }
            set { SetValue(UncheckedTextColorProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public string Texto
        {
            get { return (string)GetValue(TextoProperty); }
            set { SetValue(TextoProperty, value); }
        }

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            // SetValue comes first so CheckedChanged reads the new value. Example: going from
            // false to true gives the badge CheckedBackgroudColor and the label CheckedTextColor.
            set { SetValue(CheckedProperty, value); CheckedChanged(); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Takes about 600 ms per call: 300 ms fading out, then 300 ms fading in. The label fades
        /// aren't awaited and run alongside the awaited badge fades of equal length, so both
        /// elements move together.
        /// </summary>
        async Task CheckedChanged()
        {
            if(Checked)
            {
                MainLabel.FadeTo(0, 300);
                await MainBadge.FadeTo(0, 300);
                // Colors are swapped only after the awaited fade-out, while both elements are
                // transparent, so the change doesn't show as a jump.
                MainBadge.BadgeBackgroundColor = CheckedBackgroudColor;
                MainLabel.TextColor = CheckedTextColor;
                MainLabel.FadeTo(1, 300);
                await MainBadge.FadeTo(1, 300);
            }
            else
            {
                MainLabel.FadeTo(0, 300);
                await MainBadge.FadeTo(0, 300);
                // Same sequence as the checked branch, with the unchecked colors.
                MainBadge.BadgeBackgroundColor = UncheckedBackgroudColor;
                MainLabel.TextColor = UncheckedTextColor;
                MainLabel.FadeTo(1, 300);
                await MainBadge.FadeTo(1, 300);
            }
        }
    }
}
