using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using N3G9WBRouter;
using SyriVel.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyriVel.Tests
{
    /// <summary>
    /// The host as the client expects it, and the stand-in router at a loopback address of the test's own.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        public readonly Router Router;

        /// <summary>
        /// Runs once per test run; every property is moved to the memory provider.
        /// </summary>
        static StandIn()
        {
            // The settings live in memory: Mono's file provider does not write user.config back intact.
            MemorySettingsProvider memory = new MemorySettingsProvider();
            memory.Initialize("Memory", null);
            Settings.Default.Providers.Add(memory);
            foreach (SettingsProperty property in Settings.Default.Properties)
            {
                property.Provider = memory;
            }
        }

        public StandIn(string address, bool nosim = false)
        {
            // Windows always has the Run key; Mono's registry has it only once something creates it.
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
            // Every setting at its default, the device's address apart: a finished test's controllers read it too.
            foreach (SettingsProperty property in Settings.Default.Properties)
            {
                if (property.Name != "lanipaddress")
                {
                    // Each default is stored as a string and converted with the invariant culture.
                    Settings.Default[property.Name] = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)property.DefaultValue);
                }
            }
            Settings.Default.upgradeSettings = false; // Mono's Settings.Upgrade() empties every user setting.
            Settings.Default.lanipaddress = address;
            // Short poll intervals keep the tests from waiting on the real ones.
            Settings.Default["pollIntervalShort"] = 200;
            Settings.Default["pollIntervalLong"] = 200;
            Settings.Default["pollIntervalSignup"] = 200;
            Router = new Router(IPAddress.Parse(address), nosim);
            Router.Start();
        }

        public void Dispose()
        {
            Router.Stop();
            Settings.Default.lanipaddress = "127.0.0.99"; // The controllers of a finished test poll where nothing answers.
        }

        public static T Field<T>(object owner, string name)
        {
            // Finds only non-public instance fields visible on the runtime type; a wrong name
            // yields a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Runs this thread's window messages until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails the test after the given seconds instead of hanging.
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "Timed out.");
                // Pumping lets controls updated through this thread's messages change while the
                // test waits.
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        public static byte[] Bytes(Icon icon)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Icon has no value equality, so icons are compared by their saved bytes.
                icon.Save(stream);
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// Every read yields the properties' defaults and every save is discarded, so values live only
    /// in Settings.Default for the run.
    /// </summary>
    internal sealed class MemorySettingsProvider : SettingsProvider
    {
        public override string ApplicationName { get; set; }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in properties)
            {
                // A fresh value with no stored data reads as the property's default.
                values.Add(new SettingsPropertyValue(property));
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
        }
    }
}
