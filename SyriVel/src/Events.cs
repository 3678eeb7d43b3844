/*
 * Defines the application state, device, error and signup-outcome enums, and the EventArgs classes
 * and delegates that carry them to subscribers. A state change, an error change and a signup
 * result each have their own args type and handler. Each args type only stores the values given to
 * its constructor. SignupEventArgs also carries a response string next to the outcome.
 */
using System;

namespace SyriVel
{
    public enum State
    {
        None,
        NetworkFound,
        Initialising,
        Ready,
        NewDevice,
        Signup
    }

    public enum Device
    {
        None,
        N3G9WB
    }

    public enum Error
    {
        None,
        NetworkNotFound,
        DeviceNotFound,
        DeviceAuthenticationFailed,
        DeviceError,
        SimError
    }

    public enum SignupState
    {
        None,
        Done,
        Cancelled,
        Error
    }

    public class StateEventArgs : EventArgs
    {
        public State State;

        public StateEventArgs(State sta)
        {
            this.State = sta;
        }
    }

    public class ErrorEventArgs : EventArgs
    {
        public Error Error;

        public ErrorEventArgs(Error err)
        {
            this.Error = err;
        }
    }

    public class SignupEventArgs : EventArgs
    {
        public SignupState SignupState;

        public string Response;

        public SignupEventArgs(SignupState sta, string response)
        {
            this.SignupState = sta;
            this.Response = response;
        }
    }

    public delegate void StateEventHandler(Object sender, StateEventArgs e);
    public delegate void ErrorEventHandler(Object sender, ErrorEventArgs e);
    public delegate void SignupEventHandler(Object sender, SignupEventArgs e);

}
