using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using SyriVel.Interfaces;
using SyriVel.Properties;

namespace SyriVel.Forms
{
    /// <summary>
    /// Tray form that lists the device's values. Closing it by the user only hides it, so it lives
    /// until Exit.
    /// </summary>
    public class App : Form
    {
        private IContainer components;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem signupToolStripMenuItem;
        private ToolStripMenuItem homePageToolStripMenuItem;
        private ToolStripMenuItem searchToolStripMenuItem;
        private ToolStripMenuItem feedbackToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem runAtStartupToolStripMenuItem;
        private ToolStripMenuItem resetToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private WebBrowser webBrowser1;
        private Timer timer1;

        private Log log;
        private IController device;

        #region Initialization

        /// <summary>
        /// The container owns the tray icon, its menu and the timer, so disposing it removes the
        /// icon along with the form.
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
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.signupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.homePageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.feedbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runAtStartupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = Resources.tray_icon_busy;
            this.notifyIcon1.Text = Resources.appName;
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.signupToolStripMenuItem,
            this.homePageToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.feedbackToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.runAtStartupToolStripMenuItem,
            this.resetToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // signupToolStripMenuItem
            // 
            this.signupToolStripMenuItem.Name = "signupToolStripMenuItem";
            this.signupToolStripMenuItem.Text = "Sign up";
            this.signupToolStripMenuItem.Click += new System.EventHandler(this.signupToolStripMenuItem_Click);
            // 
            // homePageToolStripMenuItem
            // 
            this.homePageToolStripMenuItem.Name = "homePageToolStripMenuItem";
            this.homePageToolStripMenuItem.Text = "Home page";
            this.homePageToolStripMenuItem.Click += new System.EventHandler(this.homePageToolStripMenuItem_Click);
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            this.searchToolStripMenuItem.Text = "Search";
            this.searchToolStripMenuItem.Click += new System.EventHandler(this.searchToolStripMenuItem_Click);
            // 
            // feedbackToolStripMenuItem
            // 
            this.feedbackToolStripMenuItem.Name = "feedbackToolStripMenuItem";
            this.feedbackToolStripMenuItem.Text = "Feedback";
            this.feedbackToolStripMenuItem.Click += new System.EventHandler(this.feedbackToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // runAtStartupToolStripMenuItem
            // 
            this.runAtStartupToolStripMenuItem.Name = "runAtStartupToolStripMenuItem";
            this.runAtStartupToolStripMenuItem.Text = "Run at startup";
            this.runAtStartupToolStripMenuItem.Click += new System.EventHandler(this.runAtStartupToolStripMenuItem_Click);
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            this.resetToolStripMenuItem.Text = "Reset";
            this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.Name = "listView1";
            this.listView1.TabIndex = 0;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 300;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(484, 150);
            this.webBrowser1.TabIndex = 1;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // App
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 561);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.webBrowser1);
            this.Name = "App";
            this.Text = Resources.appName;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.App_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Functions

        public App()
        {
            InitializeComponent();
            log = new Log();
            device = new Devices.N3G9WB(components);
            device.OnStateChanged += new StateEventHandler(device_OnStateChanged);
            device.OnErrorChanged += new ErrorEventHandler(device_OnErrorChanged);
            Utils.CreateRegistrySettings();
            if (String.IsNullOrEmpty(Settings.Default.storedimei)) // Import the previous installer's values only before a signup has stored an IMEI.
            {
                device.GetRegistryValues();
            }
            runAtStartupToolStripMenuItem.Checked = Utils.GetRunAtStartup();
            CreateHandle(); // The device's events are marshalled to this window from its timer threads.
            // Must stay after CreateHandle, because BeginInvoke in the device event handlers
            // throws until the window handle exists.
            device.InitTimer();
        }

        /// <summary>
        /// An error takes priority over any state. Only Ready with no error shows the ok icon, and
        /// every other state shows busy.
        /// </summary>
        private void UpdateTray()
        {
            if (device.Error != Error.None)
            {
                notifyIcon1.Icon = Resources.tray_icon_error;
            }
            else if (device.State == State.Ready)
            {
                notifyIcon1.Icon = Resources.tray_icon_ok;
            }
            else
            {
                notifyIcon1.Icon = Resources.tray_icon_busy;
            }
            // The "\n" splits the tooltip into two lines. A 70-character result is cut to its
            // first 63.
            string text = Resources.appName + "\n" + device.NetworkName + " " + Utils.SignalToString(device.Signal);
            notifyIcon1.Text = text.Length > 63 ? text.Substring(0, 63) : text; // The tray refuses longer text.
        }

        private void RefreshValues()
        {
            listView1.BeginUpdate();
            listView1.Items.Clear();
            // GetProperties on an interface type returns only the properties that interface
            // declares, not those of interfaces it inherits.
            foreach (PropertyInfo property in typeof(IDevice).GetProperties())
            {
                // DHCPTable is HTML, so it goes to the browser below instead of the list.
                if (property.Name != "DHCPTable")
                {
                    object value = property.Name == "Signal" ? Utils.SignalToString(device.Signal) : property.GetValue(device, null);
                    // Convert.ToString turns a null value into an empty cell rather than throwing.
                    listView1.Items.Add(new ListViewItem(new string[] { property.Name, Convert.ToString(value) }));
                }
            }
            listView1.EndUpdate();
            // Setting DocumentText reloads the page. Comparing first keeps the once-a-second tick
            // from re-rendering an unchanged table.
            if (webBrowser1.DocumentText != device.DHCPTable)
            {
                webBrowser1.DocumentText = device.DHCPTable;
            }
        }

