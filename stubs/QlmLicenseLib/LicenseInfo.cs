// Stand-in for the QLM licence engine's answer types (QlmLicenseLib: ILicenseInfo, LicenseInfo,
// ReturnStatus, ELicenseType, EStoreKeysOptions, EStoreKeysTo). Only what QLM/LicenseValidator and
// Common.cs use; written from those callers.
using System;

namespace QlmLicenseLib
{
    /// <summary>
    /// Outcome of a licence server call as ParseResults reads it.
    /// </summary>
    public enum ReturnStatus
    {
        rsOK = 0,
        rsError = 1
    }

    /// <summary>
    /// Kind of licence. LicenseValidator treats ltLimitedSeats as a terminal server licence.
    /// </summary>
    public enum ELicenseType
    {
        ltNone = 0,
        ltLimitedSeats = 1
    }

    /// <summary>
    /// How the engine stores keys.
    /// </summary>
    public enum EStoreKeysOptions
    {
        skRegistryOnly = 0
    }

    /// <summary>
    /// Where the engine stores keys. The stand-in keeps them in a file under the user's
    /// application data folder whatever the value.
    /// </summary>
    public enum EStoreKeysTo
    {
        kstRegistryHKLM = 0
    }

    /// <summary>
    /// Licence details read from a licence server answer.
    /// </summary>
    public interface ILicenseInfo
    {
        ReturnStatus Status { get; set; }
        string ComputerKey { get; set; }
        DateTime ServerDate { get; set; }
        string Email { get; set; }
        string FullName { get; set; }
    }

    public class LicenseInfo : ILicenseInfo
    {
        public LicenseInfo()
        {
            Status = ReturnStatus.rsError;
            ComputerKey = String.Empty;
            ServerDate = DateTime.Now;
            Email = String.Empty;
            FullName = String.Empty;
        }

        public ReturnStatus Status { get; set; }
        public string ComputerKey { get; set; }
        public DateTime ServerDate { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
    }
}
