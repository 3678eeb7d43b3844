using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SyriVel.Devices;
using SyriVel.Forms;
using SyriVel.Properties;
using Xunit;

namespace SyriVel.Tests
{
    public class AppTests
    {
        [Fact]
        public void StartCreatesControllerTrayIconAndFileLog()
        {
            using (new StandIn("127.0.0.21"))
            {
                Settings.Default.lanipaddress = "127.0.0.22"; // No device answers there.
                App app = new App();
                NotifyIcon tray = StandIn.Field<NotifyIcon>(app, "notifyIcon1");
                Assert.IsType<N3G9WB>(StandIn.Field<object>(app, "device"));
                Assert.True(tray.Visible);
                // The icon changes only after a poll, so the test waits; icons are compared by
                // their saved bytes.
                StandIn.WaitFor(() => StandIn.Bytes(tray.Icon).SequenceEqual(StandIn.Bytes(Resources.tray_icon_error)));
                string[] lines = ReadLog();
                // The log's first line is the product name and the informational version.
                Assert.Equal("SyriVel " + typeof(App).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion, lines[0]);
                Assert.Contains(lines, line => line.Contains("|ERROR|Controller|"));
            }
        }

        [Fact]
        public void LogToWindowShowsTheLines()
        {
            using (new StandIn("127.0.0.23"))
            {
                Settings.Default.logToWindow = true;
                new App();
                RichTextBox box = (RichTextBox)Application.OpenForms["Log"].Controls["richTextBox1"];
                StandIn.WaitFor(() => box.Text.Contains("Window Logging Level: Info") && box.Text.Contains("Controller"));
            }
        }

        [Fact]
        public void RunAtStartupIsSetAndCleared()
        {
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"); // Mono's registry lacks it at first.
            Utils.SetRunAtStartup(true);
            Assert.True(Utils.GetRunAtStartup());
            Utils.SetRunAtStartup(false);
            Assert.False(Utils.GetRunAtStartup());
        }

        [Fact]
        public void SignalToStringBands()
        {
            // Each pair sits on a band edge: -1 Unknown, 0–2 Very Low, 3–5 Low, 6–10 Average,
            // 11–13 Good, 14–17 Very Good, 18–98 Excellent, 99 No Service, 100 Unknown.
            int[] signals = { -1, 0, 2, 3, 5, 6, 10, 11, 13, 14, 17, 18, 98, 99, 100 };
            string[] bands = { "Unknown", "Very Low", "Very Low", "Low", "Low", "Average", "Average", "Good", "Good", "Very Good", "Very Good", "Excellent", "Excellent", "No Service", "Unknown" };
            for (int i = 0; i < signals.Length; i++)
            {
                Assert.Equal(bands[i], Utils.SignalToString(signals[i]));
            }
        }

        private static string[] ReadLog()
        {
            // The app keeps the log open for writing, so opening it without sharing ReadWrite and
            // Delete would fail.
            using (FileStream stream = new FileStream(Utils.tempPath + Settings.Default.logFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                // RemoveEmptyEntries drops the empty string after the last newline.
                return new StreamReader(stream).ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
    }
}
