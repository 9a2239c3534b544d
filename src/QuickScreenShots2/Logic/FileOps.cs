using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows;
using System.IO;
using QuickScreenShots2.Properties;
using Xceed.Wpf.Toolkit;
using System.Text.RegularExpressions;
using System.Security.AccessControl;
using System.Security.Principal;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace QuickScreenShots2.Logic
{
    public static class FileOps
    {
        /// <summary>
        /// Save the screenshot to a WriteableBitmap.  
        /// This will be used to copy to clipboard as well.
        /// </summary>
        /// <param name="bmp">The screenshot to save</param>
        /// <param name="filename">the file to save the bitmap's PNG encoded data to</param>
        /// <returns>true if the file was written</returns>
        public static bool SaveWriteableBitmapToFile(WriteableBitmap bmp, string filename)
        {
            try
            {
                // Create truncates a file already at this path, so none of its old bytes stay
                // after the new PNG data.
                using (FileStream stream = new FileStream(filename, FileMode.Create))
                {
                    // PNG is best. if i change this, change the save filename also
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bmp));
                    encoder.Save(stream);
                }
                return true;
            }
            catch (Exception e)
            {
                // A failed save is shown to the user and not rethrown; the result tells callers
                // such as SaveWriteableBitmap that nothing was written.
                MessageBox.Show(e.Message, "Could not save screenshot to file", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        /// <summary>
        /// is there write access on the given folder?
        /// based on http://stackoverflow.com/questions/1410127/c-sharp-test-if-user-has-write-access-to-a-folder
        /// </summary>
        public static bool HasWriteAccessToFolder(string folderPath)
        {
            try
            {
                // Attempt to get a list of security permissions from the folder. 
                // This will raise an exception if we do not have access to view the permissions. 
                AuthorizationRuleCollection rules = System.IO.Directory.GetAccessControl(folderPath).GetAccessRules(true, true, typeof(SecurityIdentifier));
                // Only rules for the current user or one of its groups that allow or deny writing
                // count; any deny wins, and without an allow there is no write access.
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                bool allowed = false;
                foreach (FileSystemAccessRule rule in rules)
                {
                    if ((rule.FileSystemRights & FileSystemRights.WriteData) == 0
                        || !(identity.User.Equals(rule.IdentityReference) || identity.Groups.Contains(rule.IdentityReference)))
                        continue;
                    if (rule.AccessControlType == AccessControlType.Deny)
                        return false;
                    allowed = true;
                }
                // Of the exceptions only UnauthorizedAccessException becomes false; a missing
                // folder or a bad path throws out of this method.
                return allowed;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public static MemorySavedBitmap SaveWriteableBitmapToMemory(WriteableBitmap bmp)
        {
            return MemorySavedBitmap.Create(bmp);
        }

        /// <summary>
        /// save a given screenshot to a given filename
        /// </summary>
        /// <param name="mswb">the screenshot to save</param>
        /// <returns>the path and name of the saved file or null</returns>
        public static string SaveMemorySavedBitmapToFile(MemorySavedBitmap mswb)
        {
            string fn = null;

            try
            {
                // If the name lookup throws, fn stays null and the message leaves out the path;
                // on any failure this method returns null.
                fn = GetNextFileName();
                mswb.SaveToFile(fn);
            }
            catch (Exception e)
            {
                string m = string.Empty;
                if (fn != null)
                    m = "Could not save screenshot to " + fn + ". Error was: ";
                else
                    m = "Could not save screenshot. Error was: ";

                MessageBox.Show(m + e.Message, "Could not save screenshot", MessageBoxButton.OK, MessageBoxImage.Warning);
                fn = null;
            }

            return fn;
        }

        /// <summary>
        /// convenience method combining above two methods, with no 
        /// in-between file pointer access. determines filename based on settings
        /// </summary>
        /// <param name="wbmp">The screenshot to save</param>
        /// <returns>the path and name of the saved file or null</returns>
        public static string SaveWriteableBitmap(WriteableBitmap wbmp)
        {
            string fn = null;

            try
            {
                fn = GetNextFileName();
                // This call catches and shows its own write errors, so the catch below only sees
                // failures from GetNextFileName; a failed write returns null.
                if (!SaveWriteableBitmapToFile(wbmp, fn))
                    fn = null;
            }
            catch (Exception e)
            {
                string m = string.Empty;
                if (fn != null)
                    m = "Could not save screenshot to " + fn + ". Error was: ";
                else
                    m = "Could not save screenshot. Error was: ";

                MessageBox.Show(m + e.Message, "Could not save screenshot", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            return fn;
        }

        /// <summary>
        /// helper method to create the name for the next auto-save snapshot
        /// </summary>
        /// <returns>the filename to save to</returns>
        private static string GetNextFileName()
        {
            string dir = Settings.Default.AutoSaveDir;
            string baseName = null;
            IEnumerable<string> files;


            // step 1: whats the next free file number in the folder?

            // folder exists?
            try
            {
                // throws if a directory is not existing
                files = Directory.EnumerateFiles(dir, Settings.Default.AutoSaveBaseName + "*.png");
            }
            catch (DirectoryNotFoundException)
            {
                // too bad. create the directory
                Directory.CreateDirectory(dir);
                // Retried once the folder exists; an error from CreateDirectory itself propagates
                // to the caller.
                files = Directory.EnumerateFiles(dir, Settings.Default.AutoSaveBaseName + "*.png");
            }

            // iterate through all file names and find the highest number in there
            int index = 0;
            foreach (string fn in files)
            {
                // The base name is used as a regex pattern without escaping, and the match is not
                // anchored, so names with extra prefixes or text count as well.
                Match m = Regex.Match(System.IO.Path.GetFileName(fn), Settings.Default.AutoSaveBaseName + @"(\d+)\.png");
                if (m.Success)
                {
                    int num = 0;
                    // Digit runs too long for an int fail TryParse and are skipped rather than
                    // throwing.
                    if (int.TryParse(m.Groups[1].Value, out num))
                    {
                        // Only the highest number counts, so gaps are never reused; with files
                        // 00002 and 00007 the next name is 00008.
                        if (num > index)
                            index = num;
                    }
                }
            }

            // compose name by setting + number + .png (5-digit name padding)
            baseName = string.Format("{0}{1,5:D5}.png", Settings.Default.AutoSaveBaseName, index+1);

            //step 2: attach path + filename
            string filename= dir + @"\" + baseName;

            return filename;
        }

    }
}
