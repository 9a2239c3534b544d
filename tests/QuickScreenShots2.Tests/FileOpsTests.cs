/*
 * Tests the next auto-save file name, the default save settings and saving a bitmap over an
 * existing file. The file-name test reaches FileOps' private GetNextFileName by reflection. It
 * also rewrites Settings.Default, the shared settings instance, so any later reader sees its temp
 * folder and base name.
 */
using System;
using System.IO;
using System.Reflection;
using QuickScreenShots2.Logic;
using QuickScreenShots2.Properties;
using Xunit;

namespace QuickScreenShots2.Tests
{
    public class FileOpsTests
    {
        static string GetNextFileName()
        {
            // The method is private and static, so it is looked up with NonPublic | Static and
            // invoked with no target and no arguments.
            var method = typeof(FileOps).GetMethod("GetNextFileName", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)method.Invoke(null, null);
        }

        [Fact]
        public void NextFileNameFollowsTheHighestNumberAndCreatesTheFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Settings.Default.AutoSaveDir = dir;
            Settings.Default.AutoSaveBaseName = "Shot";
            try
            {
                // The folder does not exist yet, so the first name is number 00001 with five
                // digits, and the call creates the folder.
                Assert.Equal(dir + @"\Shot00001.png", GetNextFileName());
                Assert.True(Directory.Exists(dir));

                File.WriteAllText(Path.Combine(dir, "Shot00002.png"), "");
                File.WriteAllText(Path.Combine(dir, "Shot00007.png"), "");
                File.WriteAllText(Path.Combine(dir, "Other00009.png"), "");
                // With Shot00002 and Shot00007 present, the next name is 00008, one past the
                // highest rather than the first gap; Other00009 has another base name and does not
                // count.
                Assert.Equal(dir + @"\Shot00008.png", GetNextFileName());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DefaultsSaveToQuickScreenShotsInPictures()
        {
            // A fresh instance rather than Default, which the other test rewrites; loading its
            // values raises SettingsLoaded, which fills the empty AutoSaveDir.
            var settings = new Settings();

            Assert.Equal("Screenshot", settings.AutoSaveBaseName);
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "QuickScreenShots"), settings.AutoSaveDir);
        }

        [Fact]
        public void SavingOverALongerFileLeavesOnlyThePng()
        {
            byte[] png = { 0x89, 0x50, 0x4E, 0x47 };
            string file = Path.GetTempFileName();
            // The file starts as 100 zero bytes, longer than the 4-byte PNG, so the assertion
            // holds only if none of the old bytes remain after the save.
            File.WriteAllBytes(file, new byte[100]);
            try
            {
                new MemorySavedBitmap() { Stream = new MemoryStream(png) }.SaveToFile(file);

                Assert.Equal(png, File.ReadAllBytes(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
