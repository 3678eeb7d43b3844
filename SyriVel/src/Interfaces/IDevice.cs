/*
 * Declares a contract that device classes implement: mostly read-write string properties, a few
 * get-only ones, and one parameterless Reset method.
 */
namespace SyriVel.Interfaces
{
    /// <summary>
    /// With no access modifier, the interface is internal and can be used only within its own
    /// assembly.
    /// </summary>
    interface IDevice
    {
        string FirmwareVersion { get; set; }
        string IMEI { get; set; }
        string IMSI { get; set; }
        string LANIPAddress { get; set; }
        string LANIPMask { get; set; }
        string Link { get; set; }
        /// <summary>
        /// DeviceName and DeviceModel have only getters, so code holding this interface cannot
        /// assign them.
        /// </summary>
        string DeviceName { get; }
        string DeviceModel { get; }
        /// <summary>
        /// Signal is an int, unlike most members, so callers can compare it without parsing text.
        /// </summary>
        int Signal { get; set; }
        string SoftwareVersion { get; set; }
        string WANIPAddress { get; set; }
        string WANIPGateway { get; set; }
        string LANIPGateway { get; set; }
        string Band { get; set; }
        string CalsaZoUsername { get; set; }
        string CalsaZoPassword { get; set; }
        string DisplayUsername { get; set; }
        string DHCPTable { get; set; }
        string Mode { get; set; }
        string HomePage { get; set; }
        string SearchPage { get; set; }
        string FeedbackPage { get; set; }
        string HelpPage { get; set; }
        string APN { get; set; }
        string NetworkName { get; set; }
        string CountryCode { get; set; }
        string NetworkCode { get; set; }
        string CellID { get; set; }
        string ModuleName { get; set; }
        string ModuleModel { get; set; }
        string Temperature { get; set; }
        string RegistrationStatus { get; set; }
        string PrimaryDNSServer { get; set; }
        string SecondaryDNSServer { get; set; }
        /// <summary>
        /// DHCPTableEntries is get-only and separate from the DHCPTable string; nothing here forces
        /// the two to agree.
        /// </summary>
        int DHCPTableEntries { get; }
        string Downloaded { get; set; }
        string Uploaded { get; set; }
        string SimInfo { get; set; }
        string SSID { get; set; }
        string SerialNumber { get; set; }
        string Authentication { get; set; }
        string Encryption { get; set; }

        /// <summary>
        /// Reset takes nothing and returns nothing, so callers can see its effect only by rereading
        /// properties or by an exception.
        /// </summary>
        void Reset();
    }
}
