using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuickScreenShots2.Logic.Drawing
{
    /// <summary>
    /// The drawing tool's state, set by the tool's window and read by ShapeFactory.
    /// </summary>
    public class Drawing
    {
        public event EventHandler DrawingUpdated;

        public ShapeTypes SelectedShape { get; set; }

        public double Thickness { get; set; }

        public Color SelectedColor { get; set; }

        /// <summary>
        /// the screenshot drawn on; the blur rectangle paints it through an ImageBrush.
        /// </summary>
        public ImageSource SourceScreenshot { get; set; }

        public Canvas Canvas { get; set; }

        public bool TextItalic { get; set; }

        public bool TextBold { get; set; }

        public bool TextUnderline { get; set; }

        public double TextFontSize { get; set; }

        public string TextFontName { get; set; }

        public bool UseShadow { get; set; }

        /// <summary>
        /// tells the listeners of DrawingUpdated that the drawing changed.
        /// </summary>
        public void RaiseDrawingUpdated()
        {
            DrawingUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
