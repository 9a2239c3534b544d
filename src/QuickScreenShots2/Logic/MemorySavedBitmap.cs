using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuickScreenShots2.Logic
{
    /// <summary>
    /// Just a bitmap encoded in PNG and stored in a memory stream.
    /// Plus some meta information, which could be useful for capture automation  
    /// and metrics.
    /// </summary>
    public class MemorySavedBitmap : IDisposable
    {
        #region properties

        /// <summary>
        /// the PNG contents in memory.
        /// </summary>
        public MemoryStream Stream { get; internal set; }

        /// <summary>
        /// Holds the pixel size and the PNG byte length, all set in Create.
        /// </summary>
        public BitmapInfo Info { get; internal set; }

        public bool Disposed { get; internal set; }

        #endregion

        #region construction
        /// <summary>
        /// factory method
        /// </summary>
        /// <param name="bmp">the input image</param>
        public static MemorySavedBitmap Create(BitmapSource bmp)
        {
            // set some member defaults first. 
            MemorySavedBitmap msb = new MemorySavedBitmap() { 
                Stream = new MemoryStream(),
                Disposed = false,
                Info = new BitmapInfo() { 
                    Width = bmp.PixelWidth, 
                    Height = bmp.PixelHeight }
            };


            // encode to PNG file format with color profile and meta data tags
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            // Interlacing changes how the data is laid out and makes the output larger, so
            // FileSize reflects the interlaced encoding.
            encoder.Interlace = PngInterlaceOption.On;

            // add color profile
            List<ColorContext> colorContexts = new List<ColorContext>();
            colorContexts.Add(new ColorContext(bmp.Format));
            
            // add software meta data tag
            BitmapMetadata metaData = new BitmapMetadata("png");
            // The version string goes into the PNG Software text chunk.
            metaData.SetQuery("/Text/Software", "QuickScreenShots-" + Updates.CurrentVersionString);  
            
            // finally, create the frame
            BitmapFrame frame = BitmapFrame.Create(bmp, null, metaData, new ReadOnlyCollection<ColorContext>(colorContexts));
            
            // and attach it
            encoder.Frames.Add(frame);

            // and put it into the stream
            encoder.Save(msb.Stream);

            // after save, track the file size
            msb.Info.FileSize = msb.Stream.Length;
            
            // The stream position is left at the end after encoding; SaveToFile uses WriteTo,
            // which copies the whole buffer no matter where the position is.
            return msb;
        }

        /// <summary>
        /// async variant of the factory method to create a MemorySavedBitmap. 
        /// </summary>
        /// <returns>a promise of the new MemorySavedBitmap object</returns>
        public static Task<MemorySavedBitmap> CreateAsync(BitmapSource bmp)
        {
            // Create runs on the scheduler of the calling context, so this must be called where a
            // synchronization context exists (e.g. the UI thread), and the encoding still runs on
            // that thread.
            return Task.Factory.StartNew<MemorySavedBitmap>(() => Create(bmp), System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }



        #endregion

        public void SaveToFile(string filename)
        {
            // Create truncates an existing file, so overwriting a longer one leaves only the PNG
            // bytes.
            using (FileStream diskstream = new FileStream(filename, FileMode.Create))
            {
                // https://stackoverflow.com/questions/13527355/fastest-way-to-copy-a-memorystream-to-a-filestream
                Stream.WriteTo(diskstream);
            }
        }

        public void Dispose()
        {
            // Stream is set to null, so a second Dispose call or a SaveToFile after disposal
            // throws NullReferenceException; check Disposed first.
            Stream.Dispose();
            Stream.Close();
            Stream = null;
            Disposed = true;
        }
    }
}
