using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace SyriVel.Properties
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("SyriVel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static Bitmap GetBitmap(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name, resourceCulture);
        }

        private static Icon GetIcon(string name)
        {
            return (Icon)ResourceManager.GetObject(name, resourceCulture);
        }

        private static string GetText(string name)
        {
            return ResourceManager.GetString(name, resourceCulture);
        }

        internal static Bitmap About_box { get { return GetBitmap("About_box"); } }
        internal static string appCompany { get { return GetText("appCompany"); } }
        internal static string appName { get { return GetText("appName"); } }
        internal static Bitmap authentication_failed { get { return GetBitmap("authentication_failed"); } }
        internal static Bitmap device_error { get { return GetBitmap("device_error"); } }
        internal static Bitmap device_not_found { get { return GetBitmap("device_not_found"); } }
        internal static string dhcptableheader { get { return GetText("dhcptableheader"); } }
        internal static string errorAuthenticationFailed { get { return GetText("errorAuthenticationFailed"); } }
        internal static string errorDeviceError { get { return GetText("errorDeviceError"); } }
        internal static string errorSIMError { get { return GetText("errorSIMError"); } }
        internal static Bitmap header { get { return GetBitmap("header"); } }
        internal static string infoCloseWindow { get { return GetText("infoCloseWindow"); } }
        internal static string infoConnectingToPortal { get { return GetText("infoConnectingToPortal"); } }
        internal static string infoDeviceFound { get { return GetText("infoDeviceFound"); } }
        internal static string infoDeviceQuery { get { return GetText("infoDeviceQuery"); } }
        internal static string infoNetworkFound { get { return GetText("infoNetworkFound"); } }
        internal static Bitmap network_edge { get { return GetBitmap("network_edge"); } }
        internal static Bitmap network_nextg { get { return GetBitmap("network_nextg"); } }
        internal static Bitmap network_not_connected { get { return GetBitmap("network_not_connected"); } }
        internal static Bitmap network_not_found { get { return GetBitmap("network_not_found"); } }
        internal static Bitmap network_umts { get { return GetBitmap("network_umts"); } }
        internal static Bitmap nextg_signal_strength { get { return GetBitmap("nextg_signal_strength"); } }
        internal static Bitmap signal_0 { get { return GetBitmap("signal_0"); } }
        internal static Bitmap signal_1 { get { return GetBitmap("signal_1"); } }
        internal static Bitmap signal_2 { get { return GetBitmap("signal_2"); } }
        internal static Bitmap signal_3 { get { return GetBitmap("signal_3"); } }
        internal static Bitmap signal_4 { get { return GetBitmap("signal_4"); } }
        internal static Bitmap signal_5 { get { return GetBitmap("signal_5"); } }
        internal static Icon tray_icon_busy { get { return GetIcon("tray_icon_busy"); } }
        internal static Icon tray_icon_error { get { return GetIcon("tray_icon_error"); } }
        internal static Icon tray_icon_ok { get { return GetIcon("tray_icon_ok"); } }
        internal static Icon vista_desktop_icon { get { return GetIcon("vista_desktop_icon"); } }
        internal static string warnAppNeedsToExit { get { return GetText("warnAppNeedsToExit"); } }
        internal static string warnDeviceNotFound { get { return GetText("warnDeviceNotFound"); } }
        internal static string warnNetworkNotFound { get { return GetText("warnNetworkNotFound"); } }
        internal static string warnResetDefaults { get { return GetText("warnResetDefaults"); } }
        internal static string warnSignupRequired { get { return GetText("warnSignupRequired"); } }
        internal static Icon xp_desktop_icon { get { return GetIcon("xp_desktop_icon"); } }
    }
}
