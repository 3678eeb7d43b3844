// Stand-in for the N3G9WB 3G wireless broadband router, a device that is not rebuilt here. On a loopback address it
// answers what SyriVel's N3G9WB controller asks: HTTP port 80 serves /3G_XML.cgi (the status) and /dhcpinfo.html
// (the DHCP leases, behind Basic authentication); telnet port 23 takes a login and then the sierra commands of a
// signup, printing each one as it arrives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace N3G9WBRouter
{
    public class Router
    {
        public const string IMEI = "354174010123456";

        // The client's default httpusername / httppassword and telnetusername / telnetpassword.
        private const string Username = "admin";
        private const string Password = "admin";

        private readonly IPAddress _address;
        private readonly bool _nosim;
        private readonly List<string> _commands = new List<string>();
        private HttpListener _http;
        private TcpListener _telnet;
        private string _link = "Connected";
        private string _usrpwd = "calsazo";

        public Router(IPAddress address, bool nosim)
        {
            _address = address;
            _nosim = nosim;
        }

        /// <summary>The telnet commands received, in order.</summary>
        public string[] Commands
        {
            get { lock (_commands) { return _commands.ToArray(); } }
        }

        public static void Main(string[] args)
        {
            IPAddress address = IPAddress.Parse(args.Length > 0 && !args[0].StartsWith("--") ? args[0] : "127.0.0.1");
            new Router(address, Array.IndexOf(args, "--no-sim") >= 0).Start();
            Console.WriteLine("N3G9WB stand-in on " + address + ": HTTP port 80, telnet port 23.");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _http = new HttpListener();
            _http.Prefixes.Add("http://" + _address + ":80/");
            _http.Start();
            _telnet = new TcpListener(_address, 23);
            _telnet.Start();
            StartThread(ServeHttp, null);
            StartThread(AcceptTelnet, null);
        }

        public void Stop()
        {
            _http.Close();
            _telnet.Stop();
        }

        private static void StartThread(ParameterizedThreadStart start, object state)
        {
            Thread thread = new Thread(start);
            thread.IsBackground = true;
            thread.Start(state);
        }

        #region Http

        private void ServeHttp(object state)
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = _http.GetContext();
                    string path = context.Request.Url.AbsolutePath;
                    if (path == "/3G_XML.cgi")
                    {
                        Reply(context.Response, 200, _nosim ? "<html><body>SIM not inserted</body></html>" : Status());
                    }
                    else if (path == "/dhcpinfo.html" && context.Request.Headers["Authorization"] == "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(Username + ":" + Password)))
                    {
                        Reply(context.Response, 200, Leases());
                    }
                    else if (path == "/dhcpinfo.html")
                    {
                        context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"N3G9WB\"");
                        Reply(context.Response, 401, "Unauthorized");
                    }
                    else
                    {
                        Reply(context.Response, 404, "Not found");
                    }
                }
            }
            catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                // Stopped.
            }
        }

        private static void Reply(HttpListenerResponse response, int status, string body)
        {
            byte[] data = Encoding.UTF8.GetBytes(body);
            response.StatusCode = status;
            response.ContentType = body.StartsWith("<?xml") ? "text/xml; charset=utf-8" : "text/html; charset=utf-8";
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        // Mode comes after Model: the client matches element names by Contains.
        private string Status()
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<N3G9WB>\n" +
                "<Module><Name>N3G9WB HSDPA</Name><SerialNumber>N3G9WB-0042</SerialNumber><Model>MC8775</Model><Mode>HSDPA</Mode>" +
                "<FirmwareVersion>F1_2_3_15AP</FirmwareVersion><SoftwareVersion>1.0.7</SoftwareVersion></Module>\n" +
                "<Status><RegistrationStatus>registered</RegistrationStatus><IMEI>" + IMEI + "</IMEI><IMSI>505019876543210</IMSI>" +
                "<CellID>1A2B</CellID><SimInfo>Ready</SimInfo><Temperature>38</Temperature><Link>" + _link + "</Link></Status>\n" +
                "<Network><Network>CalsaZo</Network><NetworkCode>01</NetworkCode><CountryCode>505</CountryCode><RSSI>17</RSSI>" +
                "<WANIP>198.51.100.7</WANIP><APN>eltera.calsazo</APN><USERNAME>" + _usrpwd + "</USERNAME><Band>WCDMA 850</Band>" +
                "<PrimaryDNS>203.0.113.1</PrimaryDNS><SecondaryDNS>203.0.113.2</SecondaryDNS></Network>\n" +
                "<WLAN><SSID>N3G9WB</SSID><Authentication>WPA2-PSK</Authentication><Encryption>AES</Encryption></WLAN>\n" +
                "<Traffic><Downloaded>1048576</Downloaded><Uploaded>524288</Uploaded></Traffic>\n</N3G9WB>\n";
        }

        private static string Leases()
        {
            return "<html><body><table>\n" +
                "<tr><td>Host Name</td><td>IP Address</td><td>MAC Address</td><td>Expires</td></tr>\n" +
                "<tr><td>laptop</td><td>10.0.0.2</td><td>00:1A:2B:3C:4D:5E</td><td>23:59:00</td></tr>\n" +
                "<tr><td>phone</td><td>10.0.0.3</td><td>00:1A:2B:3C:4D:5F</td><td>11:30:00</td></tr>\n" +
                "</table></body></html>\n";
        }

        #endregion

        #region Telnet

        private void AcceptTelnet(object state)
        {
            try
            {
                while (true)
                {
                    StartThread(ServeTelnet, _telnet.AcceptTcpClient());
                }
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                // Stopped.
            }
        }

        private void ServeTelnet(object state)
        {
            using (TcpClient client = (TcpClient)state)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    Send(stream, "Login: ");
                    string username = reader.ReadLine();
                    Send(stream, "Password: ");
                    string password = reader.ReadLine();
                    if (username != Username || password != Password)
                    {
                        Send(stream, "\r\nLogin incorrect\r\n");
                        return;
                    }
                    Send(stream, "\r\n> ");
                    string command;
                    while ((command = reader.ReadLine()) != null)
                    {
                        command = command.Trim();
                        Console.WriteLine("telnet: " + command);
                        lock (_commands) { _commands.Add(command); }
                        Send(stream, Execute(command) + "\r\n> ");
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        private string Execute(string command)
        {
            string[] words = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (command == "sierra set --connection disconnect")
            {
                _link = "Disconnected";
            }
            else if (command == "sierra set --connection connect")
            {
                _link = "Connected";
            }
            else if (words.Length == 6 && command.StartsWith("sierra set --usrpwd 1 "))
            {
                _usrpwd = words[4];
            }
            else
            {
                return "ERROR unknown command";
            }
            return "OK";
        }

        private static void Send(NetworkStream stream, string text)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            stream.Write(data, 0, data.Length);
        }

        #endregion
    }
}
