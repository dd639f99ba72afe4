using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace SetUp.Windows
{
    /// <summary>
    /// The spinning mark of the progress window: an arc that turns once every hundred percent.
    /// </summary>
    public class CircularProgressBar : UserControl
    {
        /// <summary>
        /// A turn takes a second unless TimePerPercent gives it longer.
        /// </summary>
        private const int kDefaultTimePerPercent = 10;
        private readonly RotateTransform rotation = new RotateTransform(0, 20, 20);
        private int timePerPercent = kDefaultTimePerPercent;

        public CircularProgressBar()
        {
            Width = 40;
            Height = 40;
            Content = new Path
            {
                Stroke = Brushes.SteelBlue,
                StrokeThickness = 5,
                Data = Geometry.Parse("M 20,3 A 17,17 0 1 1 3,20"),
                RenderTransform = rotation
            };
            Loaded += delegate { Spin(); };
        }

        /// <summary>
        /// Milliseconds the mark takes for one percent of a turn; zero or less keeps the default.
        /// </summary>
        public int TimePerPercent
        {
            get { return timePerPercent; }
            set
            {
                timePerPercent = value > 0 ? value : kDefaultTimePerPercent;
                Spin();
            }
        }

        private void Spin()
        {
            DoubleAnimation turn = new DoubleAnimation(0, 360, TimeSpan.FromMilliseconds(timePerPercent * 100.0));
            turn.RepeatBehavior = RepeatBehavior.Forever;
            rotation.BeginAnimation(RotateTransform.AngleProperty, turn);
        }
    }
}
