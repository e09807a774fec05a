// Stand-in for the QLM licence engine (QlmLicenseLib.QlmLicense) and the licence server behind it.
// Only the members QLM/LicenseValidator calls, written from that caller. The licence server always
// refuses: every key validates with the invalid-key status (0x8), activation and release answer
// with a refusal and its reason, the latest version and the customer list cannot be fetched.
// Nothing here can be set to accept a key. Only key storage does real work: the keys are kept in a
// file under the user's application data folder, one file per product, so they outlive the process.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security;
using System.Xml;

namespace QlmLicenseLib
{
    public class QlmLicense
    {
        /// <summary>
        /// The status every validation ends in: invalid key.
        /// </summary>
        public const int StatusInvalidKey = 0x8;

        const string RefusedReason = "The licence server refused the key.";

        public QlmLicense()
        {
            DefaultWebServiceUrl = String.Empty;
            LogFile = String.Empty;
            StoreKeysLocation = EStoreKeysTo.kstRegistryHKLM;
            StoreKeysOptions = EStoreKeysOptions.skRegistryOnly;
        }

        #region Settings (kept as plain values)

        public int ProductID { get; private set; }

        public string PublicKey { get; set; }
        public string CommunicationEncryptionKey { get; set; }
        public string DefaultWebServiceUrl { get; set; }
        public string LogFile { get; set; }
        public EStoreKeysOptions StoreKeysOptions { get; set; }
        public EStoreKeysTo StoreKeysLocation { get; set; }
        public bool LimitTerminalServerInstances { get; set; }
        public bool UseProxyServer { get; set; }
        public string ProxyDomain { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }

        /// <summary>
        /// No licence is ever accepted, so no evaluation days are left.
        /// </summary>
        public int DaysLeft
        {
            get { return 0; }
        }

        public ELicenseType LicenseType
        {
            get { return ELicenseType.ltNone; }
        }

        public void DefineProduct(int productId, string productName, int major, int minor, string productCode, string persistenceKey)
        {
            // Only the product id is kept: it names the file the keys are stored in.
            ProductID = productId;
        }

        #endregion

        #region Validation (always refused)

        public bool ValidateLicense(string activationKey)
        {
            return false;
        }

        /// <summary>
        /// Returns the reason of the refusal.
        /// </summary>
        public string ValidateLicenseEx(string activationKey, string computerID)
        {
            return RefusedReason;
        }

        public bool ValidateMachineLicenseEx(string activationKey, string computerKey, string computerID, ref string reason)
        {
            reason = RefusedReason;
            return false;
        }

        public int GetStatus()
        {
            return StatusInvalidKey;
        }

        public bool IsFeatureEnabledEx(int featureSet, int feature)
        {
            return false;
        }

        #endregion

        #region Licence server (always refuses)

        public void ActivateLicense(string webServiceUrl, string activationKey, string computerID, string computerName,
            string clientName, string clientDetails, ref string activationInfo)
        {
            activationInfo = Refusal("The licence server refused to activate the key.");
        }

        public void ReleaseLicense(string webServiceUrl, string activationKey, string computerKey, ref string releaseInfo)
        {
            releaseInfo = Refusal("The licence server refused to release the key.");
        }

        /// <summary>
        /// Reads a licence server answer. The stand-in's server only ever refuses, so the result is
        /// always a failure; the reason comes from the answer, or says the answer was unreadable.
        /// </summary>
        public bool ParseResults(string answer, ref ILicenseInfo licenseInfo, ref string errorDescription)
        {
            if (licenseInfo == null)
            {
                licenseInfo = new LicenseInfo();
            }
            licenseInfo.Status = ReturnStatus.rsError;
            string reason = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(answer);
                XmlNode node = doc.SelectSingleNode("/answer/reason");
                if (node != null)
                {
                    reason = node.InnerText;
                }
            }
            catch (XmlException)
            {
            }
            errorDescription = String.IsNullOrEmpty(reason) ? "The licence server's answer could not be read." : reason;
            return false;
        }

        public string GetLatestVersion(string webServiceUrl, int productId, int major, int minor,
            ref string buyNowUrl, ref string downloadFileName, ref string hashInfo)
        {
            throw new InvalidOperationException("The update server cannot be reached.");
        }

        public DataSet GetCustomerEmails(string webServiceUrl)
        {
            throw new InvalidOperationException("The licence server cannot be reached.");
        }

        static string Refusal(string reason)
        {
            return "<answer><status>" + ReturnStatus.rsError + "</status><reason>" + SecurityElement.Escape(reason) + "</reason></answer>";
        }

        #endregion

        #region Key storage (real)

        string KeyFile
        {
            get
            {
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QlmLicenseLib"),
                    "Product" + ProductID + ".keys");
            }
        }

        /// <summary>
        /// Replaces the stored keys. A null key is stored as absent.
        /// </summary>
        public void StoreKeys(string activationKey, string computerKey)
        {
            List<string> lines = new List<string>();
            if (activationKey != null)
            {
                lines.Add("ActivationKey=" + activationKey);
            }
            if (computerKey != null)
            {
                lines.Add("ComputerKey=" + computerKey);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(KeyFile));
            File.WriteAllLines(KeyFile, lines.ToArray());
        }

        /// <summary>
        /// Gives the stored keys (null for one stored as absent). With nothing stored both are left
        /// as they are.
        /// </summary>
        public void ReadKeys(ref string activationKey, ref string computerKey)
        {
            if (!File.Exists(KeyFile))
            {
                return;
            }
            activationKey = null;
            computerKey = null;
            foreach (string line in File.ReadAllLines(KeyFile))
            {
                if (line.StartsWith("ActivationKey=", StringComparison.Ordinal))
                {
                    activationKey = line.Substring("ActivationKey=".Length);
                }
                else if (line.StartsWith("ComputerKey=", StringComparison.Ordinal))
                {
                    computerKey = line.Substring("ComputerKey=".Length);
                }
            }
        }

        public void DeleteKeys()
        {
            if (File.Exists(KeyFile))
            {
                File.Delete(KeyFile);
            }
        }

        #endregion
    }
}
