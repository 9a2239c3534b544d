namespace QuickScreenShots2.Logic
{
    /// <summary>
    /// Pixel size and PNG byte length of a screenshot, as MemorySavedBitmap.Create sets them.
    /// </summary>
    public class BitmapInfo
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public long FileSize { get; set; }
    }
}
