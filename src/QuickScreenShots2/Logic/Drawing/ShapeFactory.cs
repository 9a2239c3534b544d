/*
 * Builds one new WPF element for the drawing tool's selected shape at the given point, taking
 * color, thickness, font and shadow settings from the Drawing object. Lines and arrows start as
 * zero-length segments at the point. Rectangles, ellipses, text boxes and blur rectangles are
 * placed through Canvas.SetLeft and SetTop. The free-form path starts with an empty geometry
 * group. The element is only returned; adding it to a canvas is left to the caller.
 */
using Petzold.Media2D;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace QuickScreenShots2.Logic.Drawing
{
    public static class ShapeFactory
    {
        public static UIElement Create(Point position, Drawing drawingTool)
        {
            // Stays null when the selected shape matches no case, and the method then returns null
            // with no shadow applied.
            UIElement item = null;

            switch (drawingTool.SelectedShape)
            {
                case ShapeTypes.Line:
                    // Both endpoints are the start point, so the line has zero length until its
                    // second endpoint is changed.
                    item = new Line()
                    {
                        StrokeThickness = drawingTool.Thickness,
                        Stroke = new SolidColorBrush(drawingTool.SelectedColor),
                        X1 = position.X,
                        X2 = position.X,
                        Y1 = position.Y,
                        Y2 = position.Y
                    };
                    break;
                case ShapeTypes.Rectangle:
                    // No Width or Height is set, so the rectangle starts with no explicit size at
                    // the given position.
                    item = new Rectangle()
                    {
                        StrokeThickness = drawingTool.Thickness,
                        Stroke = new SolidColorBrush(drawingTool.SelectedColor)
                    };
                    Canvas.SetLeft(item, position.X);
                    Canvas.SetTop(item, position.Y);
                    break;
                case ShapeTypes.BlurRectangle:
                    // The brush paints the unscaled screenshot from its top-left corner,
                    // positioned by an absolute viewport in canvas pixels.
                    var brush = new ImageBrush(drawingTool.SourceScreenshot);
                    brush.Stretch = Stretch.None;
                    brush.AlignmentX = AlignmentX.Left;
                    brush.AlignmentY = AlignmentY.Top;
                    brush.ViewportUnits = BrushMappingMode.Absolute;
                    // Assumes the canvas's first child is a Border wrapping an Image; any other
                    // layout makes these casts throw InvalidCastException.
                    var border = (Border)drawingTool.Canvas.Children[0];
                    var cImage = (Image)border.Child;
                    var sbcLeft = Canvas.GetLeft(border);
                    var sbcTop = Canvas.GetTop(border);
                    // Shifts the screenshot so the pixels inside the rectangle match those beneath
                    // it. With the border at (20,10) and the rectangle at (120,60), the origin is
                    // (-100,-50), so the rectangle's corner shows screenshot pixel (100,50), which
                    // lies under canvas point (120,60).
                    brush.Viewport = new Rect(-position.X + sbcLeft, -position.Y + sbcTop, drawingTool.Canvas.ActualWidth, drawingTool.Canvas.ActualHeight);
                    
                    // No outline is drawn, and a blur of radius 10 smears the copied pixels.
                    item = new Rectangle()
                    {
                        StrokeThickness = 0,
                        Fill = brush,
                        Effect = new BlurEffect()
                        {
                            Radius = 10,
                            RenderingBias = RenderingBias.Performance
                        }
                    };
                    Canvas.SetLeft(item, position.X);
                    Canvas.SetTop(item, position.Y);
                    break;
                case ShapeTypes.Ellipse:
                    item = new Ellipse()
                    {
                        StrokeThickness = drawingTool.Thickness,
                        Stroke = new SolidColorBrush(drawingTool.SelectedColor)
                    }; 
                    Canvas.SetLeft(item, position.X);
                    Canvas.SetTop(item, position.Y);
                    break;
                case ShapeTypes.Arrow:
                    item = new ArrowLine()
                    {
                        StrokeThickness = drawingTool.Thickness,
                        Stroke = new SolidColorBrush(drawingTool.SelectedColor),
                        X1 = position.X,
                        X2 = position.X,
                        Y1 = position.Y,
                        Y2 = position.Y
                    }; 
                    break;
                case ShapeTypes.Text:
                    var fontstyle = FontStyles.Normal;
                    if (drawingTool.TextItalic) fontstyle = FontStyles.Italic;
                    var fontWeight = FontWeights.Normal;
                    if (drawingTool.TextBold) fontWeight = FontWeights.Bold;
                    // An empty collection means no decoration when underline is off.
                    var textDecorations = new TextDecorationCollection();
                    if (drawingTool.TextUnderline) textDecorations = TextDecorations.Underline;

                    // A null background lets the screenshot show through, and AcceptsReturn allows
                    // multi-line text.
                    item = new TextBox()
                    {
                        Background = null,
                        FontSize = drawingTool.TextFontSize,
                        FontStyle = fontstyle,
                        FontWeight = fontWeight,
                        FontFamily = new FontFamily(drawingTool.TextFontName),
                        TextDecorations = textDecorations,
                        Foreground = new SolidColorBrush(drawingTool.SelectedColor),
                        BorderThickness = new Thickness(1),
                        BorderBrush = Brushes.Red,
                        AcceptsReturn = true,
                        VerticalAlignment = VerticalAlignment.Top,
                        HorizontalAlignment = HorizontalAlignment.Left
                    };
                    ((TextBox)item).GotFocus += (_sender, _e) =>
                    {
                        ((TextBox)_e.Source).BorderThickness = new Thickness(1);
                    };
                    ((TextBox)item).LostFocus += (_sender, _e) =>
                    {
                        ((TextBox)_e.Source).BorderThickness = new Thickness(0);
                        // The red editing border is hidden when focus leaves, and the change is
                        // reported through RaiseDrawingUpdated at that point.
                        drawingTool.RaiseDrawingUpdated();
                    };
                    Canvas.SetLeft(item, position.X);
                    Canvas.SetTop(item, position.Y);
                    break;
                case ShapeTypes.FreeForm:
                    // Stroke and fill share the selected color, and the empty GeometryGroup draws
                    // nothing until geometries are added to it.
                    item = new Path()
                    {
                        Stroke = new SolidColorBrush(drawingTool.SelectedColor),
                        StrokeThickness = drawingTool.Thickness,
                        Fill = new SolidColorBrush(drawingTool.SelectedColor),
                        Data = new GeometryGroup()
                    };
                    break;
            }
            if (item != null)
            {
                // The shadow goes only where no effect is set above, so a blur rectangle keeps its
                // blur and never shows the sharp pixels.
                if (drawingTool.UseShadow && item.Effect == null)
                {
                    // Any shape without an effect of its own, text boxes included, gets this gray
                    // offset shadow.
                    item.Effect = new DropShadowEffect()
                    {
                        Color = Colors.Gray,
                        ShadowDepth = 3,
                        RenderingBias = RenderingBias.Performance,
                        BlurRadius = 5
                    };
                }
            }
            return item;
        }
    }
}
