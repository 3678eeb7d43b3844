/*
 * Contract for a device controller that exposes error and state, signals their changes, and runs
 * the signup and timer setup.
 */
namespace SyriVel.Interfaces
{
    internal interface IController : IDevice
    {
        Error Error { get; set; }
        State State { get; set; }
        void GetRegistryValues();
        bool IMEIChanged();
        void IMEIReset(bool tonull);
        void DoSignup();
        event ErrorEventHandler OnErrorChanged;
        event StateEventHandler OnStateChanged;
        void InitTimer();
    }
}
