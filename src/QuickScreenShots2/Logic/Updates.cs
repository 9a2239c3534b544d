namespace QuickScreenShots2.Logic
{
    public static class Updates
    {
        /// <summary>
        /// The version of this library's assembly, sent with telemetry and written into PNG tags.
        /// </summary>
        public static string CurrentVersionString
        {
            get { return typeof(Updates).Assembly.GetName().Version.ToString(); }
        }
    }
}
