// Stand-in for nsoftware.IPWorks.Telnet, the commercial IP*Works telnet component, which NuGet does not serve.
// Only the members SyriVel calls: a plain TCP client on port 23 whose reader thread raises OnDataIn with the text received.
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace nsoftware.IPWorks
{
    public class TelnetDataInEventArgs : EventArgs
    {
        public TelnetDataInEventArgs(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public class TelnetConnectedEventArgs : EventArgs
    {
        public TelnetConnectedEventArgs(int statusCode) { StatusCode = statusCode; }
        public int StatusCode { get; private set; }
    }

    public class TelnetDisconnectedEventArgs : EventArgs
    {
        public TelnetDisconnectedEventArgs(string description) { Description = description; }
        public string Description { get; private set; }
    }

    public class TelnetErrorEventArgs : EventArgs
    {
        public TelnetErrorEventArgs(string description) { Description = description; }
        public string Description { get; private set; }
    }

    public class Telnet : Component
    {
        public delegate void OnDataInHandler(object sender, TelnetDataInEventArgs e);
        public delegate void OnConnectedHandler(object sender, TelnetConnectedEventArgs e);
        public delegate void OnDisconnectedHandler(object sender, TelnetDisconnectedEventArgs e);
        public delegate void OnErrorHandler(object sender, TelnetErrorEventArgs e);

        public event OnDataInHandler OnDataIn;
        public event OnConnectedHandler OnConnected;
        public event OnDisconnectedHandler OnDisconnected;
        public event OnErrorHandler OnError;

        private TcpClient _client;

        public bool KeepAlive { get; set; }

        public bool Connected
        {
            get { return _client != null && _client.Connected; }
        }

        public string DataToSend
        {
            set
            {
                try
                {
                    byte[] data = Encoding.ASCII.GetBytes(value);
                    _client.GetStream().Write(data, 0, data.Length);
                }
                catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is ObjectDisposedException)
                {
                    if (OnError != null) { OnError(this, new TelnetErrorEventArgs(ex.Message)); }
                }
            }
        }

        public void Connect(string host)
        {
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(host, 23);
                client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, KeepAlive);
            }
            catch (SocketException ex)
            {
                client.Close();
                if (OnConnected != null) { OnConnected(this, new TelnetConnectedEventArgs(ex.ErrorCode)); }
                return;
            }
            _client = client;
            if (OnConnected != null) { OnConnected(this, new TelnetConnectedEventArgs(0)); }
            Thread reader = new Thread(Read);
            reader.IsBackground = true;
            reader.Start(client);
        }

        private void Read(object state)
        {
            TcpClient client = (TcpClient)state;
            string description = "Connection closed by the remote host.";
            byte[] buffer = new byte[4096];
            try
            {
                NetworkStream stream = client.GetStream();
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    if (OnDataIn != null) { OnDataIn(this, new TelnetDataInEventArgs(Encoding.ASCII.GetString(buffer, 0, read))); }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                description = ex.Message;
            }
            client.Close();
            if (OnDisconnected != null) { OnDisconnected(this, new TelnetDisconnectedEventArgs(description)); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _client != null)
            {
                _client.Close();
            }
            base.Dispose(disposing);
        }
    }
}
