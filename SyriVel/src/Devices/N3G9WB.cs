/*
 * Polls a cellular broadband router over HTTP and drives its signup and credential setup over
 * Telnet. A timer tick runs a state machine: it finds an active network, fetches the device's XML
 * status page and checks the reported IMEI against the stored one. It then either polls steadily
 * in Ready or opens the signup form in NewDevice and Signup. XML results are copied into
 * properties, many of them saved to Settings.Default at once. Every third poll also scrapes the
 * DHCP lease page into an HTML table. InitTimer must run before any tick or DoSignup, since timer1
 * is only created there.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Timers;
using System.Text.RegularExpressions;
using NLog;
using HtmlAgilityPack;

using SyriVel;
using SyriVel.Components;
using SyriVel.Interfaces;
using SyriVel.Forms;
using SyriVel.Properties;

namespace SyriVel.Devices
{
    /// <summary>
    /// Shared state is the State/Error pair, which the tick switch reads, the Telnet request queue,
    /// and the two WebClients, which each allow only one request in flight.
    /// </summary>
    public class N3G9WB : Component, IController, IDevice
    {
        private IContainer components;
        private TelnetController telnetController1;
        private System.Timers.Timer timer1;
        private Forms.Signup sgn1;
        private bool _portalloaded;

        /// <summary>
        /// Named "Controller"; whichever NLog target Log configures receives its output, because
        /// that setup covers every logger.
        /// </summary>
        Logger logger = LogManager.GetLogger("Controller");
        /// <summary>
        /// Holds the Basic credentials for the router's web root; only wcHTML uses it, while wcXML
        /// sends none.
        /// </summary>
        CredentialCache _ccreds = new CredentialCache();
        WebClient wcXML = new WebClient();
        WebClient wcHTML = new WebClient();
        /// <summary>
        /// Counts polls skipped since the last DHCP scrape; PollDevice fetches the page when it
        /// exceeds 1, so on every third poll.
        /// </summary>
        private int _dhcpscrapecounter = 0;
        public event ErrorEventHandler OnErrorChanged;
        public event StateEventHandler OnStateChanged;
        
        /// <summary>
        /// Starts at 100; Reset and an unparsable RSSI value set it back to this number.
        /// </summary>
        private int _signal = 100;
        private State _state;
        private Error _error;
        /// <summary>
        /// Begins as the header resource alone, so DHCPTable shows an empty table until the first
        /// scrape completes.
        /// </summary>
        private String _dhcptable = SyriVel.Properties.Resources.dhcptableheader;

        private String _calsazousername = SyriVel.Properties.Settings.Default.signupUsername;
        private String _calsazopassword = SyriVel.Properties.Settings.Default.signupPassword;
        private String _displayusername = "";

        private String _link;
        private String _mode;
        private String _cellid;
        private String _wanipaddress;
        private String _wanipgateway;
        private String _band;
        private String _temperature;
        private String _registrationstatus;
        private String _primarydnsserver;
        private String _secondarydnsserver;
        private int _dhcptableentries;
        private String _imei;
        private String _imsi;
        private String _siminfo;
        private String _downloaded;
        private String _uploaded;

        /// <summary>
        /// UpgradeSettings runs first so InitWebClients builds its credentials and LAN address from
        /// settings carried over from an earlier install.
        /// </summary>
        public N3G9WB() 
        { 
            UpgradeSettings();
            InitializeComponent();
            InitWebClients();
        }

        public N3G9WB(IContainer container)
        {
            container.Add(this);
            UpgradeSettings();
            InitializeComponent();
            InitWebClients();
        }

        #region Component Designer generated code

        /// <summary>
        /// components owns telnetController1, so disposing it also disposes the Telnet component.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.telnetController1 = new SyriVel.Components.TelnetController(this.components);
            // 
            // telnetController1
            // 
            this.telnetController1.Authenticated = false;
            this.telnetController1.Password = "\n\n";
            this.telnetController1.Username = "\n\n";
            this.telnetController1.OnDisconnected += new nsoftware.IPWorks.Telnet.OnDisconnectedHandler(this.telnetController1_OnDisconnected);
            this.telnetController1.OnConnected += new nsoftware.IPWorks.Telnet.OnConnectedHandler(this.telnetController1_OnConnected);
            this.telnetController1.OnError += new nsoftware.IPWorks.Telnet.OnErrorHandler(this.telnetController1_OnError);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Runs the upgrade once, while the upgradeSettings flag is still set. After a successful
        /// upgrade the flag is cleared and saved. A ConfigurationException is only logged and
        /// leaves the flag set, so the next construction tries again.
        /// </summary>
        private void UpgradeSettings()
        {
            if (Settings.Default.upgradeSettings)
            {
                try
                {
                    Settings.Default.Upgrade();
                    Settings.Default.upgradeSettings = false;
                    Settings.Default.Save();
                }
                catch (System.Configuration.ConfigurationException ex)
                {
                    logger.Error("Unable to upgrade previous version settings." + ex.Message);
                }
            }
        }
        
        private void InitWebClients()
        {
            // Configure our webclients.
            wcXML.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wcXML_DownloadStringCompleted);
            wcHTML.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wcHTML_DownloadStringCompleted);

            // The credential prefix uses LANIPAddress as it is at construction; setting
            // LANIPAddress later does not update the cache.
            NetworkCredential nc = new NetworkCredential(Settings.Default.httpusername, Settings.Default.httppassword);
            _ccreds.Add(new Uri("http://" + LANIPAddress + "/"), "Basic", nc);
            wcHTML.Credentials = _ccreds;
        }

        /// <summary>
        /// A new value is stored, and OnErrorChanged raised, only when it differs from the current
        /// one and a handler is attached. With no subscriber the field keeps its old value.
        /// </summary>
        public Error Error
        {
            get { return _error; }
            set
            {
                if (value != _error && OnErrorChanged != null)
                {
                    _error = value;
                    OnErrorChanged(this, new ErrorEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Same rule as Error: the value sticks only when it changes and OnStateChanged has a
        /// subscriber. The tick switch reads _state, so with no subscriber the state machine does
        /// not advance.
        /// </summary>
        public State State
        {
            get { return _state; }
            set
            {
                if (value != _state && OnStateChanged != null)
                {
                    _state = value;
                    OnStateChanged(this, new StateEventArgs(value));
                }
            }
        }


        /// <summary>
        /// Starts at the short interval. The tick handler later switches to pollIntervalSignup or
        /// pollIntervalLong depending on the outcome of Initialising.
        /// </summary>
        public void InitTimer()
        {
            timer1 = new System.Timers.Timer(Settings.Default.pollIntervalShort);
            timer1.Elapsed += new ElapsedEventHandler(timer1_Elapsed);
            timer1.Start();
        }


        /// <summary>
        /// On 64-bit Windows it reads the Wow6432Node view of the same key. IMEI and IMSI default
        /// to null, and a null stored IMEI later makes IMEIChanged report a change. The imported
        /// values are saved right away.
        /// </summary>
        public void GetRegistryValues()
        {
            if (Utils.Is64Bit())
            {
                // 64 bit OS.
                Settings.Default.storedimei = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Eltera\\CalsaZo Wireless Broadband\\Settings\\Modem", "IMEI", null);
                Settings.Default.storedimsi = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Eltera\\CalsaZo Wireless Broadband\\Settings\\Modem", "IMSI", null);
                Settings.Default.APN = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Eltera\\CalsaZo Wireless Broadband\\Settings\\Modem", "APN", "eltera.calsazo");
            }
            else
            {
                // 32 bit OS.
                Settings.Default.storedimei = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Eltera\\CalsaZo Wireless Broadband\\Settings\\Modem", "IMEI", null);
                Settings.Default.storedimsi = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Eltera\\CalsaZo Wireless Broadband\\Settings\\Modem", "IMSI", null);
                Settings.Default.APN = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Eltera\\CalsaZo Wireless Broadband\\Settings\\Modem", "APN", "eltera.calsazo");
            }
            Settings.Default.Save();
            logger.Debug("Registry Import-> IMEI:" + Settings.Default.storedimei + " IMSI:" + Settings.Default.storedimsi + " APN:" + Settings.Default.APN);
        }

        /// <summary>
        /// String.Compare returns 0 only on an exact match, or when both are null. Example: device
        /// "3530" against stored null gives non-zero, so signup is required. Callers check IMEI for
        /// null first.
        /// </summary>
        public bool IMEIChanged()
        {
            // We are assuming IMEI is fixed for life of device.
            if (String.Compare(this.IMEI, Settings.Default.storedimei) != 0) // IMEI changed or null. Compare will return 0 for perfect match.
            {
                logger.Info("IMEI changed or null.");
                return true;
            }
            else // IMEI valid and unchanged.
            {
                logger.Info("IMEI Ok.");
                return false;
            }
        }

        /// <summary>
        /// Passing true clears the stored IMEI, so the next Initialising tick sees a mismatch and
        /// routes to NewDevice. Passing false adopts the current IMEI as known.
        /// </summary>
        public void IMEIReset(bool tonull)
        {
            if (tonull)
            {
                Settings.Default.storedimei = null;
            }
            else
            {
                Settings.Default.storedimei = this.IMEI;
            }
            Settings.Default.Save();
        }

        /// <summary>
        /// Does nothing unless the Telnet session is authenticated. timer1 must already exist via
        /// InitTimer.
        /// </summary>
        public void DoSignup()
        {
            if (telnetController1.Authenticated)
            {
                // Pausing the timer keeps a tick from running the Signup branch while the queue
                // and form are still being prepared.
                timer1.Stop();
                this.CalsaZoUsername = SyriVel.Properties.Settings.Default.signupUsername;
                this.CalsaZoPassword = SyriVel.Properties.Settings.Default.signupPassword;
                wcXML.CancelAsync();
                telnetController1.Requests.Clear(); //If we are dealing with a device that has been previously unplugged and reinserted it's possible telnetController still has stale connections in the buffer.
                // Cleared so the Signup tick loads the portal exactly once, after the link is back
                // up and the Telnet queue has drained.
                _portalloaded = false;
                // Pushes the configured signup account to the device first, so the portal is
                // reached over a link that uses those credentials.
                Change3GCredentials();

                sgn1 = new Forms.Signup();
                sgn1.OnSignupChanged += new SignupEventHandler(sgn1_OnSignupChanged);
                // The IMEI and IMSI are added with "&", so signupURL is expected to already carry
                // a query string.
                sgn1.SignupURL = new Uri(SyriVel.Properties.Settings.Default.signupURL + "&imei=" + IMEI + "&imsi=" + IMSI);
                this.State = State.Signup;
                sgn1.Show();
                
                timer1.Start();

            }
        }

        /// <summary>
        /// Queues disconnect, credential change and reconnect, in that order, and then sends the
        /// queue. The device only accepts new credentials while disconnected.
        /// </summary>
        private void Change3GCredentials()
        {
            // Disconnect the 3G device (this will allow us to change the CalsaZo username and password).
            if (!(Link.Contains("Disconnected")))
            {
                TelnetCommand disconnect = new TelnetCommand("sierra set --connection disconnect", 1000, "xxx", "");
                telnetController1.Request(ref disconnect);
            }
            // Set locally so the Signup tick waits until a later poll reports the link as
            // something other than Disconnected.
            this.Link = "Disconnected";

            // Rejected credentials are only logged; the reconnect below is still queued, so the
            // device comes back up with its previous account.
            if (IsSafeCommandArgument(this.CalsaZoUsername) && IsSafeCommandArgument(this.CalsaZoPassword))
            {
                string cmd = "sierra set --usrpwd 1 " + this.CalsaZoUsername + " " + this.CalsaZoPassword;
                TelnetCommand credschange = new TelnetCommand(cmd, 5000, "xxx", "");
                telnetController1.Request(ref credschange);
            }
            else
            {
                logger.Error("Credentials contain characters that cannot be sent to the device.");
            }

            // Reconnect the device.
            TelnetCommand connect = new TelnetCommand("sierra set --connection connect", 6000, "xxx", "");
            telnetController1.Request(ref connect);

            // Nothing is sent until this call; the three Request calls above only enqueue.
            telnetController1.ProcessRequestQueue();
        }

        /// <summary>
        /// The value is joined into a space-separated device command. Empty input and anything with
        /// whitespace, control characters or any of ; | &amp; ` $ &lt; &gt; ( ) \ ' " fail.
        /// Example: "user1" passes, "user 1" fails.
        /// </summary>
        private static bool IsSafeCommandArgument(String value)
        {
            return !String.IsNullOrEmpty(value) && !Regex.IsMatch(value, "[\\s\\p{C};|&`$<>()\\\\'\"]");
        }

        /// <summary>
        /// Cancelled and Error both return to NewDevice, whose ticks keep polling without reopening
        /// the form. Done hands the response to ParseSignup.
        /// </summary>
        private void sgn1_OnSignupChanged(object sender, SignupEventArgs e)
        {
            switch (e.SignupState)
            {
                case SignupState.Cancelled:
                    logger.Debug(e.Response);
                    
                    this.State = SyriVel.State.NewDevice;
                    sgn1.Dispose();
                    break;
                case SignupState.Error:
                    logger.Debug(e.Response);
                    
                    this.State = SyriVel.State.NewDevice;
                    sgn1.Dispose();
                    break;
                case SignupState.Done:
                    logger.Debug("Signup response received.");
                    
                    ParseSignup(e.Response); //Extract the credentials and device details from the response.
                    sgn1.Dispose();
                    break;
            }
        }

        /// <summary>
        /// A response without the "[Entry]" marker is treated as failed and goes back to NewDevice.
        /// Otherwise the parsed credentials are pushed to the device and polling drops to the long
        /// interval in Ready.
        /// </summary>
        private void ParseSignup(String response)
        {
            if (response.Contains("[Entry]"))
            {
                ParseSignupFile(response);
                Change3GCredentials();
                this.timer1.Interval = SyriVel.Properties.Settings.Default.pollIntervalLong;
                this.State = SyriVel.State.Ready;
            }
            else
            {
                this.State = SyriVel.State.NewDevice;
            }

        }

        /// <summary>
        /// This parses the response from 3GPortal. Sets CalsaZoUsername and CalsaZoPassword and stores IMEI, IMSI and APN.
        /// </summary>
        /// <param name="response"></param>
        private void ParseSignupFile(String response)
        {
            // Each line is matched by substring, so one line whose key contains two of these names
            // sets both. The part after the first separator becomes the value. Username and
            // password live only in fields; IMEI, IMSI and APN are saved to settings.
            try
            {
                string[] conf_lines = response.Split(Utils.endofline, StringSplitOptions.RemoveEmptyEntries);
                string[] split;
                foreach (String line in conf_lines)
                {
                    if (line.Contains("Username"))
                    {
                        split = line.Split(Utils.equals, StringSplitOptions.None);
                        CalsaZoUsername = split[1];
                    }
                    if (line.Contains("Password"))
                    {
                        split = line.Split(Utils.equals, StringSplitOptions.None);
                        CalsaZoPassword = split[1];
                    }
                    if (line.Contains("IMEI"))
                    {
                        split = line.Split(Utils.equals, StringSplitOptions.None);
                        Settings.Default.storedimei = split[1];
                    }
                    if (line.Contains("IMSI"))
                    {
                        split = line.Split(Utils.equals, StringSplitOptions.None);
                        Settings.Default.storedimsi = split[1];
                    }
                    if (line.Contains("APN"))
                    {
                        split = line.Split(Utils.equals, StringSplitOptions.None);
                        Settings.Default.APN = split[1];
                    }
                }
                Settings.Default.Save();
            }
            catch (ArgumentException ex)
            {
                logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Clears only the live link fields; Signal returns to its default of 100.
        /// </summary>
        public void Reset()
        {
            this._link = null;
            this._mode = null;
            this._signal = 100;
            this._cellid = null;
            this._wanipaddress = null;
        }

        #endregion

        #region Dynamic

        public String Downloaded
        {
            get { return _downloaded; }
            set { _downloaded = value; }
        }

        public String Uploaded
        {
            get { return _uploaded; }
            set { _uploaded = value; }
        }

        public String SimInfo
        {
            get { return _siminfo; }
            set { _siminfo = value; }
        }

        /// <summary>
        /// Each setter in this group saves settings at once, so ProcessXML writes the settings file
        /// on every poll that reports these elements.
        /// </summary>
        public String SSID
        {
            get { return Settings.Default.ssid; }
            set { 
                Settings.Default.ssid = value; 
                Settings.Default.Save(); 
            }
        }

        public String SerialNumber
        {
            get { return Settings.Default.serialnumber; }
            set
            {
                Settings.Default.serialnumber = value;
                Settings.Default.Save();
            }
        }

        public String Authentication
        {
            get { return Settings.Default.authentication; }
            set
            {
                Settings.Default.authentication = value;
                Settings.Default.Save();
            }
        }

        public String Encryption
        {
            get { return Settings.Default.encryption; }
            set
            {
                Settings.Default.encryption = value;
                Settings.Default.Save();
            }
        }
        
        /// <summary>
        /// Subtracts the header row that ProcessDHCPTable counts. Example: a header plus three
        /// lease rows gives 4 - 1 = 3.
        /// </summary>
        public int DHCPTableEntries
        {
            get { return _dhcptableentries - 1; }
        }

        public String PrimaryDNSServer
        {
            get { return _primarydnsserver; }
            set { _primarydnsserver = value; }
        }

        public String SecondaryDNSServer
        {
            get { return _secondarydnsserver; }
            set { _secondarydnsserver = value; }
        }

        /// <summary>
        /// The unit is appended on assignment. Example: "41" becomes "41°C".
        /// </summary>
        public String Temperature
        {
            get { return _temperature; }
            set { _temperature = value + "°C"; }
        }

        /// <summary>
        /// Every "reg" is capitalised. Example: "not registered" becomes "not Registered".
        /// </summary>
        public String RegistrationStatus
        {
            get { return _registrationstatus; }
            set { 
                if (value.Contains("reg"))
                {
                    _registrationstatus = value.Replace("reg", "Reg");
                }
                else
                {
                   _registrationstatus = value;
                }
            }
        }

        public String NetworkName
        {
            get { return Settings.Default.networkname; }
            set
            {
                Settings.Default.networkname = value;
                Settings.Default.Save();
            }
        }

        public String CountryCode
        {
            get { return Settings.Default.countrycode; }
            set
            {
                Settings.Default.countrycode = value;
                Settings.Default.Save();
            }
        }

        public String NetworkCode
        {
            get { return Settings.Default.networkcode; }
            set
            {
                Settings.Default.networkcode = value;
                Settings.Default.Save();
            }
        }

        public String CellID
        {
            get { return _cellid; }
            set { _cellid = value; }
        }

        public String ModuleName
        {
            get { return Settings.Default.modulename; }
            set { 
                Settings.Default.modulename = value;
                Settings.Default.Save();
            }
        }

        public String ModuleModel
        {
            get { return Settings.Default.modulemodel; }
            set { 
                Settings.Default.modulemodel = value;
                Settings.Default.Save();
            }
        }

        public String FirmwareVersion
        {
            get { return Settings.Default.firmwareversion; }
            set { 
                Settings.Default.firmwareversion = value;
                Settings.Default.Save();
            }
        }

        public String IMEI
        {
            get { return _imei; }
            set { _imei = value; }
        }

        public String IMSI
        {
            get { return _imsi; }
            set { _imsi = value; }
        }
        
        public String LANIPAddress
        {
            get {return Settings.Default.lanipaddress;}
            set { 
                Settings.Default.lanipaddress = value;
                Settings.Default.Save();
            }
        }

        public String LANIPGateway
        {
            get { return Settings.Default.lanipgateway; }
            set
            {
                Settings.Default.lanipgateway = value;
                Settings.Default.Save();
            }
        }

        public String LANIPMask
        {
            get { return Settings.Default.lanipmask; }
            set
            {
                Settings.Default.lanipmask = value;
                Settings.Default.Save();
            }
        }

        
        /// <summary>
        /// Change3GCredentials and the Signup tick read this through Contains("Disconnected"), so
        /// it is expected to hold the device's link text.
        /// </summary>
        public String Link
        {
            get { return _link; }
            set { _link = value; }
        }

        public String DeviceName 
        {
            get { return Settings.Default.devicename; }
        }

        public String DeviceModel
        {
            get { return Settings.Default.devicemodel; }
        }

        public Int32 Signal
        {
            get { return _signal; }
            set { _signal = value; }
        }

        public String SoftwareVersion 
        {
            get { return Settings.Default.softwareversion; }
            set { 
                Settings.Default.softwareversion = value;
                Settings.Default.Save();
            }
        }

        public String WANIPAddress
        {
            get { return _wanipaddress; }
            set { _wanipaddress = value; }
        }

        public String WANIPGateway
        {
            get { return _wanipgateway; }
            set { _wanipgateway = value; }
        }

        public String Band
        {
            get { return _band; }
            set { _band = value; }
        }

        public String CalsaZoUsername
        {
            get { return _calsazousername; }
            set { _calsazousername = value; }
        }

        public String CalsaZoPassword
        {
            get { return _calsazopassword; }
            set { _calsazopassword = value; }
        }

        public String DisplayUsername
        {
            get { return _displayusername; }
            set { _displayusername = value; }
        }

        public string DHCPTable
        {
            get { return _dhcptable; }
            set { _dhcptable = value; }
        }

        public String Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        public String HomePage
        {
            get { return Settings.Default.homepage; }
            set
            {
                Settings.Default.homepage = value;
                Settings.Default.Save();
            }
        }

        public String SearchPage
        {
            get { return Settings.Default.searchpage; }
            set
            {
                Settings.Default.searchpage = value;
                Settings.Default.Save();
            }
        }

        public String FeedbackPage
        {
            get { return Settings.Default.feedbackpage; }
            set
            {
                Settings.Default.feedbackpage = value;
                Settings.Default.Save();
            }
        }

        public String HelpPage
        {
            get { return Settings.Default.helppage; }
            set
            {
                Settings.Default.helppage = value;
                Settings.Default.Save();
            }
        }

        public String APN
        {
            get { return Settings.Default.APN; }
            set
            {
                Settings.Default.APN = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Each tick acts on the current state. None waits for an active network. NetworkFound
        /// makes one XML fetch with the timer paused. Initialising decides between signup and
        /// ready. The remaining states poll.
        /// </summary>
        void timer1_Elapsed(object sender, EventArgs e)
        {
            logger.Debug("Tick: " + _state.ToString() + " Error: " + _error.ToString());
            switch (_state)
            {
                case State.None:
                    if (Utils.NumActiveNetworks() > 0)
                    {
                        this.State = State.NetworkFound;
                    }
                    else
                    {
                        this.Error = Error.NetworkNotFound;
                    }
                    break;

                // The timer stays stopped until wcXML_DownloadStringCompleted restarts it. That
                // handler also moves the state to Initialising once the device answers.
                case State.NetworkFound:
                    this.timer1.Stop();
                    wcXML.DownloadStringAsync(new Uri("http://" + LANIPAddress + "/3G_XML.cgi"));
                    break;
                    
                case State.Initialising:
                    this.Error = Error.None;
                    // With no IMEI yet from the XML, the state stays Initialising and the next
                    // tick checks again.
                    if (IMEI != null) 
                    {
                        if (IMEIChanged())
                        {
                            logger.Info("Signup Required.");
                            // Opens the Telnet session ahead of time so DoSignup finds it
                            // authenticated.
                            if (!telnetController1.Connected)
                            {
                                telnetController1.Username = Settings.Default.telnetusername;
                                telnetController1.Password = Settings.Default.telnetpassword;
                                telnetController1.Connect(this.LANIPAddress);
                            }
                            timer1.Interval = Settings.Default.pollIntervalSignup;
                            this.State = State.NewDevice;
                        }
                        else
                        {
                            logger.Info("Ready.");
                            timer1.Interval = Settings.Default.pollIntervalLong;
                            this.State = State.Ready;
                        }
                    }
                    break;

                case State.NewDevice:
                    PollDevice();
                    break;

                case State.Ready:
                    PollDevice();
                    break;

                case State.Signup:                 
                    PollDevice();
                    // The portal waits until the link is reported up and the credential commands
                    // have left the queue. The flag makes this happen once per DoSignup.
                    if (!(Link.Contains("Disconnected")) && telnetController1.Requests.Count == 0 && !_portalloaded)
                    {
                        _portalloaded = true;
                        sgn1.LoadPortal(true);
                    }
                    break;
            }
           
        }

        /// <summary>
        /// A client still busy from the previous tick is cancelled instead of reused, so a slow
        /// request is dropped and retried on the next tick. The DHCP counter only advances while
        /// wcHTML is idle.
        /// </summary>
        private void PollDevice()
        {
            if (!wcXML.IsBusy)
            {
                wcXML.DownloadStringAsync(new Uri("http://" + LANIPAddress + "/3G_XML.cgi"));
            }
            else
            {
                wcXML.CancelAsync();
            }

            if (!wcHTML.IsBusy)
            {
                // Trace: calls 1 and 2 raise the counter to 1 and 2; call 3 sees 2 > 1, fetches,
                // and resets it to 0.
                if (_dhcpscrapecounter > 1)
                {
                    wcHTML.DownloadStringAsync(new Uri("http://" + LANIPAddress + "/dhcpinfo.html"));
                    _dhcpscrapecounter = 0;
                }
                else
                {
                    _dhcpscrapecounter++;
                }
                

            }
            else
            {
                wcHTML.CancelAsync();
            }
        }

        /// <summary>
        /// A non-zero status is a failed connect. The Authenticated flag is cleared, which makes
        /// DoSignup do nothing. Both paths drop any queued commands.
        /// </summary>
        private void telnetController1_OnConnected(object sender, nsoftware.IPWorks.TelnetConnectedEventArgs e)
        {
            if (e.StatusCode == 0)
            {
                logger.Info("Telnet Connected.");
                telnetController1.Requests.Clear();
            }
            else
            {
                logger.Error("Unable to establish Telnet connection.");
                telnetController1.Authenticated = false;
                telnetController1.Requests.Clear();
            }
        }

        /// <summary>
        /// Clearing Authenticated and the queue means commands queued before the drop are never
        /// sent.
        /// </summary>
        private void telnetController1_OnDisconnected(object sender, nsoftware.IPWorks.TelnetDisconnectedEventArgs e)
        {
            logger.Warn("OnDisconnected: " + e.Description);
            telnetController1.Authenticated = false;
            telnetController1.Requests.Clear();
        }

        private void telnetController1_OnError(object sender, nsoftware.IPWorks.TelnetErrorEventArgs e)
        {
            logger.Warn("OnError: " + e.Description);
            telnetController1.Requests.Clear();
        }

        #endregion

        #region Http
        /// <summary>
        /// Failures send the state back to None, so the next tick looks for a network again. Both
        /// error texts map to DeviceNotFound and anything else to DeviceError. The timer is
        /// restarted at the end because the NetworkFound branch stopped it.
        /// </summary>
        private void wcXML_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                logger.Warn("Async request aborted.");
            }
            else if (e.Error != null)
            {
                logger.Error(e.Error.Message);
                if (e.Error.Message.Contains("Unable to connect to the remote server") || e.Error.Message.Contains("Proxy Authentication Required"))
                {
                    this.Error = Error.DeviceNotFound;
                    this.State = State.None;
                }
                else
                {
                    this.Error = Error.DeviceError;
                    this.State = State.None;
                }
            }
            else if (e.Result.Contains("SIM not inserted"))
            {
                logger.Error("SIM not inserted.");
                this.Error = Error.SimError;
                this.State = State.None;
            }
            else
            {
                // Only the first successful fetch after NetworkFound moves to Initialising; later
                // polls keep their state.
                if (this.State == State.NetworkFound)
                {
                    this.State = State.Initialising;
                }
                ParseXML(e.Result);
            }
            // Runs on every path, including cancellation, so a stopped timer always resumes.
            if (!timer1.Enabled)
            {
                timer1.Start();
            }
        }

        /// <summary>
        /// Depth &gt; 1 skips the root and its direct children, so only values nested at least two
        /// levels deep reach ProcessXML. Empty elements are passed over.
        /// </summary>
        private void ParseXML(String xdoc)
        {
            StringReader sr = new StringReader(xdoc);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            XmlReader reader = XmlReader.Create(sr);

            while (reader.Read())
            {
                if (reader.Depth > 1 && !(reader.IsEmptyElement) && reader.IsStartElement())
                {
                    ProcessXML(reader.Name, reader.ReadString());
                }
            }
        }

        /// <summary>
        /// Names are matched by substring, so one element can set more than one property. Example:
        /// a name containing "Model" also contains "Mode" and sets both ModuleModel and Mode.
        /// Network uses Equals so that NetworkCode does not overwrite it.
        /// </summary>
        private void ProcessXML(String element, String content)
        {
            if (element.Contains("Name")) { this.ModuleName = content.Trim(); }
            if (element.Contains("SerialNumber")) { this.SerialNumber = content.Trim(); }
            if (element.Contains("Model")) { this.ModuleModel = content.Trim(); }
            if (element.Contains("Downloaded")) { this.Downloaded = content.Trim(); }
            if (element.Contains("Uploaded")) { this.Uploaded = content.Trim(); }
            if (element.Contains("FirmwareVersion")) { this.FirmwareVersion = content.Trim(); }
            if (element.Contains("RegistrationStatus")) { this.RegistrationStatus = content.Trim(); }
            if (element.Contains("IMEI")) { this.IMEI = content.Trim(); }
            if (element.Contains("IMSI")) { this.IMSI = content.Trim(); }
            if (element.Contains("CellID")) { this.CellID = content.Trim(); }
            if (element.Contains("SimInfo")) { this.SimInfo = content.Trim(); }
            if (element.Contains("Temperature")) { this.Temperature = content.Trim(); }
            if (element.Contains("Link")) { this.Link = content.Trim(); }
            if (element.Contains("SoftwareVersion")) { this.SoftwareVersion = content.Trim(); }
            if (element.Equals("Network")) { this.NetworkName = content.Trim(); }
            if (element.Contains("NetworkCode")) { this.NetworkCode = content.Trim(); }
            if (element.Contains("CountryCode")) { this.CountryCode = content.Trim(); }
            if (element.Contains("Mode")) { this.Mode = content.Trim(); }
            // A value that is not an integer is logged and Signal falls back to 100.
            if (element.Contains("RSSI"))
            {
                try
                {
                    this.Signal = Convert.ToInt32(content.Trim());
                }
                catch (FormatException ex)
                {
                    logger.Error(ex.Message);
                    this.Signal = 100;
                }
            }
            if (element.Contains("WANIP")) { this.WANIPAddress = content.Trim(); }
            if (element.Contains("APN")) { this.APN = content.Trim(); }
            if (element.Contains("USERNAME")) { this.DisplayUsername = content.Trim(); }
            if (element.Contains("Band")) { this.Band = content.Trim(); }
            if (element.Contains("PrimaryDNS")) { this.PrimaryDNSServer = content.Trim(); }
            if (element.Contains("SecondaryDNS")) { this.SecondaryDNSServer = content.Trim(); }


            if (element.Contains("SSID")) { this.SSID = content.Trim(); }
            if (element.Contains("Authentication")) { this.Authentication = content.Trim(); }
            if (element.Contains("Encryption")) { this.Encryption = content.Trim(); }
        }

        /// <summary>
        /// On failure the previously built DHCPTable and count are kept.
        /// </summary>
        private void wcHTML_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                logger.Warn("Async request aborted.");
            }
            else if (e.Error != null)
            {
                logger.Error(e.Error.Message);
            }
            else 
            {
                ProcessDHCPTable(e.Result);
            }
        }

        /// <summary>
        /// Rebuilds the table from the header resource on each scrape. The first row is counted but
        /// not copied, since the resource already supplies a header. Later rows containing "xpir"
        /// are counted but left out of the table.
        /// </summary>
        private void ProcessDHCPTable(String html)
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.OptionEmptyCollection = true; // A page without rows, such as an error page, gives an empty table.
            doc.LoadHtml(html);
            HtmlNodeCollection rows = doc.DocumentNode.SelectNodes(".//tr");
            _dhcptableentries = 0;
            _dhcptable = SyriVel.Properties.Resources.dhcptableheader;
            foreach (HtmlNode row in rows)
            {
                if (_dhcptableentries > 0 && !(row.InnerHtml.Contains("xpir"))) // First entry is our header row. We want this for our display.
                {
                    _dhcptable += "<tr>" + ProcessDHCPTableRow(row) + "</tr>";
                }
                _dhcptableentries++;
            }
            _dhcptable += "</table>";
        }

        /// <summary>
        /// Copies at most the first three td cells. Each one is de-entitized and then HTML-encoded,
        /// so device text cannot add markup. With OptionEmptyCollection set, a row with no td cells
        /// returns an empty string.
        /// </summary>
        private String ProcessDHCPTableRow(HtmlNode row)
        {
            String nextrow = "";
            Int32 cell = 0;

            HtmlNodeCollection cells = row.SelectNodes(".//td");
            foreach (HtmlNode c in cells)
            {
                // Stops once indexes 0, 1 and 2 have been copied.
                if (cell > 2) // We don't want the Expires column.
                {
                    break;
                }
                nextrow += "<td>" + WebUtility.HtmlEncode(HtmlEntity.DeEntitize(c.InnerText)) + "</td>";
                cell++;
            }
            return nextrow;
        }

        
        #endregion
    }
}
