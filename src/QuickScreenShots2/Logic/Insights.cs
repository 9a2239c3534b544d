using System;
using System.Linq;
using Microsoft.ApplicationInsights;


namespace QuickScreenShots2.Logic
{
    /// <summary>
    /// static wrapper for the AppInsights telemetry library from Microsoft Azure
    /// </summary>
    public class Insights
    {
        /// <summary>
        /// Null until Start runs, and every Log method checks for null first, so calls made before
        /// Start are silently dropped.
        /// </summary>
        static TelemetryClient _telemetryClient;

        public enum WindowType
        {
            Main,
            Settings,
            About
        }

        public enum ScreenshotType
        {
            Desktop, 
            Window, 
            Region, 
            Game
        }

        public enum ActionSource
        {
            // main window button
            MainWindow,
            
            // notification area icon
            Systray,

            // global key binding
            KeyboardShortcut
        }

        // called once per application run
        public static void Start()
        {
            // The null check makes a second call to Start do nothing, so the session id and
            // context set below stay the same for the whole run.
            if (_telemetryClient == null)
            {
                _telemetryClient = new TelemetryClient();
                _telemetryClient.InstrumentationKey = "YOUR_INSTRUMENTATION_KEY";
                // The user id is the domain and account name joined by a backslash, so every run
                // under the same account reports the same user.
                _telemetryClient.Context.User.Id = Environment.UserDomainName + @"\" + Environment.UserName;
                // A fresh GUID per Start call separates one application run from another when
                // several runs share the same user and device.
                _telemetryClient.Context.Session.Id = Guid.NewGuid().ToString();
                _telemetryClient.Context.Component.Version = Logic.Updates.CurrentVersionString;
                _telemetryClient.Context.Device.Id = Environment.MachineName;
                _telemetryClient.Context.Device.OperatingSystem = Environment.OSVersion.ToString();
            }
        }

        // called for each primary window displayed
        //  Main Window, Settings Dialog, About Dialog
        public static void LogWindowView(WindowType t)
        {
            if (_telemetryClient != null)
            {
                _telemetryClient.TrackPageView(t.ToString());
            }
        }

        // called after each screenshot is taken
        public static void LogScreenshot(ScreenshotType t, ActionSource s)
        {
            if (_telemetryClient != null)
            {
                // The event name joins both enum names, so every type and source pair counts as
                // its own event, e.g. "Screenshot-Region-KeyboardShortcut".
                _telemetryClient.TrackEvent("Screenshot-" + t.ToString() + "-" + s.ToString());
            }
        }

        // called when user opens the systray icon
        public static void LogSystrayOpen()
        {
            if (_telemetryClient != null)
            {
                _telemetryClient.TrackEvent("Systray opened");
            }
        }

        public static void LogError(Exception e)
        {
            if (_telemetryClient != null)
            {
                _telemetryClient.TrackException(e);
            }
        }

        // called at the end of the application run
        public static void Stop()
        {
            // This only flushes and keeps the client, so Log calls made after Stop are still
            // recorded.
            Flush();
        }

        public static void Flush()
        {
            if (_telemetryClient != null)
            {
                _telemetryClient.Flush();
            }
        }
        
    }
}
