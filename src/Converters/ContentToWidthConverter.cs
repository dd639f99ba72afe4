/*
 * Turns a string into one of three fixed widths (150, 200 or 250) by measuring it as single-line
 * Tahoma 10 text in a throwaway TextBlock. Converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Globalization;

namespace SetUp.Converters
{
    public class ContentToWidthConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            Double width = 0;
            TextBlock textBlock = new TextBlock();
            try
            {
                textBlock.FontFamily = new FontFamily("Tahoma");
                textBlock.FontSize = 10;
                textBlock.Text = value as String;
                // Infinite space means the text never wraps, so the width is that of one long
                // line.
                textBlock.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                width = textBlock.DesiredSize.Width;
            }
            finally
            {
                textBlock = null;
            }

            // Zero width, as for empty text, gets the widest value, 250.
            if (width == 0) return 250;

            // Widths are grouped in steps of 200: a measured 350 gives ratio 1.75 and returns 150,
            // 800 gives 4 and returns 200, and 1200 gives 6 and returns 250.
            double ratio = (width / 200);
            if (ratio < 2)
            {
                return 150;
            }
            else if (ratio >= 2 && ratio < 6)
            {
                return 200;
            }
            else
            {
                return 250;
            }
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
