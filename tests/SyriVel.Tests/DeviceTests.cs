using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using N3G9WBRouter;
using SyriVel.Components;
using SyriVel.Devices;
using SyriVel.Forms;
using SyriVel.Interfaces;
using SyriVel.Properties;
using Xunit;

namespace SyriVel.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// The event handlers add under lock; reads that race the controller take the same lock.
        /// </summary>
        private readonly List<State> _states = new List<State>();
        private readonly List<Error> _errors = new List<Error>();

        /// <summary>
        /// A bare controller, outside App; the test's StandIn must already be running.
        /// </summary>
        private IController Start()
        {
            IController device = new N3G9WB(new Container());
            // Subscribing before InitTimer keeps the first state change, NetworkFound, in the
            // list.
            Watch(device);
            device.InitTimer();
            return device;
        }

        private void Watch(IController device)
        {
            device.OnStateChanged += delegate(object sender, StateEventArgs e) { lock (_states) { _states.Add(e.State); } };
            device.OnErrorChanged += delegate(object sender, ErrorEventArgs e) { lock (_errors) { _errors.Add(e.Error); } };
        }

        private static void WaitForTelnetLogin(IController device)
        {
            // NewDevice alone is not enough: commands go out only once the telnet session has
            // logged in.
            StandIn.WaitFor(() => device.State == State.NewDevice && StandIn.Field<TelnetController>(device, "telnetController1").Authenticated);
        }

        /// <summary>
        /// Expects the first error raised to be the given one, and the first two states to be
        /// NetworkFound then None.
        /// </summary>
        private void AssertErrorThenNone(Error error)
        {
            Start();
            // More than one state is awaited so both can be compared.
            StandIn.WaitFor(() => _errors.Count > 0 && _states.Count > 1);
            Assert.Equal(error, _errors[0]);
            Assert.Equal("NetworkFound None", string.Join(" ", _states.Take(2)));
        }

        [Fact]
        public void KnownDeviceIsReadyWithTheStandInsValues()
        {
            using (new StandIn("127.0.0.31"))
            {
                Settings.Default.storedimei = Router.IMEI;
                App app = new App();
                IController device = StandIn.Field<IController>(app, "device");
                // The exact sequence below holds only if no state change was raised before this
                // subscription.
                Watch(device);
                // Two DHCP entries is the last value awaited; the other readings are expected by
                // then.
                StandIn.WaitFor(() => device.DHCPTableEntries == 2);
                lock (_states)
                {
                    Assert.Equal("NetworkFound Initialising Ready", string.Join(" ", _states));
                }
                Assert.Equal("CalsaZo", device.NetworkName);
                Assert.Equal(17, device.Signal);
                Assert.Equal("Connected", device.Link);
                Assert.Equal("38°C", device.Temperature);
                Assert.Equal("Registered", device.RegistrationStatus);
                Assert.Equal("MC8775", device.ModuleModel);
                Assert.Equal("HSDPA", device.Mode);
                // Each lease is one row after the header resource, and the table is closed once
                // after the rows.
                Assert.Equal(Resources.dhcptableheader
                    + "<tr><td>laptop</td><td>10.0.0.2</td><td>00:1A:2B:3C:4D:5E</td></tr>"
                    + "<tr><td>phone</td><td>10.0.0.3</td><td>00:1A:2B:3C:4D:5F</td></tr></table>", device.DHCPTable);
                NotifyIcon tray = StandIn.Field<NotifyIcon>(app, "notifyIcon1");
                ListView list = StandIn.Field<ListView>(app, "listView1");
                // Tray and list are updated through window messages, which WaitFor pumps.
                StandIn.WaitFor(() => StandIn.Bytes(tray.Icon).SequenceEqual(StandIn.Bytes(Resources.tray_icon_ok))
                    && list.Items.Cast<ListViewItem>().Any(item => item.SubItems[1].Text == Router.IMEI));
                // A page without rows, such as the router's error page, empties the table.
                typeof(N3G9WB).GetMethod("ProcessDHCPTable", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(device, new object[] { "<html><body>Error</body></html>" });
                Assert.Equal(Resources.dhcptableheader + "</table>", device.DHCPTable);
            }
        }

        [Fact]
        public void UnknownDeviceSignsUpOverTelnet()
        {
            using (StandIn standin = new StandIn("127.0.0.32"))
            {
                // Set before App is made, so the signup sends these credentials.
                Settings.Default["signupUsername"] = "user@calsazo";
                Settings.Default["signupPassword"] = "s3cret";
                App app = new App();
                IController device = StandIn.Field<IController>(app, "device");
                WaitForTelnetLogin(device);
                StandIn.Field<ToolStripMenuItem>(app, "signupToolStripMenuItem").PerformClick();
                // Signup takes longer than the default 20 seconds.
                StandIn.WaitFor(() => standin.Router.Commands.Length == 3, 30);
                // The order matters: disconnect, set the credentials, then connect again.
                Assert.Equal(new[] { "sierra set --connection disconnect", "sierra set --usrpwd 1 user@calsazo s3cret", "sierra set --connection connect" }, standin.Router.Commands);
                Assert.Equal(State.Signup, device.State);
                Signup signup = StandIn.Field<Signup>(device, "sgn1");
                Assert.True(signup.Visible);
                // Closing the signup window returns the device to NewDevice.
                signup.Close();
                Assert.Equal(State.NewDevice, device.State);
            }
        }

        [Fact]
        public void RefusedCredentialsAreNotSent()
        {
            using (StandIn standin = new StandIn("127.0.0.33"))
            {
                IController device = Start();
                WaitForTelnetLogin(device);
                // With every setting at its default, no --usrpwd command is sent, only disconnect
                // and connect.
                device.DoSignup();
                StandIn.WaitFor(() => standin.Router.Commands.Length == 2, 30);
                Assert.Equal(new[] { "sierra set --connection disconnect", "sierra set --connection connect" }, standin.Router.Commands);
                // The portal's response stores what it holds; its empty credentials are refused too.
                Signup signup = StandIn.Field<Signup>(device, "sgn1");
                // Finish is called directly with a Done response whose Username and Password are
                // empty and whose APN is set.
                typeof(Signup).GetMethod("Finish", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(signup, new object[] { SignupState.Done, "[Entry]\r\nUsername=\r\nPassword=\r\nAPN=eltera.calsazo\r\n" });
                Assert.Equal(State.Ready, device.State);
                Assert.Equal("eltera.calsazo", Settings.Default.APN);
                // Finishing reconnects; the test waits for that further connect.
                StandIn.WaitFor(() => standin.Router.Commands.Length > 2 && standin.Router.Commands.Last() == "sierra set --connection connect", 30);
                Assert.DoesNotContain(standin.Router.Commands, command => command.Contains("--usrpwd"));
            }
        }

        [Fact]
        public void CommandsQueuedBeforeTheLoginAreSentAfterIt()
        {
            using (StandIn standin = new StandIn("127.0.0.38"))
            using (TelnetController telnet = new TelnetController())
            {
                telnet.Username = Settings.Default.telnetusername;
                telnet.Password = Settings.Default.telnetpassword;
                // The command is queued before Connect; the router seeing exactly one command
                // shows it was sent once the login completed.
                TelnetCommand connect = new TelnetCommand("sierra set --connection connect", 0, "xxx", "");
                telnet.Request(ref connect);
                telnet.Connect("127.0.0.38");
                StandIn.WaitFor(() => standin.Router.Commands.Length == 1);
            }
        }

        [Fact]
        public void SimNotInsertedReturnsToNone()
        {
            using (new StandIn("127.0.0.34", true))
            {
                AssertErrorThenNone(Error.SimError);
            }
        }

        [Fact]
        public void UnreachableDeviceReturnsToNone()
        {
            using (new StandIn("127.0.0.35"))
            {
                Settings.Default.lanipaddress = "127.0.0.36"; // Nothing answers there.
                // The code tells DeviceNotFound by Windows' wording of the failure; Mono's wording gives DeviceError.
                AssertErrorThenNone(Error.DeviceError);
            }
        }

        [Fact]
        public void ResetDeviceNeedsSignupAgain()
        {
            using (new StandIn("127.0.0.37"))
            {
                Settings.Default.storedimei = Router.IMEI;
                App app = new App();
                IController device = StandIn.Field<IController>(app, "device");
                StandIn.WaitFor(() => device.State == State.Ready);
                // After the reset a new controller for the same router finds NewDevice, not Ready.
                device.IMEIReset(true);
                IController again = Start();
                StandIn.WaitFor(() => again.State == State.NewDevice);
            }
        }
    }
}
