/*
 * Implements a tappable two-state toggle built on a Grid, whose look comes from paired checked and
 * unchecked bindable properties for background color, text color, label text and icon text. A tap
 * on the main thread flips Checked, runs the bound Command and raises Clicked, but only while the
 * control is enabled. Every change to Checked, whether from a tap, the CLR setter or a binding,
 * reaches CheckedChanging. That method fades the control out, applies the state's colors, text and
 * icon, and fades it back in. A binding-context change first applies the unchecked look and then
 * the current state.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomSwitchButton : Grid
    {
        /// <summary>
        /// Holds the most recently constructed instance, because the constructor overwrites it on
        /// every construction.
        /// </summary>
        private static CustomSwitchButton context;

        /// <summary>
        /// Plain auto-property with no BindableProperty behind it; no code in this class reads it.
        /// </summary>
        public Color BackgroundColor { get; set; }

        public CustomSwitchButton()
        {
            InitializeComponent();

            // The tap handler defers its work to the main thread, so Checked, Command and Clicked
            // run there in that order. Each one therefore sees the new Checked value.
            var tapped = new TapGestureRecognizer();
            tapped.Tapped += (s, e) => {

                Device.BeginInvokeOnMainThread(async () => {

                    // A disabled control ignores taps completely, so Checked stays as it was and
                    // neither the command nor the event fires.
                    if (IsEnabled) {

                        if (!Checked)
                        {
                            Checked = true;
                        }

                        else
                        {
                            Checked = false;
                        }

                        // Passes CommandParameter exactly as bound and does nothing when Command
                        // is null; CanExecute is not consulted here.
                        if (Command != null && IsEnabled)
                        {
                            Command.Execute(CommandParameter);
                        }

                        // Fire "Clicked" event
                        if (Clicked != null) Clicked(this, EventArgs.Empty);
                    }
                });
            };

            // The recognizer is attached to the Grid itself, so a tap on any child counts as a
            // toggle.
            this.GestureRecognizers.Add(tapped);
            context = this;
        }

        /// <summary>
        /// New binding values can change the text, colors and Checked. The control is therefore
        /// first reset to its unchecked appearance and then redrawn for the actual state.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            Initialize();
            CheckedChanging();
        }

        /// <summary>
        /// SetValue on CheckedProperty, including from a two-way binding, lands here, so bound
        /// changes are animated without going through the CLR setter.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if(propertyName == "Checked")
            {
                CheckedChanging();
            }
        }

        /// <summary>
        /// Applies only the unchecked appearance, no matter what Checked is. A null or empty text
        /// or icon hides its element rather than showing a blank one.
        /// </summary>
        void Initialize()
        {
            // The callback ignores the animation value x and sets the final color on every 16 ms
            // tick for the 250 ms run, so the color switches instead of blending.
            ShapeView1.Animate("colorchange", x => ShapeView1.BackgroundColor = UncheckedBackgroundColor, 16, 250, null);
            TextLabel.TextColor = UncheckedTextColor;
            FaIcon.TextColor = UncheckedTextColor;

            if (string.IsNullOrEmpty(UncheckedText))
            {
                TextLabel.IsVisible = false;
            }
            else
            {
                TextLabel.Text = UncheckedText;
                TextLabel.IsVisible = true;
            }

            if (string.IsNullOrEmpty(UncheckedIconText))
            {
                FaIcon.IsVisible = false;
            }
            else
            {
                FaIcon.Text = UncheckedIconText;
                FaIcon.IsVisible = true;
            }
        }

        /// <summary>
        /// Raised after the toggle and the command, with EventArgs.Empty.
        /// </summary>
        public event EventHandler Clicked;

        #region CommandProperties
        /// <summary>
        /// Default mode is one-way, so the control reads the command from its source and never
        /// writes it back.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create<CustomSwitchButton, ICommand>(p => p.Command, null, BindingMode.OneWay, null, null, null, null, null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create<CustomSwitchButton, object>(p => p.CommandParameter, null, BindingMode.OneWay, null, null, null, null, null);

        public object CommandParameter
        {
            get { return (object)GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        #endregion

        #region Colors
        /// <summary>
        /// The color properties default to two-way binding and have no change callback. Changing
        /// one only takes effect the next time CheckedChanging or Initialize runs.
        /// </summary>
        public static BindableProperty CheckedBackgroundColorProperty =
            BindableProperty.Create("CheckedBackgroundColor", typeof(Color), typeof(CustomSwitchButton), Color.FromHex("#63B1BC"), BindingMode.TwoWay, propertyChanged: null);

        public Color CheckedBackgroundColor
        {
            get { return (Color)GetValue(CheckedBackgroundColorProperty); }
            set { SetValue(CheckedBackgroundColorProperty, value); }
        }

        public static BindableProperty UncheckedBackgroundColorProperty =
            BindableProperty.Create("UncheckedBackgroundColor", typeof(Color), typeof(CustomSwitchButton), Color.FromHex("#0057B8"), BindingMode.TwoWay, propertyChanged: null);

        public Color UncheckedBackgroundColor
        {
            get { return (Color)GetValue(UncheckedBackgroundColorProperty); }
            set { SetValue(UncheckedBackgroundColorProperty, value); }
        }

        public static BindableProperty CheckedTextColorProperty =
            BindableProperty.Create("CheckedTextColor", typeof(Color), typeof(CustomSwitchButton), Color.Black, BindingMode.TwoWay, propertyChanged: null);

        public Color CheckedTextColor
        {
            get { return (Color)GetValue(CheckedTextColorProperty); }
            set { SetValue(CheckedTextColorProperty, value); }
        }

        public static BindableProperty UncheckedTextColorProperty =
            BindableProperty.Create("UncheckedTextColor", typeof(Color), typeof(CustomSwitchButton), Color.Black, BindingMode.TwoWay, propertyChanged: null);

        public Color UncheckedTextColor
        {
            get { return (Color)GetValue(UncheckedTextColorProperty); }
            set { SetValue(UncheckedTextColorProperty, value); }
        }

        /// <summary>
        /// Defaults to 14.0 in one-way mode.
        /// </summary>
        public static BindableProperty FontSizeProperty =
            BindableProperty.Create("FontSize", typeof(double), typeof(CustomSwitchButton), 14.0, BindingMode.OneWay, null);

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public static BindableProperty CheckedIconTextProperty =
            BindableProperty.Create("CheckedIconText", typeof(string), typeof(CustomSwitchButton), string.Empty, BindingMode.OneWay, null);

        public string CheckedIconText
        {
            get { return (string)GetValue(CheckedIconTextProperty); }
            set { SetValue(CheckedIconTextProperty, value); }
        }

        public static BindableProperty UncheckedIconTextProperty =
            BindableProperty.Create("UncheckedIconText", typeof(string), typeof(CustomSwitchButton), string.Empty, BindingMode.OneWay, null);

        public string UncheckedIconText
        {
            get { return (string)GetValue(UncheckedIconTextProperty); }
            set { SetValue(UncheckedIconTextProperty, value); }
        }

        public static BindableProperty CheckedTextProperty =
            BindableProperty.Create("CheckedText", typeof(string), typeof(CustomSwitchButton), string.Empty, BindingMode.OneWay, null);

        public string CheckedText
        {
            get { return (string)GetValue(CheckedTextProperty); }
            // This setter is skipped when the value arrives through a binding or SetValue. When it
            // does run, it writes the label text at once even if the control is checked.
            set
            {
                SetValue(CheckedTextProperty, value);
                TextLabel.Text = value;
                // Whitespace-only or empty text leaves the label's visibility as it was, because
                // this branch only ever shows the label and never hides it.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    TextLabel.IsVisible = true;
                }
            }
        }

        public static BindableProperty UncheckedTextProperty =
            BindableProperty.Create("UncheckedText", typeof(string), typeof(CustomSwitchButton), string.Empty, BindingMode.OneWay, null);

        public string UncheckedText
        {
            get { return (string)GetValue(UncheckedTextProperty); }
            set
            {
                SetValue(UncheckedTextProperty, value);
                TextLabel.Text = value;
                // Like CheckedText, this shows the label for non-blank text and never hides it.
                // CheckedChanging later decides visibility with IsNullOrEmpty instead.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    TextLabel.IsVisible = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Defaults to false, so a new control starts in the unchecked look. Two-way mode lets a
        /// tap push the new state back to the bound source.
        /// </summary>
        public static BindableProperty CheckedProperty =
            BindableProperty.Create("Checked", typeof(bool), typeof(CustomSwitchButton), false, BindingMode.TwoWay);

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            // SetValue already reaches CheckedChanging through OnPropertyChanged, so a change made
            // through this setter also calls it a second time from here.
            set
            {
                SetValue(CheckedProperty, value);
                CheckedChanging();
            }
        }

        /// <summary>
        /// Returns a Task, but every caller in this class discards it, so the state update runs
        /// asynchronously after the caller returns.
        /// </summary>
        public async Task CheckedChanging()
        {
            if (Checked)
            {
                // The label fade is not awaited and runs alongside the 300 ms fade of the whole
                // control. The swap below happens only once the control is fully transparent.
                TextLabel.FadeTo(0, 300);
                await this.FadeTo(0, 300);
                ShapeView1.Animate("colorchange", x => ShapeView1.BackgroundColor = CheckedBackgroundColor, 16, 250, null);
                TextLabel.TextColor = CheckedTextColor;
                FaIcon.TextColor = CheckedTextColor;

                // An empty or null checked text hides the label; otherwise the label takes that
                // text.
                if (string.IsNullOrEmpty(CheckedText))
                {
                    TextLabel.IsVisible = false;
                }
                else
                {
                    TextLabel.Text = CheckedText;
                    TextLabel.IsVisible = true;
                }

                if (string.IsNullOrEmpty(CheckedIconText))
                {
                    FaIcon.IsVisible = false;
                }
                else
                {
                    FaIcon.Text = CheckedIconText;
                    FaIcon.IsVisible = true;
                }
                // Fades the label and the whole control back to full opacity over 300 ms, for a
                // visible transition of about 600 ms.
                TextLabel.FadeTo(1, 300);
                await this.FadeTo(1, 300);
            }
            else
            {
                // Mirrors the checked branch, using the unchecked colors, text and icon instead.
                TextLabel.FadeTo(0, 300);
                await this.FadeTo(0, 300);
                ShapeView1.Animate("colorchange", x => ShapeView1.BackgroundColor = UncheckedBackgroundColor, 16, 250, null);
                TextLabel.TextColor = UncheckedTextColor;
                FaIcon.TextColor = UncheckedTextColor;

                if (string.IsNullOrEmpty(UncheckedText))
                {
                    TextLabel.IsVisible = false;
                }
                else
                {
                    TextLabel.Text = UncheckedText;
                    TextLabel.IsVisible = true;
                }

                // An empty or null unchecked icon text hides the icon; otherwise the icon takes
                // that text.
                if (string.IsNullOrEmpty(UncheckedIconText))
                {
                    FaIcon.IsVisible = false;
                }
                else
                {
                    FaIcon.Text = UncheckedIconText;
                    FaIcon.IsVisible = true;
                }
                TextLabel.FadeTo(1, 300);
                await this.FadeTo(1, 300);
            }
        }
    }
}
