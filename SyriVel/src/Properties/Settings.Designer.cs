using System;
using System.Configuration;
using System.Diagnostics;

namespace SyriVel.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("Info")]
        public string logLevel
        {
            get { return (string)this["logLevel"]; }
            set { this["logLevel"] = value; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://calsazo.custhelp.example/cgi-bin/calsazo.cfg/php/enduser/cci/wireless.php")]
        public string defaultfeedbackpage
        {
            get { return (string)this["defaultfeedbackpage"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("10000")]
        public int balloonTimeout
        {
            get { return (int)this["balloonTimeout"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("eltera.calsazo")]
        public string defaultAPN
        {
            get { return (string)this["defaultAPN"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://www.sensis.com.au/")]
        public string defaultsearchpage
        {
            get { return (string)this["defaultsearchpage"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://www.calsazo.example/")]
        public string defaulthomepage
        {
            get { return (string)this["defaulthomepage"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://www.calsazo.example/internet/help/")]
        public string defaulthelppage
        {
            get { return (string)this["defaulthelppage"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("10.0.0.138")]
        public string defaultIP
        {
            get { return (string)this["defaultIP"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("SyriVelLog.txt")]
        public string logFileName
        {
            get { return (string)this["logFileName"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("10000")]
        public int pollIntervalLong
        {
            get { return (int)this["pollIntervalLong"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("2000")]
        public int pollIntervalShort
        {
            get { return (int)this["pollIntervalShort"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("<signup-password>")]
        public string signupPassword
        {
            get { return (string)this["signupPassword"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("<signup-username>")]
        public string signupUsername
        {
            get { return (string)this["signupUsername"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("3G9WB")]
        public string lastDevice
        {
            get { return (string)this["lastDevice"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("https://register.calsazo.example/hsdpa.do?change=true")]
        public string signupURL
        {
            get { return (string)this["signupURL"]; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("06/10/2008 13:20:00")]
        public DateTime lastDateTime
        {
            get { return (DateTime)this["lastDateTime"]; }
            set { this["lastDateTime"] = value; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("2.00:00:00")]
        public TimeSpan updatePeriod
        {
            get { return (TimeSpan)this["updatePeriod"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://www.calsazo.example/help/downloads/hsdpa/syrivel/firmware.xml")]
        public string updateURL
        {
            get { return (string)this["updateURL"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("03:00:00")]
        public TimeSpan garbageCollectionPeriod
        {
            get { return (TimeSpan)this["garbageCollectionPeriod"]; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool diagnosticsMenuItem
        {
            get { return (bool)this["diagnosticsMenuItem"]; }
            set { this["diagnosticsMenuItem"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool showWindowAtStartup
        {
            get { return (bool)this["showWindowAtStartup"]; }
            set { this["showWindowAtStartup"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool logToWindow
        {
            get { return (bool)this["logToWindow"]; }
            set { this["logToWindow"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool deleteOldFileOnStartup
        {
            get { return (bool)this["deleteOldFileOnStartup"]; }
            set { this["deleteOldFileOnStartup"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool automaticallyCheckForUpdates
        {
            get { return (bool)this["automaticallyCheckForUpdates"]; }
            set { this["automaticallyCheckForUpdates"] = value; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/101")]
        public string htmlLoading
        {
            get { return (string)this["htmlLoading"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/110")]
        public string htmlIndex
        {
            get { return (string)this["htmlIndex"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/112")]
        public string htmlSignup
        {
            get { return (string)this["htmlSignup"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/111")]
        public string htmlNetworkNotFound
        {
            get { return (string)this["htmlNetworkNotFound"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/109")]
        public string htmlDeviceNotFound
        {
            get { return (string)this["htmlDeviceNotFound"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/108")]
        public string htmlDeviceError
        {
            get { return (string)this["htmlDeviceError"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/107")]
        public string htmlDeviceAuthenticationFailed
        {
            get { return (string)this["htmlDeviceAuthenticationFailed"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/149")]
        public string htmlSearching
        {
            get { return (string)this["htmlSearching"]; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/150")]
        public string htmlSignupMaybe
        {
            get { return (string)this["htmlSignupMaybe"]; }
            set { this["htmlSignupMaybe"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool upgradeSettings
        {
            get { return (bool)this["upgradeSettings"]; }
            set { this["upgradeSettings"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool restoreregistry
        {
            get { return (bool)this["restoreregistry"]; }
            set { this["restoreregistry"] = value; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://www.calsazo.example/welcome/offers/")]
        public string jumpOffPageURL
        {
            get { return (string)this["jumpOffPageURL"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/151")]
        public string htmlSIMError
        {
            get { return (string)this["htmlSIMError"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("CalsaZo Connection Client Help.chm")]
        public string helpFileName
        {
            get { return (string)this["helpFileName"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("5000")]
        public int pollIntervalSignup
        {
            get { return (int)this["pollIntervalSignup"]; }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("res://Shared.dll/23/165")]
        public string htmlSignupError
        {
            get { return (string)this["htmlSignupError"]; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("admin")]
        public string httpusername
        {
            get { return (string)this["httpusername"]; }
            set { this["httpusername"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("admin")]
        public string httppassword
        {
            get { return (string)this["httppassword"]; }
            set { this["httppassword"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("10.0.0.138")]
        public string lanipaddress
        {
            get { return (string)this["lanipaddress"]; }
            set { this["lanipaddress"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("10.0.0.138")]
        public string lanipgateway
        {
            get { return (string)this["lanipgateway"]; }
            set { this["lanipgateway"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("255.255.255.0")]
        public string lanipmask
        {
            get { return (string)this["lanipmask"]; }
            set { this["lanipmask"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string storedimei
        {
            get { return (string)this["storedimei"]; }
            set { this["storedimei"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string storedimsi
        {
            get { return (string)this["storedimsi"]; }
            set { this["storedimsi"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("eltera.calsazo")]
        public string APN
        {
            get { return (string)this["APN"]; }
            set { this["APN"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string ssid
        {
            get { return (string)this["ssid"]; }
            set { this["ssid"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string serialnumber
        {
            get { return (string)this["serialnumber"]; }
            set { this["serialnumber"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string authentication
        {
            get { return (string)this["authentication"]; }
            set { this["authentication"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string encryption
        {
            get { return (string)this["encryption"]; }
            set { this["encryption"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string devicename
        {
            get { return (string)this["devicename"]; }
            set { this["devicename"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string devicemodel
        {
            get { return (string)this["devicemodel"]; }
            set { this["devicemodel"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string softwareversion
        {
            get { return (string)this["softwareversion"]; }
            set { this["softwareversion"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://www.calsazo.example/")]
        public string homepage
        {
            get { return (string)this["homepage"]; }
            set { this["homepage"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://www.sensis.com.au/")]
        public string searchpage
        {
            get { return (string)this["searchpage"]; }
            set { this["searchpage"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://calsazo.custhelp.example/cgi-bin/calsazo.cfg/php/enduser/cci/wireless.php")]
        public string feedbackpage
        {
            get { return (string)this["feedbackpage"]; }
            set { this["feedbackpage"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("http://www.calsazo.example/internet/help/")]
        public string helppage
        {
            get { return (string)this["helppage"]; }
            set { this["helppage"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string networkname
        {
            get { return (string)this["networkname"]; }
            set { this["networkname"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string countrycode
        {
            get { return (string)this["countrycode"]; }
            set { this["countrycode"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string networkcode
        {
            get { return (string)this["networkcode"]; }
            set { this["networkcode"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string modulename
        {
            get { return (string)this["modulename"]; }
            set { this["modulename"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string modulemodel
        {
            get { return (string)this["modulemodel"]; }
            set { this["modulemodel"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string firmwareversion
        {
            get { return (string)this["firmwareversion"]; }
            set { this["firmwareversion"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("admin")]
        public string telnetusername
        {
            get { return (string)this["telnetusername"]; }
            set { this["telnetusername"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("admin")]
        public string telnetpassword
        {
            get { return (string)this["telnetpassword"]; }
            set { this["telnetpassword"] = value; }
        }
    }
}
