using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Petzold.Media2D
{
    /// <summary>
    /// A line from (X1, Y1) to (X2, Y2) with an arrowhead at each end that ArrowEnds names.
    /// </summary>
    public class ArrowLine : Shape
    {
        // Length of each barb of a head, and the angle between the two barbs, in degrees.
        const double HeadLength = 12;
        const double HeadAngle = 45;

        // Setting any of these redraws the shape, so a caller can move an end while the mouse drags.
        const FrameworkPropertyMetadataOptions Redraw =
            FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender;

        public static readonly DependencyProperty X1Property = DependencyProperty.Register(
            "X1", typeof(double), typeof(ArrowLine), new FrameworkPropertyMetadata(0.0, Redraw));

        public static readonly DependencyProperty Y1Property = DependencyProperty.Register(
            "Y1", typeof(double), typeof(ArrowLine), new FrameworkPropertyMetadata(0.0, Redraw));

        public static readonly DependencyProperty X2Property = DependencyProperty.Register(
            "X2", typeof(double), typeof(ArrowLine), new FrameworkPropertyMetadata(0.0, Redraw));

        public static readonly DependencyProperty Y2Property = DependencyProperty.Register(
            "Y2", typeof(double), typeof(ArrowLine), new FrameworkPropertyMetadata(0.0, Redraw));

        public static readonly DependencyProperty ArrowEndsProperty = DependencyProperty.Register(
            "ArrowEnds", typeof(ArrowEnds), typeof(ArrowLine), new FrameworkPropertyMetadata(ArrowEnds.End, Redraw));

        public double X1
        {
            get { return (double)GetValue(X1Property); }
            set { SetValue(X1Property, value); }
        }

        public double Y1
        {
            get { return (double)GetValue(Y1Property); }
            set { SetValue(Y1Property, value); }
        }

        public double X2
        {
            get { return (double)GetValue(X2Property); }
            set { SetValue(X2Property, value); }
        }

        public double Y2
        {
            get { return (double)GetValue(Y2Property); }
            set { SetValue(Y2Property, value); }
        }

        /// <summary>
        /// the ends that get a head; End by default, so the arrow points at (X2, Y2).
        /// </summary>
        public ArrowEnds ArrowEnds
        {
            get { return (ArrowEnds)GetValue(ArrowEndsProperty); }
            set { SetValue(ArrowEndsProperty, value); }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                var start = new Point(X1, Y1);
                var end = new Point(X2, Y2);

                var shaft = new PathFigure() { StartPoint = start, IsFilled = false };
                shaft.Segments.Add(new LineSegment(end, true));

                var geometry = new PathGeometry();
                geometry.Figures.Add(shaft);
                // A line of no length has no direction, so it gets no heads.
                if (start != end)
                {
                    if ((ArrowEnds & ArrowEnds.Start) == ArrowEnds.Start)
                        geometry.Figures.Add(Head(end, start));
                    if ((ArrowEnds & ArrowEnds.End) == ArrowEnds.End)
                        geometry.Figures.Add(Head(start, end));
                }
                return geometry;
            }
        }

        /// <summary>
        /// the two barbs of a head whose point is at tip, facing away from from.
        /// </summary>
        static PathFigure Head(Point from, Point tip)
        {
            Vector barb = from - tip;
            barb.Normalize();
            barb *= HeadLength;

            var turn = new Matrix();
            turn.Rotate(HeadAngle / 2);
            var head = new PathFigure() { StartPoint = tip + barb * turn, IsFilled = false };
            head.Segments.Add(new LineSegment(tip, true));
            turn.Rotate(-HeadAngle);
            head.Segments.Add(new LineSegment(tip + barb * turn, true));
            return head;
        }
    }
}
