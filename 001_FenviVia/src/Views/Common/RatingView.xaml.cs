/*
 * A five-star rating control that stores its value on a 0 to 10 scale, where each unit is half a
 * star. Tapping a star writes an even value to Rating, unless ReadOnly is set. OnPropertyChanged
 * then redraws the stars from that value. Rating binds two-way, so a tap also pushes the new value
 * back to whatever it is bound to. Size only changes the font size of the five star labels.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using FenviVia.Views.Shared;

namespace FenviVia.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingView : ContentView
    {
        /// <summary>
        /// The rating counts half-stars from 0 to 10. Its default binding mode is TwoWay, so a
        /// value set by a tap flows back to the bound source.
        /// </summary>
        public static BindableProperty RatingProperty = BindableProperty.Create("Rating", typeof(int), typeof(RatingView), 0, BindingMode.TwoWay);
        /// <summary>
        /// Each tap handler reads this when the tap is processed, so changing it takes effect on
        /// the next tap without re-registering anything.
        /// </summary>
        public static BindableProperty ReadOnlyProperty = BindableProperty.Create("ReadOnly", typeof(bool), typeof(RatingView), false, BindingMode.OneWay);
        /// <summary>
        /// Default font size for the stars. It is applied to all five labels only when a Size
        /// change reaches OnPropertyChanged.
        /// </summary>
        public static BindableProperty SizeProperty = BindableProperty.Create("Size", typeof(int), typeof(RatingView), 12, BindingMode.OneWay);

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

        public RatingView()
        {
            InitializeComponent();
            // Each star gets its own recognizer, and tapping star n sets Rating to n * 2. Taps
            // therefore only produce even values, and half-star values like 5 can only come from
            // code or a binding. For example, tapping the third star sets 6, which shows three
            // full stars.
            var one = new TapGestureRecognizer();
            one.Tapped += delegate (object s, EventArgs e) {
                // The check and assignment are queued onto the main thread rather than run inside
                // the gesture callback. The Rating change, and the label updates it triggers,
                // therefore happen on the UI thread.
                Device.BeginInvokeOnMainThread(() => {
                    if (!ReadOnly)
                    {
                        this.Rating = 1 * 2;
                    }
                });
            };
            StarOne.GestureRecognizers.Add(one);
            var two = new TapGestureRecognizer();
            two.Tapped += delegate (object s, EventArgs e) {
                Device.BeginInvokeOnMainThread(() => {
                    if (!ReadOnly)
                    {
                        Rating = 2 * 2;
                    }
                });
            };
            StarTwo.GestureRecognizers.Add(two);
            var three = new TapGestureRecognizer();
            three.Tapped += delegate (object s, EventArgs e) {
                Device.BeginInvokeOnMainThread(() => {
                    if (!ReadOnly)
                    {
                        Rating = 3 * 2;
                    }
                });
            };
            StarThree.GestureRecognizers.Add(three);
            var four = new TapGestureRecognizer();
            four.Tapped += delegate (object s, EventArgs e) {
                Device.BeginInvokeOnMainThread(() => {
                    if (!ReadOnly)
                    {
                        Rating = 4 * 2;
                    }
                });
            };
            StarFour.GestureRecognizers.Add(four);
            var five = new TapGestureRecognizer();
            five.Tapped += delegate (object s, EventArgs e) {
                Device.BeginInvokeOnMainThread(() => {
                    if (!ReadOnly)
                    {
                        Rating = 5 * 2;
                    }
                });
            };
            StarFive.GestureRecognizers.Add(five);
        }

        /// <summary>
        /// Property names arrive as strings and are compared to literals, so they must match the
        /// names passed to BindableProperty.Create.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Sets all five labels to the same size; no per-star sizing exists.
            if(propertyName == "Size")
            {
                StarOne.FontSize = Size;
                StarTwo.FontSize = Size;
                StarThree.FontSize = Size;
                StarFour.FontSize = Size;
                StarFive.FontSize = Size;
            }

            // Star k (1 to 5) shows full when Rating is at least 2k, half when Rating equals 2k -
            // 1, and empty otherwise. For example, Rating 7 gives stars one to three full, star
            // four half and star five empty.
            if (propertyName == "Rating")
            {
                var empty = Icon.FAStarO;
                var half = Icon.FAStarHalfO;
                var full = Icon.FAStar;
                switch (Rating)
                {
                    case 0:
                        StarOne.Text = empty;
                        StarTwo.Text = empty;
                        StarThree.Text = empty;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 1:
                        StarOne.Text = half;
                        StarTwo.Text = empty;
                        StarThree.Text = empty;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 2:
                        StarOne.Text = full;
                        StarTwo.Text = empty;
                        StarThree.Text = empty;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 3:
                        StarOne.Text = full;
                        StarTwo.Text = half;
                        StarThree.Text = empty;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 4:
                        StarOne.Text = full;
                        StarTwo.Text = full;
                        StarThree.Text = empty;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 5:
                        StarOne.Text = full;
                        StarTwo.Text = full;
                        StarThree.Text = half;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 6:
                        StarOne.Text = full;
                        StarTwo.Text = full;
                        StarThree.Text = full;
                        StarFour.Text = empty;
                        StarFive.Text = empty;
                        break;
                    case 7:
                        StarOne.Text = full;
                        StarTwo.Text = full;
                        StarThree.Text = full;
                        StarFour.Text = half;
                        StarFive.Text = empty;
                        break;
                    case 8:
                        StarOne.Text = full;
                        StarTwo.Text = full;
                        StarThree.Text = full;
                        StarFour.Text = full;
                        StarFive.Text = empty;
                        break;
                    case 9:
                        StarOne.Text = full;
                        StarTwo.Text = full;
                        StarThree.Text = full;
                        StarFour.Text = full;
                        StarFive.Text = half;
                        break;
                    case 10:
                        StarOne.Text = full;
                        StarTwo.Text = full;
                        StarThree.Text = full;
                        StarFour.Text = full;
                        StarFive.Text = full;
                        break;
                    // Values below 0 or above 10 are not clamped; they stay in Rating but display
                    // as five empty stars, the same as 0.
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
