/*
 * A reusable header view that shows bindable label text and a tappable arrow; tapping the arrow
 * broadcasts a "Home" message through MessagingCenter so that subscribers elsewhere can react.
 * Also defines a Label subclass that carries a letter-spacing value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLabelNavigation : ContentView
    {
        /// <summary>
        /// The default is an empty string, and bindings are two-way unless a binding says
        /// otherwise.
        /// </summary>
        public static BindableProperty LabelTextProperty =
                BindableProperty.Create(propertyName: "LabelText", returnType: typeof(string), declaringType: typeof(HomeLabelNavigation), defaultValue: "", defaultBindingMode: BindingMode.TwoWay);

        public static BindableProperty IsVisibleTextProperty =
                BindableProperty.Create(propertyName: "IsVisibleText", returnType: typeof(bool), declaringType: typeof(HomeLabelNavigation), defaultValue: true, defaultBindingMode: BindingMode.TwoWay);

        public HomeLabelNavigation()
        {
            InitializeComponent();

            // This must run after InitializeComponent, which creates flecha from the XAML.
            flecha.GestureRecognizers.Add(new TapGestureRecognizer((view) =>
            {
                // Only subscribers registered for sender type HomeLabelNavigation and the message
                // "Home" receive this.
                MessagingCenter.Send(this, "Home");
            }));
        }

        public string LabelText
        {
            get
            {
                return (string)GetValue(LabelTextProperty);
            }
            set
            {
                SetValue(LabelTextProperty, value);
            }
        }

        public bool IsVisibleText
        {
            get
            {
                return (bool)GetValue(IsVisibleTextProperty);
            }
            set
            {
                SetValue(IsVisibleTextProperty, value);
            }
        }
    }

    public class LetterSpacingLabel : Label
    {
        /// <summary>
        /// This is a plain property rather than a BindableProperty, so it cannot be a binding
        /// target and raises no change notification.
        /// </summary>
        public float LetterSpacing { get; set; }
    }
}
