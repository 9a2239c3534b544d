/*
 * Copies a screenshot to the system clipboard, either from a live WriteableBitmap or by decoding
 * the image held in a MemorySavedBitmap's stream. Both methods queue the work as a task on the
 * caller's synchronization context, so it runs later on that thread and reports failures in a
 * warning box instead of throwing.
 */
namespace QuickScreenShots2.Logic
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;

    public static class Clipboard
    {
        /// <summary>
        /// The caller must be on a thread with a synchronization context, or
        /// FromCurrentSynchronizationContext throws before anything is queued.
        /// </summary>
        public static void CopyWriteableBitmapToClipboard(WriteableBitmap bmp)
        {
            // Cloning and freezing gives the deferred task a read-only snapshot that later writes
            // to bmp cannot change.
            var tmpwbmp = bmp.Clone();
            tmpwbmp.Freeze();

            Task.Factory.StartNew(() =>
            {
                try
                {
                    System.Windows.Clipboard.Clear();
                    System.Windows.Clipboard.SetImage(tmpwbmp);
                }
                catch (Exception e)
                {
                    // e.g. the clipboard is held by another process; tell the user nothing was copied
                    Xceed.Wpf.Toolkit.MessageBox.Show(e.Message, "Could not copy screenshot to clipboard", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public static void CopySavedBitmapToClipboard(MemorySavedBitmap mswb)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Rewinds because the stream may sit at its end after being written, and
                    // decoding from there would find no data.
                    mswb.Stream.Seek(0, SeekOrigin.Begin);

                    var save = new BitmapImage();

                    save.BeginInit();
                    save.StreamSource = mswb.Stream;
                    // OnLoad decodes the whole stream during EndInit rather than lazily.
                    save.CacheOption = BitmapCacheOption.OnLoad;
                    save.EndInit();
                    save.Freeze();

                    System.Windows.Clipboard.Clear();
                    System.Windows.Clipboard.SetImage(save);

                    // Collects, runs pending finalizers, then collects again so objects freed by
                    // finalizers are reclaimed too.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
                catch (Exception e)
                {
                    // e.g. the clipboard is held by another process or the PNG does not decode
                    Xceed.Wpf.Toolkit.MessageBox.Show(e.Message, "Could not copy screenshot to clipboard", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
