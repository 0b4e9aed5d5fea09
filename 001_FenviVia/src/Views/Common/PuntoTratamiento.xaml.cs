/*
 * Makes a tappable view that switches a checked state on and off and shows that state by
 * recolouring a badge. Each tap runs on the main thread. When the view is enabled, the tap flips
 * Checked, runs the bound Command with CommandParameter, then raises Clicked. The constructor, a
 * binding context change and the Checked property-changed callback all call CheckedChanged. That
 * method fades MainBadge out, applies the checked or unchecked colour, and fades the badge back
 * in.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntoTratamiento : ContentView
    {
        public event EventHandler Clicked;

        public PuntoTratamiento()
        {
            InitializeComponent();

            var singleTap = new TapGestureRecognizer();
            // The lambda is posted through BeginInvokeOnMainThread, so the state change and the
            // badge animation run on the UI thread.
            singleTap.Tapped += (s, e) => Device.BeginInvokeOnMainThread(async () =>
            {
                if (IsEnabled)
                {
                    // Flipping Checked fires the property-changed callback, which starts the
                    // recolour. For example, false becomes true, and the badge fades to 0, takes
                    // CheckedBackgroudColor, then fades to 1.
                    if (!Checked)
                    {              
                        Checked = true;
                    }
                    else
                    {
                        Checked = false;
                    }
                    

                    // This runs after the toggle, so the command sees the new Checked value; a
                    // disabled view skips it entirely.
                    if (Command != null && IsEnabled)
                        Command.Execute(CommandParameter);

                    // Clicked comes last, after the command, with empty event args.
                    Clicked?.Invoke(this, EventArgs.Empty);
                }
            });

            GestureRecognizers.Add(singleTap);
            // With the default Checked of false, this gives the badge its unchecked colour; the
            // returned Task is not awaited.
            CheckedChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Reapplies the badge colour, since a new binding context can supply a different
            // Checked value.
            CheckedChanged();
        }
        #region Properties

        /// <summary>
        /// By defining the Command as a BindableProperty, we can set it in XAML        
        /// </summary>
        public static readonly BindableProperty CommandProperty =
           BindableProperty.Create<CommonSwitchBasicButton, ICommand>(p => p.Command, default(ICommand), BindingMode.OneWay);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// By defining the CommandParameter as a BindableProperty, we can set it in XAML        
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create<CommonSwitchBasicButton, object>(p => p.CommandParameter, default(object), BindingMode.OneWay);


        public Object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Both colour properties default to DarkGray, so checked and unchecked look the same until
        /// one is set.
        /// </summary>
        public static BindableProperty CheckedBackgroundColorProperty =
        BindableProperty.Create("CheckedBackgroudColor",
        typeof(Xamarin.Forms.Color), typeof(CommonSwitchBasicButton),
        Xamarin.Forms.Color.DarkGray, BindingMode.TwoWay, null);

        public Color CheckedBackgroudColor
        {
            get { return (Color)GetValue(CheckedBackgroundColorProperty); }
            set { SetValue(CheckedBackgroundColorProperty, value); }
        }

        public static BindableProperty UncheckedBackgroundColorProperty =
       BindableProperty.Create("UncheckedBackgroudColor",
       typeof(Xamarin.Forms.Color), typeof(CommonSwitchBasicButton),
       Xamarin.Forms.Color.DarkGray, BindingMode.TwoWay, null);

        public Color UncheckedBackgroudColor
        {
            get { return (Color)GetValue(UncheckedBackgroundColorProperty); }
            set { SetValue(UncheckedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Xamarin.Forms only invokes this callback when the stored value actually changes, so
        /// setting the same value again causes no animation.
        /// </summary>
        public static BindableProperty CheckedProperty =
                BindableProperty.Create("Checked",
                typeof(bool), typeof(CommonSwitchBasicButton),
                false, BindingMode.TwoWay, null,
                (bindable, oldValue, newValue) => (bindable as PuntoTratamiento)?.CheckedChanged());

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set
            {
                SetValue(CheckedProperty, value);
                // The color refreshes from the property-changed callback, so bindings that call
                // SetValue directly update it too.
            }
        }


        async Task CheckedChanged()
        {
            // The colour is swapped while the badge is fully transparent, so the change never
            // appears mid-fade.
            if (Checked)
            {
                await MainBadge.FadeTo(0);
                MainBadge.BadgeBackgroundColor = CheckedBackgroudColor;
                await MainBadge.FadeTo(1);
            }
                
            else
            {
                await MainBadge.FadeTo(0);
                MainBadge.BadgeBackgroundColor = UncheckedBackgroudColor;
                await MainBadge.FadeTo(1);
            }
          
        }

        #endregion
    }
}
