// Stand-in for Telerik UI for WPF's RadRating, written from the program's calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    // Five stars; clicking the n-th sets Value to n. Its look is in Themes/Generic.xaml.
    public class RadRating : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double?), typeof(RadRating),
            new FrameworkPropertyMetadata(null, OnValueChanged));

        /// <summary>
        /// This stub is fixed at five stars. Telerik's RadRating sets the count through
        /// NumberOfItemsToGenerate, which this stub lacks.
        /// </summary>
        private readonly ButtonBase[] stars = new ButtonBase[5];

        static RadRating()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadRating), new FrameworkPropertyMetadata(typeof(RadRating)));
        }

        public event RoutedPropertyChangedEventHandler<double?> ValueChanged;

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            for (int i = 0; i < stars.Length; i++)
            {
                int rating = i + 1;
                stars[i] = GetTemplateChild("PART_Star" + rating) as ButtonBase;
                if (stars[i] != null)
                {
                    stars[i].Click += delegate { Value = rating; };
                }
            }
            ShowValue();
        }

        private void ShowValue()
        {
            for (int i = 0; i < stars.Length; i++)
            {
                if (stars[i] != null)
                {
                    stars[i].Foreground = Value.HasValue && i < Value.Value ? Brushes.Gold : Brushes.LightGray;
                }
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadRating rating = (RadRating)d;
            rating.ShowValue();
            RoutedPropertyChangedEventHandler<double?> handler = rating.ValueChanged;
            // A bound value that arrives while a grid row is built is the row's data, not a change.
            if (handler != null && (rating.IsLoaded || !BindingOperations.IsDataBound(rating, ValueProperty)))
            {
                handler(rating, new RoutedPropertyChangedEventArgs<double?>((double?)e.OldValue, (double?)e.NewValue));
            }
        }
    }
}
