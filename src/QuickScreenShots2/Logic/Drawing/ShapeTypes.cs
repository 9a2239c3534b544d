/*
 * The kinds of shape the drawing tool draws, held in Drawing.SelectedShape.
 */
namespace QuickScreenShots2.Logic.Drawing
{
    public enum ShapeTypes
    {
        Line,
        Rectangle,
        BlurRectangle,
        Ellipse,
        Arrow,
        Text,
        FreeForm
    }
}