        private void Notify(string text, ToolTipIcon icon)
        {
            OperatingSystem os = Environment.OSVersion;
            // NT major version 6 or above is Vista or later.
            if (os.Platform == PlatformID.Win32NT && os.Version.Major >= 6)
            {
                NotifyPanel(text);
            }
            else
            {
                notifyIcon1.ShowBalloonTip(Settings.Default.balloonTimeout, Resources.appName, text, icon);
            }
        }

        /// <summary>
        /// Windows Vista or later: the VistaFX panel. Kept apart so that a runtime without WPF never loads it.
        /// </summary>
        private void NotifyPanel(string text)
        {
            // Position in this list is the bar count, for example "Good" gives 3. A label not in
            // the list gives -1, which is clamped to 0 bars.
            int bars = Array.IndexOf(new string[] { "Very Low", "Low", "Average", "Good", "Very Good", "Excellent" }, Utils.SignalToString(device.Signal));
            VistaFX.PanelInstance.thePanel.SetTitle(Resources.appName);
            VistaFX.PanelInstance.thePanel.SetText(text);
            VistaFX.PanelInstance.thePanel.SetSignal(Math.Max(bars, 0));
            VistaFX.PanelInstance.thePanel.Show();
        }

        /// <summary>
        /// States without a message here only refresh the tray icon.
        /// </summary>
        private void ShowState(State state)
        {
            switch (state)
            {
                case State.NetworkFound:
                    Notify(Resources.infoNetworkFound, ToolTipIcon.Info);
                    break;
                case State.Initialising:
                    Notify(Resources.infoDeviceQuery, ToolTipIcon.Info);
                    break;
                case State.Ready:
                    Notify(Resources.infoDeviceFound, ToolTipIcon.Info);
                    break;
                case State.NewDevice:
                    Notify(Resources.warnSignupRequired, ToolTipIcon.Warning);
                    break;
                case State.Signup:
                    Notify(Resources.infoConnectingToPortal, ToolTipIcon.Info);
                    break;
            }
            UpdateTray();
        }

        /// <summary>
        /// Error.None shows no message and leaves the device untouched.
        /// </summary>
        private void ShowError(Error error)
        {
            switch (error)
            {
                case Error.NetworkNotFound:
                    Notify(Resources.warnNetworkNotFound, ToolTipIcon.Warning);
                    break;
                case Error.DeviceNotFound:
                    Notify(Resources.warnDeviceNotFound, ToolTipIcon.Warning);
                    break;
                case Error.DeviceError:
                    Notify(Resources.errorDeviceError, ToolTipIcon.Error);
                    break;
                case Error.SimError:
                    Notify(Resources.errorSIMError, ToolTipIcon.Error);
                    break;
                case Error.DeviceAuthenticationFailed:
                    Notify(Resources.errorAuthenticationFailed, ToolTipIcon.Error);
                    break;
            }
            if (error != Error.None) // No stale values stay on show.
            {
                device.Reset();
            }
            UpdateTray();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised off the UI thread. BeginInvoke queues the work on the form's thread without
        /// blocking the device.
        /// </summary>
        private void device_OnStateChanged(object sender, StateEventArgs e)
        {
            this.BeginInvoke((MethodInvoker)delegate { ShowState(e.State); });
        }

        private void device_OnErrorChanged(object sender, ErrorEventArgs e)
        {
            this.BeginInvoke((MethodInvoker)delegate { ShowError(e.Error); });
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            RefreshValues();
        }

        private void App_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into a hide. Application.Exit and system shutdown close
            // with other reasons, so they still end the app.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
                notifyIcon1.ShowBalloonTip(Settings.Default.balloonTimeout, Resources.appName, Resources.infoCloseWindow, ToolTipIcon.Info);
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
            this.Activate();
        }

        private void signupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            device.DoSignup();
        }

        private void homePageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utils.OpenWebPage(device.HomePage);
        }

        private void searchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utils.OpenWebPage(device.SearchPage);
        }

        private void feedbackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utils.OpenWebPage(device.FeedbackPage);
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utils.OpenWebPage(device.HelpPage);
        }

        private void runAtStartupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The box is re-read from the stored setting, so it shows what was actually written.
            Utils.SetRunAtStartup(!runAtStartupToolStripMenuItem.Checked);
            runAtStartupToolStripMenuItem.Checked = Utils.GetRunAtStartup();
        }

        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.warnResetDefaults, Resources.appName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // Runs only when the user answers Yes.
                device.IMEIReset(true);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utils.RestoreRegistrySettings();
            // The icon is hidden before exiting so it does not linger in the tray after the
            // process ends.
            notifyIcon1.Visible = false;
            Application.Exit();
        }

        #endregion
    }
}
