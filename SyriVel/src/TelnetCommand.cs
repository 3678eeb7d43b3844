/*
 * Describes one telnet command together with how its reply is read. The command text gets a
 * newline appended. Delay is the wait before sending. Tag identifies the output line holding the
 * value. Default is used as the Response until a tagged line is parsed.
 */
using System;
using System.Collections.Specialized;

namespace SyriVel
{
    public class TelnetCommand
    {
        private string _command;
        private int _delay;
        private string _tag;
        private string _response;
        private string _default;

        public string Command
        {
            get { return _command; }
        }

        public int Delay
        {
            get { return _delay; }
            set
            {
                _delay = value;
            }
        }

        public string Tag
        {
            get { return _tag; }
        }

        public string Default
        {
            get { return _default; }
        }

        public string Response
        {
            get { return _response; }
            set
            {
                _response = value;
            }
        }

        public TelnetCommand(string cmd, int delay, string tag, string defaultvalue)
        {
            _command = cmd + "\n"; //add the return character by default
            _tag = tag;
            _delay = delay;
            _default = defaultvalue;
            // Response starts at the default so it holds a value even before any reply is parsed.
            _response = _default;
        }

        /// <summary>
        /// The collection must hold command, delay, tag and default in that order. Convert.ToInt32
        /// throws if the delay entry is not numeric.
        /// </summary>
        public TelnetCommand(StringCollection stringCollection)
        {
            _command = stringCollection[0] + "\n";
            _delay = Convert.ToInt32(stringCollection[1]);
            _tag = stringCollection[2];
            _default = stringCollection[3];
            _response = _default;
        }
    }
}
