/*
 * Shows a five-position rating made of icon labels. Tapping one of the labels sets Rating to that
 * label's position (1 to 5) unless ReadOnly is true. OnPropertyChanged then redraws the labels
 * after any change to Rating or Size. Rating binds two-way by default, so a tap writes the new
 * value back to a bound source, while ReadOnly and Size only flow in from the source. The labels
 * StarOne to StarFive are created by the XAML in InitializeComponent, so the constructor must run
 * that call before it attaches any gestures.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenviVia.Views.Shared;

namespace FenviVia.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NivelView : ContentView
    {
        #region Bindable Properties
        /// <summary>
        /// The default of 0 raises no change, so the labels keep their XAML text until Rating is
        /// first set to another value; setting the same value again also raises no change and
        /// causes no redraw.
        /// </summary>
        public static BindableProperty RatingProperty = BindableProperty.Create("Rating", typeof(int), typeof(NivelView), defaultValue: 0, propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);
        public static BindableProperty ReadOnlyProperty = BindableProperty.Create("ReadOnly", typeof(bool), typeof(NivelView), defaultValue: false, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Like Rating, the default of 12 is not pushed to the labels; FontSize follows Size only
        /// after Size is set to a different value.
        /// </summary>
        public static BindableProperty SizeProperty = BindableProperty.Create("Size", typeof(int), typeof(NivelView), defaultValue: 12, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
        #endregion

        #region Getters and Setters
        public int Rating
        {
            get { return (int)GetValue(RatingProperty); }
            set { SetValue(RatingProperty, value); }
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public int Size
        {
            get { return (int)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }
        #endregion
        public NivelView()
        {
            // Builds the named labels from the XAML; the gesture setup below dereferences them, so
            // it must come after this call.
            InitializeComponent();

            TapGestureRecognizer StarOneGesture = new TapGestureRecognizer();
            // Each of the five handlers differs only in the value it assigns, which equals the
            // label's position counting from one.
            StarOneGesture.Tapped += (s, e) => {
                // The assignment is queued onto the UI thread, and ReadOnly is read when the
                // queued action runs rather than at the moment of the tap.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!ReadOnly)
                    {
                        // Tapping the label that already matches Rating leaves the value
                        // unchanged, so no change event fires and the rating cannot be tapped back
                        // to zero.
                        Rating = 1;
                    }
                });
            };
            this.StarOne.GestureRecognizers.Add(StarOneGesture);

            TapGestureRecognizer StarTwoGesture = new TapGestureRecognizer();
            StarTwoGesture.Tapped += (s, e) => {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!ReadOnly)
                    {
                        Rating = 2;
                    }
                });
            };
            this.StarTwo.GestureRecognizers.Add(StarTwoGesture);

            TapGestureRecognizer StarThreeGesture = new TapGestureRecognizer();
            StarThreeGesture.Tapped += (s, e) => {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!ReadOnly)
                    {
                        Rating = 3;
                    }
                });
            };
            this.StarThree.GestureRecognizers.Add(StarThreeGesture);

            TapGestureRecognizer StarFourGesture = new TapGestureRecognizer();
            StarFourGesture.Tapped += (s, e) => {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!ReadOnly)
                    {
                        Rating = 4;
                    }
                });
            };
            this.StarFour.GestureRecognizers.Add(StarFourGesture);

            TapGestureRecognizer StarFiveGesture = new TapGestureRecognizer();
            StarFiveGesture.Tapped += (s, e) => {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!ReadOnly)
                    {
                        Rating = 5;
                    }
                });
            };
            this.StarFive.GestureRecognizers.Add(StarFiveGesture);
        }
        /// <summary>
        /// Runs for every property change on the view; the base call goes first so that
        /// PropertyChanged listeners and bindings are notified as usual.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The compared strings must match the names given to BindableProperty.Create, or the
            // redraw is silently skipped.
            if (propertyName == "Size")
            {
                this.StarOne.FontSize = this.Size;
                this.StarTwo.FontSize = this.Size;
                this.StarThree.FontSize = this.Size;
                this.StarFour.FontSize = this.Size;
                this.StarFive.FontSize = this.Size;
            }
            if (propertyName == "Rating")
            {
                // Filled glyphs mark positions up to the rating, and outline glyphs mark the rest.
                String empty = Icon.FACircleO;
                String fill = Icon.FACircle;
                // For example, with a Rating of 3 labels one to three get the filled glyph and
                // labels four and five get the outline glyph.
                switch (this.Rating)
                {
                    case 0:
                        StarOne.Text = empty;
                        StarTwo.Text = empty;
                        StarThree.Text = empty;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 1:
                        StarOne.Text = fill;
                        StarTwo.Text = empty;
                        StarThree.Text = empty;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 2:
                        StarOne.Text = fill;
                        StarTwo.Text = fill;
                        StarThree.Text = empty;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 3:
                        StarOne.Text = fill;
                        StarTwo.Text = fill;
                        StarThree.Text = fill;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 4:
                        StarOne.Text = fill;
                        StarTwo.Text = fill;
                        StarThree.Text = fill;
                        StarFour.Text = fill;
                        StarFive.Text = empty;
                        break;
                    case 5:
                        StarOne.Text = fill;
                        StarTwo.Text = fill;
                        StarThree.Text = fill;
                        StarFour.Text = fill;
                        StarFive.Text = fill;
                        break;
                    // Any value outside 0 to 5, such as -1 or 7, draws all five labels as
                    // outlines, the same as 0.
                    default:
                        StarOne.Text = empty;
                        StarTwo.Text = empty;
                        StarThree.Text = empty;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                }
            }
        }
    }
}
