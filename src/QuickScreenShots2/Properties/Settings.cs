namespace QuickScreenShots2.Properties {
    using System;
    using System.IO;

    internal sealed partial class Settings {

        public Settings() {
            this.SettingsLoaded += this.SettingsLoadedEventHandler;
        }

        /// <summary>
        /// A default value cannot name a special folder, so an empty auto-save folder becomes the
        /// QuickScreenShots folder in the user's Pictures folder.
        /// </summary>
        private void SettingsLoadedEventHandler(object sender, System.Configuration.SettingsLoadedEventArgs e) {
            if (string.IsNullOrEmpty(this.AutoSaveDir)) {
                this.AutoSaveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "QuickScreenShots");
            }
        }
    }
}
