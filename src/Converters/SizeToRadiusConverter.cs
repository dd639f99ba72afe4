/*
 * Returns an element's explicit Width divided by 7.5. When Width is unset (NaN), 250 is used
 * instead. A TextBlock also gets padding chosen from the same width, so this conversion changes
 * the element passed in.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;
using System.Globalization;

namespace SetUp.Converters
{
    public class SizeToRadiusConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            Double width = 250;
            if (value is TextBlock)
            {
                TextBlock tb = (value as TextBlock);
                // Width 150 or less gives padding 10, up to 200 gives 12, and anything wider gives
                // 13 on every side.
                width = !Double.IsNaN(tb.Width) ? tb.Width : 250;
                if (width <= 150)
                {
                    tb.Padding = new Thickness(10);
                }
                else if (width <= 200)
                {
                    tb.Padding = new Thickness(12);
                }
                else
                {
                    tb.Padding = new Thickness(13);
                }
            }
            else
            {
                FrameworkElement frameworkElement = (value as FrameworkElement);
                width = !Double.IsNaN(frameworkElement.Width) ? frameworkElement.Width : 250;
            }

            // For example, width 150 returns 20, and an unset width returns 250 / 7.5, about 33.3.
            return (width / 7.5);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
