/*
 * Logs in to a telnet session and then runs queued TelnetCommand objects one at a time, each
 * answered by the next ">" prompt. Before login, incoming text is scanned for "Login:" and
 * "Password:" prompts, which are answered with the stored credentials. After login, all output is
 * gathered until a ">" arrives. That output is then searched for the current command's tag, and
 * the next queued command is sent. Request only adds to the queue; commands go out from the data
 * handler, so sending depends on prompt text arriving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Threading;
using NLog;

using nsoftware.IPWorks;

namespace SyriVel.Components
{
    internal class TelnetController : nsoftware.IPWorks.Telnet
    {
        private string _username;
        private string _password;
        /// <summary>
        /// Set when the first "&gt;" prompt is seen; after that, incoming text is treated as
        /// command output rather than login prompts.
        /// </summary>
        private bool _authenticated = false;
        private TelnetCommand _tcmd;
        /// <summary>
        /// Collects output across several DataIn events until a "&gt;" prompt marks the end of the
        /// current command's reply.
        /// </summary>
        private string _rawstrings = "";
        
        private Logger logger = LogManager.GetLogger("Telnet");
                       
        public Queue Requests = new Queue();

        public TelnetController()
        {
            InitializeComponent();
        }

        public TelnetController(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public string Username
        {
            get { return _username; }
            // The newline is appended so assigning the value to DataToSend submits it as a
            // complete line.
            set { _username = value + "\n"; }
        }

        public bool Authenticated
        {
            get { return _authenticated; }
            set { _authenticated = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value + "\n"; }
        }

        private void InitializeComponent ()
        {
            base.OnDataIn += new Telnet.OnDataInHandler(TelnetController_OnDataIn);
            // The DataIn handler is attached here, so both constructors must call this for login
            // and queue processing to happen.
            base.KeepAlive = true;
        }

        private void TelnetController_OnDataIn(object sender, TelnetDataInEventArgs e)
        {           
            if (!_authenticated)
            {
                if (e.Text.Contains("Login:")) { base.DataToSend = _username; }
                if (e.Text.Contains("Password:")) { base.DataToSend = _password; }
                if (e.Text.Contains(">"))
                {
                    _authenticated = true;
                    ProcessRequestQueue(); // Commands queued before the login.
                }
            }
            else
            {
                logger.Trace(e.Text);
                // Buffered before the prompt check because the prompt can arrive in the same chunk
                // as the last lines of output.
                _rawstrings += e.Text;
                if (e.Text.Contains(">"))
                {
                    ParseRawStrings();
                    // Cleared after parsing so the next command's tag is searched only in its own
                    // reply.
                    _rawstrings = "";
                    ProcessRequestQueue();
                }
            }
        }

        internal void ParseRawStrings()
        {
            // Reset first, so a reply with no line containing the tag leaves the command holding
            // its default.
            _tcmd.Response = _tcmd.Default;            
            try
            {
                string[] strings = _rawstrings.Split(Utils.endofline, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in strings)
                {
                    if (s.Contains(_tcmd.Tag))
                    {
                        string[] parts = s.Split(Utils.space, StringSplitOptions.RemoveEmptyEntries);
                        logger.Trace(parts[1]);
                        // The second space-separated word of a tagged line is taken, so "signal
                        // 15" with tag "signal" yields "15". When several lines match, the last
                        // one wins.
                        _tcmd.Response = parts[1];
                    }
                }
            }
            catch(ArgumentException exc)
            {
                logger.Error(exc.Message);
            }
        }

        internal void ProcessRequestQueue()
        {
            // With an empty queue nothing is sent, and the session stays idle after the prompt.
            if (Requests.Count > 0)
            {
                // The dequeued command is kept so the parser can write its Response when the next
                // prompt arrives.
                _tcmd = (TelnetCommand)Requests.Dequeue();
                
                logger.Trace("Processing: " + _tcmd.Command.Trim());
                if (_tcmd.Delay == 0)
                {
                    base.DataToSend = _tcmd.Command;
                }
                else
                {
                    // Blocks the thread running the DataIn handler for Delay milliseconds before
                    // sending.
                    Thread.Sleep(_tcmd.Delay);
                    base.DataToSend = _tcmd.Command;
                }
            }
        }
                       
        /// <summary>
        /// The same TelnetCommand instance is queued, so the caller can read its Response after the
        /// reply is parsed.
        /// </summary>
        internal void Request(ref TelnetCommand tcmd)
        {
            Requests.Enqueue(tcmd);
        }

    }
}
