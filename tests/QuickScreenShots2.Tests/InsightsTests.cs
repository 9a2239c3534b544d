/*
 * Checks that Insights sends nothing before Start, and that a screenshot event sent after Start
 * carries both its type and its source in its name and the assembly version. Every item the
 * telemetry client sends goes to a recording channel. That channel is set on
 * TelemetryConfiguration.Active, which stays changed for the rest of the process.
 */
using System.Collections.Generic;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using QuickScreenShots2.Logic;
using Xunit;

namespace QuickScreenShots2.Tests
{
    public class InsightsTests
    {
        /// <summary>
        /// keeps what the telemetry client sends, so nothing goes to the network.
        /// </summary>
        class CaughtChannel : ITelemetryChannel
        {
            /// <summary>
            /// Sent keeps the items in the order they arrive; Flush and Dispose do nothing, as
            /// nothing is buffered.
            /// </summary>
            public readonly List<ITelemetry> Sent = new List<ITelemetry>();
            public bool? DeveloperMode { get; set; }
            public string EndpointAddress { get; set; }
            public void Send(ITelemetry item) { Sent.Add(item); }
            public void Flush() { }
            public void Dispose() { }
        }

        [Fact]
        public void ScreenshotIsSentOnlyAfterStartWithTheVersion()
        {
            var channel = new CaughtChannel();
            TelemetryConfiguration.Active.TelemetryChannel = channel;

            Insights.LogScreenshot(Insights.ScreenshotType.Desktop, Insights.ActionSource.MainWindow);
            // Before Start, a logged screenshot must not reach the channel.
            Assert.Empty(channel.Sent);

            Insights.Start();
            Insights.LogScreenshot(Insights.ScreenshotType.Region, Insights.ActionSource.KeyboardShortcut);

            var sent = Assert.IsType<EventTelemetry>(Assert.Single(channel.Sent));
            // The event name is "Screenshot-", then the screenshot type, then "-" and the action
            // source: Region and KeyboardShortcut give this name.
            Assert.Equal("Screenshot-Region-KeyboardShortcut", sent.Name);
            Assert.Equal(Updates.CurrentVersionString, sent.Context.Component.Version);
        }
    }
}
