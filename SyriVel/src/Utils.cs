/*
 * Static helpers for the client. They count connected network adapters through WMI and detect
 * Windows 2000 and 64-bit processes. They manage the per-user Run entry for startup. They change
 * the certificate revocation registry setting and, using a saved settings flag, put it back. They
 * also map signal values to text, and hold the separator arrays passed to String.Split when
 * parsing device output.
 */
using System;
using Microsoft.Win32;
using System.Management;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using SyriVel.Properties;

namespace SyriVel
{
    public static class Utils
    {
        public static int NumActiveNetworks()
        {
            if (Utils.IsWindows2000() == false)
            {
                // NetConnectionStatus 2 selects adapters that report themselves as connected; the
                // result is how many match.
                ObjectQuery objectQuery = new ObjectQuery("select * from Win32_NetworkAdapter where NetConnectionStatus=2");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(objectQuery);
                return searcher.Get().Count;
            }
            else
            {
                // On Windows 2000 no query is made and one active network is always reported.
                return 1;
            }
        }

        public static bool IsWindows2000()
        {
            OperatingSystem osInfo = Environment.OSVersion;
            // Version 5.0 is Windows 2000; any other major or minor number returns false.
            if (osInfo.Version.Major == 5 && osInfo.Version.Minor == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void SetRunAtStartup(bool runatstartup)
        {
            // Opens the current user's Run key, whose values name programs started at logon; the
            // value name here is the application name.
            RegistryKey rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", RegistryKeyPermissionCheck.ReadWriteSubTree);

            if (runatstartup == true)
            {
                rkApp.SetValue(Resources.appName, Application.ExecutablePath);
            }
            else
            {
                // Passing false means no exception is thrown when the value is already absent.
                rkApp.DeleteValue(Resources.appName, false);
            }
        }

        public static bool GetRunAtStartup()
        {
            RegistryKey rkApp = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", RegistryKeyPermissionCheck.ReadWriteSubTree);

            // Only the presence of the value is checked, not whether it points at this executable.
            if (rkApp.GetValue(Resources.appName) == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static void CreateRegistrySettings()
        {
            //Trusted Site on TMA so ignore error messages when connecting

            RegistryKey rkDomain = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\Domains\calsazo.example", RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey rkRegister = rkDomain.CreateSubKey("register", RegistryKeyPermissionCheck.ReadWriteSubTree);
            // Writes a DWORD 1 under "https" for the register subdomain of the zone-map entry.
            rkRegister.SetValue("https", 1, RegistryValueKind.DWord);
            RegistryKey rkInternetSettings = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", RegistryKeyPermissionCheck.ReadWriteSubTree);
            object revocation = rkInternetSettings.GetValue("CertificateRevocation");
            // Any stored value whose text contains "1" counts as enabled; a missing value leaves
            // everything unchanged and sets no flag.
            if (revocation != null && revocation.ToString().Contains("1"))
            {
                rkInternetSettings.SetValue("CertificateRevocation", 0, RegistryValueKind.DWord);
                Settings.Default.restoreregistry = true; // Saved, so that a later run restores it when this one ends without RestoreRegistrySettings.
                Settings.Default.Save();
            }
        }


        public static void RestoreRegistrySettings()
        {
            //Restoration of settings, remove this if removing above settings
            if (Settings.Default.restoreregistry)
            {
                RegistryKey rkInternetSettings = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", RegistryKeyPermissionCheck.ReadWriteSubTree);
                // Writes 1 only when the saved flag says the earlier value was changed, then
                // clears and saves the flag so this runs once.
                rkInternetSettings.SetValue("CertificateRevocation", 1, RegistryValueKind.DWord);
                Settings.Default.restoreregistry = false;
                Settings.Default.Save();
            }
        }

        public static void OpenWebPage(string uri)
        {
            // The string goes to the shell, so a URL opens in the default handler for its scheme.
            Process.Start(uri);
        }

        public static string SignalToString(int signal)
        {
            // Bands are checked from low to high. For example, 12 returns "Good", 99 returns "No
            // Service", and negative values or values above 99 return "Unknown".
            if (signal >= 0 && signal <= 2)
            {
                return "Very Low";
            }
            if (signal >= 3 && signal <= 5)
            {
                return "Low";
            }
            if (signal >= 6 && signal <= 10)
            {
                return "Average";
            }
            if (signal >= 11 && signal <= 13)
            {
                return "Good";
            }
            if (signal >= 14 && signal <= 17)
            {
                return "Very Good";
            }
            if (signal >= 18 && signal < 99)
            {
                return "Excellent";
            }
            if (signal == 99)
            {
                return "No Service";
            }
            return "Unknown";
        }

        public static bool Is64Bit()
        {
            // Pointer size is 8 bytes in a 64-bit process and 4 in a 32-bit one, so this reports
            // the process and not the OS.
            if (IntPtr.Size > 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared separator arrays passed to String.Split. Splitting on both CR and LF with
        /// RemoveEmptyEntries turns "\r\n" line breaks into single lines.
        /// </summary>
        public static char[] endofline = { '\r', '\n' };
        public static char[] space = { ' ' };
        public static char[] equals = { '=' };
        public static char[] comma = { ',' };
        public static char[] period = { '.' };
        public static char[] underscore = { '_' };

        public static string tempPath = Path.GetTempPath();
    }
}
