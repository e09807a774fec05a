/*
 * Wraps one shared QLM license engine to validate, activate and release this product's license and
 * to check for updates. Every instance configures the same static engine returned by
 * GetLicenseEngine, so the product definition, log path and proxy settings set through one
 * instance apply to all. ValidateLicense2 resolves a machine identity, runs ValidateLicenseCore,
 * and on failure retries with GetDefaultIdentity, which switches the static ValidationMode to 1;
 * the release paths set it back to 2. Successful activations can be recorded in a file-based
 * activation cache, which the release methods read back to free seats on the server.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.IO;
using System.Windows.Forms;
using QlmLicenseLib;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using MessageViewer;
using MessageViewer.Helpers;
using MessageViewer.GUI;
using MessageViewer.License;

namespace QLM
{
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Runtime.InteropServices.ComVisible(false)]
    sealed internal class LicenseValidator
    {
        #region Fields

        /// <summary>
        /// Path to the log.
        /// </summary>
        private static string _LogFile;

        /// <summary>
        /// Path to the activation cache.
        /// </summary>
        private string _ActivationCache;

        /// <summary>
        /// Reference to the QLM license.
        /// </summary>
        private static QlmLicense _QLMLicense = null;

        /// <summary>
        /// Evaluation license.
        /// </summary>
        private bool _Trial;

        private bool _Invalid = true;

        /// <summary>
        /// Number of days the trial is valid.
        /// </summary>
        private int _DaysLeft = -1;

        private string _LicenseMessage = String.Empty;

        private int _Days = 0;

        /// <summary>
        /// Assembly version.
        /// </summary>
        private System.Version _AssemblyVersion = null;

        /// <summary>
        /// Client name sent with the activation.
        /// </summary>
        private string _ClientName = Strings.StringTable.GetString(1497779027);

        /// <summary>
        /// Client details sent with the activation.
        /// </summary>
        private string _ClientDetails = String.Empty;

        /// <summary>
        /// These are matched against a status by BuildLicenseReportCore. Entry i pairs with
        /// ReportStatusLabels[i], so both arrays must keep the same length (ten) and the same
        /// order.
        /// </summary>
        private static readonly int[] ReportStatusFlags = { 0x2, 0x4, 0x8, 0x10, 0x20, 0x40, 0x80, 0x100, 0x200, 0x400 };

        /// <summary>
        /// String table ids, one per flag in ReportStatusFlags at the same index.
        /// </summary>
        private static readonly int[] ReportStatusLabels = { 1497778553, 1497778530, 1497778450, 1497778433, 1497778471, 1497778381, 1497778424, 1497778404, 1497778314, 1497778353 };

        #endregion

        #region Constructors

        public LicenseValidator()
            : this(String.Empty, String.Empty)
        {
        }

        public LicenseValidator(string logFile)
            : this(String.Empty, logFile)
        {
        }

        public LicenseValidator(string activationCache, string logFile)
            : this(activationCache, logFile, EStoreKeysOptions.skRegistryOnly)
        {
        }

        /// <summary>
        /// Every public constructor ends here and passes skRegistryOnly. Each construction
        /// redefines the product on the shared engine, so a later instance overwrites the settings
        /// of an earlier one.
        /// </summary>
        private LicenseValidator(string activationCache, string logFile, EStoreKeysOptions StoreKeys)
        {
            // An empty cache path means ActivateLicenseCore records nothing and
            // ReleaseActivationsCore throws.
            _ActivationCache = activationCache;
            // Unlike SetLogFilePath, this assignment does not push the path to an engine that
            // already exists. An engine first created by the GetLicenseEngine call just below does
            // pick the path up, provided it is not empty.
            _LogFile = logFile;
            // Major and minor come from GetAppVersion, so the product is defined with AppSettings
            // codes rather than with the assembly's own version.
            GetLicenseEngine().DefineProduct(
                    AppSettings.GetCodeFive(),
                    AppSettings.GetLabelFour(),
                    GetAppVersion().Major, GetAppVersion().Minor,
                    AppSettings.GetLabelSix(),
                    AppSettings.GetLabelSeven());
            GetLicenseEngine().PublicKey = AppSettings.GetLabelEight();
            GetLicenseEngine().StoreKeysOptions = StoreKeys;
            GetLicenseEngine().DefaultWebServiceUrl = AppSettings.GetLabelThree();
            // This is a process-wide setting. HTTP POSTs then send their body at once instead of
            // first waiting for a 100 Continue reply.
            System.Net.ServicePointManager.Expect100Continue = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Local license validation mode.
        /// </summary>
        public static int ValidationMode = 2;

        /// <summary>
        /// Resets the local license validation mode.
        /// </summary>
        public static void ResetValidationMode()
        {
            // Mode 2 makes ResolveMachineIdentity probe the engine's feature flag. Mode 1, set by
            // the fallback in ValidateLicense2, makes it return GetDefaultIdentity directly.
            ValidationMode = 2;
        }

        public string GetClientName()
        {
            return _ClientName;
        }

        public void SetClientName(string value)
        {
            _ClientName = value;
        }

        public string GetClientDetails()
        {
            return _ClientDetails;
        }

        public void SetClientDetails(string value)
        {
            _ClientDetails = value;
        }

        public static string GetLogFilePath()
        {
            return _LogFile;
        }

        public static void SetLogFilePath(string value)
        {
            _LogFile = value;
            // An engine created later copies _LogFile in GetLicenseEngine, so only an engine that
            // already exists needs the update here.
            if (_QLMLicense != null)
            {
                _QLMLicense.LogFile = _LogFile;
            }
        }

        /// <summary>
        /// Removes any non-alphanumeric characters from the license key.
        /// </summary>
        /// <param name="key">License key.</param>
        /// <returns>String containing only alphanumeric characters.</returns>
        public static string NormalizeKey(string key)
        {
            // Null and empty input both give an empty string, which the activation path then
            // rejects.
            if (String.IsNullOrEmpty(key))
            {
                return String.Empty;
            }
            else
            {
                key = key.ToUpperInvariant();
                // For example, "ab-12 cd" becomes "AB-12 CD" after upper-casing and "AB12CD" once
                // the separators are stripped. Input made only of separators, such as "--", ends
                // up empty.
                key = System.Text.RegularExpressions.Regex.Replace(key, @"[^0-9a-zA-Z]+", String.Empty);
                return key;
            }
        }

        /// <summary>
        /// Returns the specified trial key for the product.
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultKey()
        {
            return AppSettings.GetLabelOne();
        }

        public static bool IsTrialKey(string key)
        {
            // The comparison is exact and ordinal with no normalisation. A key that differs only
            // in case or separators does not count as the trial key.
            return (key == GetDefaultKey());
        }

        public void ConfigureProxy(string domain, string user, string password)
        {
            if (String.IsNullOrEmpty(domain) || String.IsNullOrEmpty(user))
            {
                GetLicenseEngine().ProxyDomain = domain;
                GetLicenseEngine().ProxyUser = user;
                GetLicenseEngine().ProxyPassword = password;
                GetLicenseEngine().UseProxyServer = true;
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Checks the application license and validates it.
        /// </summary>
        /// <param name="Result"></param>
        /// <param name="activationKey"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public bool ValidateLicense2(ref bool Result, string activationKey, string serialNumber)
        {
            bool resValidateLicense;
            string uniqueComputerID;
            string licenseKey;
            string msg;
            // The log is disposed in the finally block whether validation returns or throws.
            Log log = new Log("MessageViewer.LicenseValidator.CheckLicenseEx");
            try
            {
                // Result is reset first, so any exit from here on reports "not local" unless a
                // branch below sets it.
                Result = false;
                resValidateLicense = false;
                string tempValidateLic = null;
                uniqueComputerID = null;
                licenseKey = null;
                try
                {
                    if (!String.IsNullOrEmpty(activationKey))
                    {
                        uniqueComputerID = activationKey;
                    }
                    if (!String.IsNullOrEmpty(serialNumber))
                    {
                        licenseKey = serialNumber;
                    }
                    bool isLocal = false;
                    // In mode 2 this runs a validation on the shared engine as a probe and sets
                    // isLocal. The string it returns is the validation string handed to
                    // ValidateLicenseCore.
                    tempValidateLic = ResolveMachineIdentity(activationKey, ref isLocal);

                    // The terminal-server limit is set from the probe before the core validation
                    // runs, so the engine applies it during that run.
                    GetLicenseEngine().LimitTerminalServerInstances = isLocal;
                    bool isLicenseKeyEmpty = String.IsNullOrEmpty(uniqueComputerID);
                    bool isSerialNumberEmpty = String.IsNullOrEmpty(licenseKey);
                    // check either hardwareId or the SerialNumber is for termserv
                    bool isTerminalServerAnonymous = false;
                    string terminalServerAnonymous = String.Empty;
                    // For each configured value, the serial number is tested before the activation
                    // key. The first match stops the scan and marks the request as anonymous.
                    foreach (string id in AppSettings.GetEmptyValues())
                    {
                        if (String.Equals(licenseKey, id, StringComparison.Ordinal))
                        {
                            terminalServerAnonymous = id;
                            isTerminalServerAnonymous = true;
                            break;
                        }
                        else if (String.Equals(uniqueComputerID, id, StringComparison.Ordinal))
                        {
                            terminalServerAnonymous = id;
                            isTerminalServerAnonymous = true;
                            break;
                        }
                    }
                    log.Info(String.Format(@"  Looking for unique computer id {0}...",
                        (isLicenseKeyEmpty ? @"<null>" : uniqueComputerID)));
                    log.Info(String.Format(@"    and the serial number {0}...",
                        (isSerialNumberEmpty ? @"<null>" : licenseKey)));
                    if (isTerminalServerAnonymous)
                    {
                        log.Info(String.Format(@"    or the anonymous terminal server key {1}...", terminalServerAnonymous, GetDefaultKey()));
                    }
                    // Example: with no activation key and no serial number, the identity becomes
                    // the default key and the validation string becomes empty. ValidateLicenseCore
                    // then sees the trial key, drops the serial and calls
                    // ValidateLicenseEx(defaultKey, "").
                    if ((isLicenseKeyEmpty && isSerialNumberEmpty) || isTerminalServerAnonymous)
                    {
                        tempValidateLic = String.Empty;
                        uniqueComputerID = GetDefaultKey();
                    }

                    resValidateLicense = ValidateLicenseCore(uniqueComputerID, licenseKey, tempValidateLic,
                        ref Result);

                    if (!resValidateLicense)
                    {
                        bool isDefaultLocal = false;

                        // The retry uses the same keys with GetDefaultIdentity in place of the
                        // resolved identity.
                        bool readAtLeastOnePartOfLicense = ValidateLicenseCore(uniqueComputerID,
                            licenseKey,
                            GetDefaultIdentity(),
                            ref isDefaultLocal);

                        if (readAtLeastOnePartOfLicense)
                        {
                            // From here on, ResolveMachineIdentity and everything built on it use
                            // GetDefaultIdentity until a release resets the mode. Result takes
                            // isDefaultLocal; ValidateLicenseCore returns true only with isLocal
                            // left false, so a successful retry always gives Result false.
                            ValidationMode = 1;
                            resValidateLicense = true;
                            Result = isDefaultLocal;
                        }
                    }
                }
                catch (Exception e)
                {
                    resValidateLicense = false;
                    msg = LVLocalizableStrings.LV_Err_ValidateLicenseFailedBecauseFormat +
                        Environment.NewLine + Environment.NewLine +
                        Environment.NewLine + Environment.NewLine +
                        "info" +
                        Environment.NewLine +
                        "info";
                    string reason = string.Format(msg,
                        e.Message, uniqueComputerID, licenseKey, tempValidateLic, GetDefaultKey());
                    throw new ValidateLicenseException(reason, e);
                }
                return resValidateLicense;
            }
            finally
            {
                ((IDisposable)log).Dispose();
            }
        }

        /// <summary>
        /// Validates the license key for this computer.
        /// </summary>
        /// <param name="isLocal"></param>
        /// <param name="activationKey"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public bool ValidateLicenseKey(string activationKey, string serialNumber, ref bool isLocal)
        {
            // GetMachineIdentity may itself run a probe validation on the shared engine before the
            // core validation, which changes the engine's state first.
            return ValidateLicenseCore(activationKey, serialNumber, GetMachineIdentity(activationKey), ref isLocal);
        }

        /// <summary>
        /// Validates specified activation key.
        /// </summary>
        /// <param name="activationKey">Activation key.</param>
        /// <param name="serialNumber">license key for this user.</param>
        /// <param name="validateLicenseString"></param>
        /// <returns></returns>
        public bool ValidateLicenseCore(string activationKey, string serialNumber, string validateLicenseString,
            ref bool isLocal)
        {
            bool resValidateLicense = false;
            // isLocal is cleared up front, so it is true only when a limited-seat license
            // validated.
            isLocal = false;

            if (IsTrialKey(activationKey))
            {
                // With the trial key the serial is ignored, so validation always goes through
                // ValidateLicenseEx.
                serialNumber = null;
            }

            // An empty key throws before the engine is touched, so neither the status nor the
            // stored keys change.
            if (String.IsNullOrEmpty(activationKey))
                throw new ValidateLicenseException(LVLocalizableStrings.LV_Err_LicenseKeyIsEmpty);
            else
            {
                string reason = string.Empty;
                if (String.IsNullOrEmpty(serialNumber))
                {
                    reason = GetLicenseEngine().ValidateLicenseEx(activationKey, validateLicenseString);
                }
                else
                {
                    GetLicenseEngine().ValidateMachineLicenseEx(activationKey, serialNumber, validateLicenseString, ref reason);
                }

                // The branches are tested in order, and HasFlag can match several of them.
                // Example: status 0x6 fails the unknown and invalid tests and reaches the
                // evaluation branch. It is not expired, so the result is true and _DaysLeft is
                // read.
                int status = (int)GetLicenseEngine().GetStatus();
                if (IsUnknownStatus(status))
                {
                    resValidateLicense = false;
                    // An unknown status opens a modal message box, even when validation was called
                    // from a background path.
                    XtraMessageBox.Show(Strings.StringTable.GetString(1497778716), Strings.StringTable.GetString(1497778739));
                }
                else if (IsInvalidStatus(status))
                {
                    resValidateLicense = false;
                }
                else if (IsEvaluationStatus(status))
                {
                    _Trial = true;
                    if (IsExpiredStatus(status))
                    {
                        resValidateLicense = false;
                        _Invalid = true;
                    }
                    else
                    {
                        resValidateLicense = true;
                        // _DaysLeft changes only for an unexpired evaluation. Otherwise it keeps
                        // its earlier value, or -1 if it was never set.
                        _DaysLeft = GetLicenseEngine().DaysLeft;
                    }
                }
                else if (IsValidStatus(status))
                {
                    _Trial = false;
                    resValidateLicense = true;
                }

                if (resValidateLicense)
                {
                    // A limited-seat license makes the method report failure with isLocal true and
                    // skips storing the keys. Callers must read isLocal to tell this case from a
                    // real failure.
                    if (IsTerminalServerLicense(GetLicenseEngine()))
                    {
                        isLocal = true;
                        resValidateLicense = false;
                    }
                    else
                    {
                        // Keys are stored only after a non-limited-seat success. For the trial key
                        // the serial stored is null.
                        SaveKeys(activationKey, serialNumber);
                    }
                }
            }

            return resValidateLicense;
        }

        public LicenseData ActivateLicense2(string activationKey)
        {
            // Activation uses the identity that the current ValidationMode resolves and the
            // current computer name.
            return ActivateLicenseFor(GetMachineIdentity(activationKey), GetComputerName(), activationKey);
        }

        public LicenseData ActivateLicenseFor(string computerID, string computerName, string activationKey)
        {
            return ActivateLicenseCore(computerID, computerName, activationKey);
        }

        private LicenseData ActivateLicenseCore(string computerID, string computerName, string activationKey)
        {
            // A key that is empty after normalising throws ValidateLicenseException here, outside
            // the try, so it is not turned into an ActivateLicenseException.
            activationKey = NormalizeKey(activationKey);
            if (String.IsNullOrEmpty(activationKey))
                throw new ValidateLicenseException(LVLocalizableStrings.LV_Err_LicenseKeyIsEmpty);

            LicenseData res = null;
            try
            {
                ILicenseInfo licenseInfo;
                string activationInfo = string.Empty;
                // activationInfo is filled by reference with the server's reply, which
                // ParseResults then decodes into licenseInfo and an error description.
                GetLicenseEngine().ActivateLicense(AppSettings.GetLabelThree(),
                    activationKey, computerID, computerName, GetClientName(), GetClientDetails(), ref activationInfo);
                licenseInfo = new LicenseInfo();
                string errorDescription = string.Empty;
                bool isSuccessful = GetLicenseEngine().ParseResults(activationInfo, ref licenseInfo, ref errorDescription);
                res = new LicenseData(computerID, activationInfo,
                    errorDescription, licenseInfo, isSuccessful);
                // add activation info to storage.
                if (res.IsLicensed()
                    && !String.IsNullOrEmpty(_ActivationCache))
                {
                    using (ActivationStore storage = new ActivationStore(_ActivationCache))
                    {
                        ActivationInfoItem ctn = new ActivationInfoItem(
                            computerName,
                            computerID,
                            activationKey,
                            res.GetLicenseInfo().ComputerKey,
                            GetAppVersion().Major,
                            GetAppVersion().Minor,
                            licenseInfo.ServerDate,
                            licenseInfo.Email,
                            licenseInfo.FullName,
                            GetLicenseEngine().ProductID,
                            AppSettings.GetLabelSeven());
                        storage.GetActivationInfo().Items.Add(ctn);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the try, including errors from opening or updating the activation
                // store, is rethrown as ActivateLicenseException with the original exception kept
                // as inner.
                string msg = string.Format(LVLocalizableStrings.LV_Err_ActivateLicenseFailedBecauseFormat, ex.Message);
                throw new ActivateLicenseException(msg, ex);
            }
            return res;
        }

        #endregion

        #region FormatValidation

        public bool ReleaseLicense2()
        {
            return TryReleaseLicenseForComputer();
        }

        /// <summary>
        /// Removes all validation keys.
        /// </summary>
        /// <returns></returns>
        private bool TryReleaseLicenseForComputer()
        {
            // This only deletes the keys stored by the engine. The server is not contacted, and
            // the method returns true unless DeleteKeys throws.
            GetLicenseEngine().DeleteKeys();
            return true;
        }

        public bool ReleaseAllActivations()
        {
            string unregisterInformation = string.Empty;
            // The report text is thrown away; call ReleaseActivationsWithReport to keep it.
            return ReleaseActivationsWithReport(out unregisterInformation);
        }

        public bool ReleaseActivationsWithReport(out string unregisterInformation)
        {
            return ReleaseActivationsCore(out unregisterInformation);
        }

        /// <summary>
        /// Releases the licenses of all computers stored in the activation cache.
        /// </summary>
        /// <returns>True if the operation if succesful</returns>
        private bool ReleaseActivationsCore(out string unregisterInformation)
        {
            unregisterInformation = string.Empty;
            StringBuilder resBuilder = new StringBuilder();
            // The cache is processed only when the path is set and the file exists. Otherwise the
            // checks after this block throw.
            if (!String.IsNullOrEmpty(_ActivationCache)
                && File.Exists(_ActivationCache))
            {
                using (ActivationStore storage = new ActivationStore(_ActivationCache))
                {
                    List<ActivationInfoItem> successfullyUnregisteredItems = new List<ActivationInfoItem>();
                    // release license for all activated local computers
                    foreach (ActivationInfoItem item in storage.GetActivationInfo().Items)
                    {
                        resBuilder.AppendLine(String.Format(LVLocalizableStrings.LV_Info_ReleaseLicenseForFormat, item.ComputerID));

                        // release the seat if possible
                        string releaseInformation = string.Empty;
                        try
                        {
                            // An item counts as released whenever this call does not throw. Its
                            // report text is appended after the per-item header.
                            ReleaseLicenseForComputer(item, out releaseInformation);
                            resBuilder.AppendLine(releaseInformation);
                            successfullyUnregisteredItems.Add(item);
                        }
                        catch (Exception ex)
                        {
                            resBuilder.AppendLine(String.Format(LVLocalizableStrings.LV_Err_FailedFormat, ex.Message));
                            resBuilder.AppendLine(ex.ToString());
                            resBuilder.AppendLine(releaseInformation);
                        }
                        resBuilder.AppendLine(Environment.NewLine);
                    }
                    // Removal waits until the loop has finished, so the collection is not changed
                    // while it is being enumerated.
                    foreach (ActivationInfoItem item in successfullyUnregisteredItems)
                    {
                        // remove unused activation keys
                        resBuilder.AppendLine(String.Format(LVLocalizableStrings.LV_Info_RemoveActivationInfoFromCache, item.ComputerID));
                        storage.GetActivationInfo().Items.Remove(item);
                    }
                    unregisterInformation = resBuilder.ToString();
                }
            }
            // These checks run after processing and throw ReleaseLicenseException with the report
            // set to the reason. A missing cache therefore releases nothing and never reaches the
            // reset below.
            if (String.IsNullOrEmpty(_ActivationCache))
            {
                unregisterInformation = LVLocalizableStrings.LV_Err_ActivationCacheIsNotSpecified;
                throw new ReleaseLicenseException(unregisterInformation);
            }
            else if (!File.Exists(_ActivationCache))
            {
                unregisterInformation = String.Format(LVLocalizableStrings.LV_Err_ActivationCacheWasNotFound, _ActivationCache);
                throw new ReleaseLicenseException(unregisterInformation);
            }

            ResetValidationMode();
            return true;
        }

        /// <summary>
        /// Releases the license of this computer for the specified activation key.
        /// </summary>
        /// <param name="activationKey">the activation key to release.</param>
        /// <param name="information"></param>
        /// <returns></returns>
        public bool DeactivateLicense(string activationKey, out string information)
        {
            return TryReleaseLicense_Core(activationKey, out information);
        }

        private bool TryReleaseLicense_Core(
            string activationKey,
            out string information)
        {
            string errorReason, storedInformation;
            bool storedResult, result, fallbackResult;
            // The current identity depends on ValidationMode. In mode 2 resolving it runs a probe
            // validation on the shared engine.
            string computerKey = GetMachineIdentity(activationKey);
            information = string.Empty;
            result = false;
            fallbackResult = false;
            storedResult = false;
            errorReason = String.Empty;
            storedInformation = String.Empty;
            bool isSameComputer = false;

            if (!String.IsNullOrEmpty(_ActivationCache))
            {
                using (ActivationStore storage = new ActivationStore(_ActivationCache))
                {
                    foreach (ActivationInfoItem item in storage.GetActivationInfo().Items)
                    {
                        // Only the first item with the same activation key and the current
                        // computer name is used. The break that follows also ends the enumeration
                        // right after a Remove.
                        if (item.ActivationKey == activationKey
                            && item.ComputerName == GetComputerName())
                        {
                            try
                            {
                                // If the stored ComputerID differs from the current identity, the
                                // fallback release below runs as well.
                                isSameComputer = String.Equals(item.ComputerID, computerKey, StringComparison.Ordinal);
                                storedResult = ReleaseLicenseForComputer(item, out storedInformation);
                            }
                            catch (Exception ex)
                            {
                                string ctErr = ex.GetType().ToString() +
                                    Environment.NewLine + ex.Message;

                                // An out parameter aliases the caller's variable, so details
                                // written by ReleaseLicenseForComputer before it threw are kept,
                                // and the exception text is added after them.
                                if (String.IsNullOrEmpty(storedInformation))
                                {
                                    storedInformation = ctErr;
                                }
                                else
                                {
                                    storedInformation = storedInformation + Environment.NewLine + ctErr;
                                }

                                storedResult = false;
                            }
                            if (storedResult)
                            {
                                storage.GetActivationInfo().Items.Remove(item);
                            }
                            break;
                        }
                    }
                }
            }
            // This runs when no cache item matched or when the matched item was activated under
            // another identity. The seat is then released for the current identity. Example: a
            // cached item with a different ComputerID leads to two release attempts, and the
            // method succeeds if either one does.
            if (!isSameComputer)
            {
                string ctErr;
                try
                {
                    ActivationInfoItem ctn = new ActivationInfoItem(activationKey, String.Empty,
                        computerKey, GetComputerName());
                    fallbackResult = ReleaseLicenseForComputer(ctn, out errorReason);
                }
                catch (Exception ex)
                {
                    ctErr = ex.GetType().ToString() +
                        Environment.NewLine + ex.Message;

                    if (String.IsNullOrEmpty(errorReason))
                    {
                        errorReason = ctErr;
                    }
                    else
                    {
                        errorReason = errorReason + Environment.NewLine + ctErr;
                    }

                    fallbackResult = false;
                }
            }

            result = fallbackResult || storedResult;

            // The cache result's text comes first and the fallback's text follows on a new line,
            // so either part can be empty on its own.
            if (!String.IsNullOrEmpty(errorReason) || !String.IsNullOrEmpty(storedInformation))
            {
                if (!String.IsNullOrEmpty(storedInformation))
                {
                    information = storedInformation;
                }
                if (!String.IsNullOrEmpty(errorReason))
                {
                    if (!String.IsNullOrEmpty(information))
                        information = information + Environment.NewLine;
                    information = information + errorReason;
                }
            }

            if (result)
            {
                // After any successful release the mode returns to 2, and the default key with a
                // null serial is stored in place of the released key.
                ResetValidationMode();
                SaveKeys(GetDefaultKey(), null);
            }

            return result;
        }

        private bool ReleaseLicenseForComputer(ActivationInfoItem item, out string errorReason)
        {
            errorReason = string.Empty;
            ILicenseInfo licenseInfo = null;
            string activationKey = item.ActivationKey;
            string computerKey = item.ComputerID;
            // An empty key or the trial key returns false with a reason and never contacts the
            // server.
            if (String.IsNullOrEmpty(activationKey))
            {
                errorReason = LVLocalizableStrings.LV_Err_ActivationKeyDoesNotExist;
                return false;
            }
            if (LicenseValidator.IsTrialKey(activationKey))
            {
                errorReason = LVLocalizableStrings.LV_Err_ActivationKeyIsTrialKey;
                return false;
            }
            else
            {
                // This detail block begins errorReason. The engine's error description is appended
                // once the reply has been parsed.
                errorReason += @"ActivationKey: " + activationKey + Environment.NewLine;
                errorReason += @"ComputerKey: " + item.ComputerKey + Environment.NewLine;
                errorReason += @"ComputerName: " + item.ComputerName + Environment.NewLine;
                errorReason += @"ActivatedLocally: " + computerKey + Environment.NewLine;
                errorReason += @"UserEmail: " + item.UserEmail + Environment.NewLine;
                errorReason += @"UserFullName: " + item.UserFullName + Environment.NewLine;
                string errorDescription = string.Empty;
                try
                {
                    string releaseLicenseString = string.Empty;
                    GetLicenseEngine().ReleaseLicense(
                        GetLicenseEngine().DefaultWebServiceUrl, activationKey, computerKey,
                        ref releaseLicenseString);
                    licenseInfo = new LicenseInfo();
                    GetLicenseEngine().ParseResults(releaseLicenseString, ref licenseInfo, ref errorDescription);
                    errorReason += errorDescription;
                }
                catch (Exception ex)
                {
                    // Server and parse failures are wrapped with the computer key. Because
                    // errorReason is an out parameter, the caller still sees the details written
                    // above.
                    throw new ReleaseLicenseException(string.Format(LVLocalizableStrings.LV_Err_FailToReleaseLicenseForFormat01, computerKey, ex.Message), ex);
                }
                if (licenseInfo == null)
                {
                    throw new ReleaseLicenseException(string.Format(LVLocalizableStrings.LV_Err_FailToReleaseLicenseForFormat02, computerKey));
                }
                else if (licenseInfo.Status != ReturnStatus.rsOK)
                {
                    if (String.IsNullOrEmpty(errorDescription))
                        throw new ReleaseLicenseException(LVLocalizableStrings.LV_Err_FailToReleaseLicense);
                    throw new ReleaseLicenseException(errorDescription);
                }
            }
            return true;
        }

        #endregion

        #region Check For Updates

        /// <summary>
        /// Checks for new version.
        /// </summary>
        /// <returns>[VersionInfo]</returns>
        public VersionInfo CheckForUpdates()
        {
            return GetLatestEvaluationInfo();
        }

        private VersionInfo GetLatestEvaluationInfo()
        {
            VersionInfo ver = null;
            try
            {
                string buyNowURL = string.Empty;
                string downloadFilename = string.Empty;
                string hashInfoDownloadFileName = string.Empty;
                string latestVer = GetLicenseEngine().GetLatestVersion(
                    GetLicenseEngine().DefaultWebServiceUrl,
                    AppSettings.GetCodeFive(),
                    GetAppVersion().Major,
                    GetAppVersion().Minor,
                    ref buyNowURL,
                    ref downloadFilename,
                    ref hashInfoDownloadFileName);

                System.Version newVer = GetAppVersion();
                System.Version latestVersion = null;
                // An empty reply makes the latest version equal the current one, so no newer
                // version is reported. A malformed non-empty string throws in System.Version and
                // is wrapped below.
                if (latestVer.Length > 0)
                {
                    latestVersion = new System.Version(latestVer);
                }
                else
                {
                    latestVersion = newVer;
                }
                ver = new VersionInfo(newVer, latestVersion, buyNowURL, downloadFilename);
            }
            catch (Exception ex)
            {
                string reason = string.Format(LVLocalizableStrings.LV_Err_CheckForUpdatesFailed, ex.Message);
                // Every failure, whether from the server or from parsing, reaches callers as
                // UpdatesCheckException.
                throw new UpdatesCheckException(reason, ex);
            }

            return ver;
        }

        public System.Version GetAppVersion()
        {
            // The version is computed once per instance and then reused, even if it came from the
            // fallback.
            if (_AssemblyVersion == null)
            {
                try
                {
                    Assembly assembly = Assembly.GetEntryAssembly();
                    string location = assembly.Location;
                    // Build and revision come from the version parsed out of the entry assembly's
                    // file name. Major and minor always come from AppSettings.
                    System.Version version1 = ParseVersion(Path.GetFileName(location));
                    _AssemblyVersion = new System.Version(
                        AppSettings.GetCodeFour(),
                        AppSettings.GetCodeZero(),
                        version1.Build,
                        version1.Revision);
                }
                catch
                {
                    // Any failure, such as a null entry assembly in some hosts, gives a two-part
                    // version whose Build and Revision are -1.
                    _AssemblyVersion = new System.Version(
                        AppSettings.GetCodeFour(),
                        AppSettings.GetCodeZero());
                }
            }
            return _AssemblyVersion;
        }

        #endregion

        #region Helpers

        internal void SaveKeys(string activationKey, string serialNumber)
        {
            GetLicenseEngine().StoreKeys(activationKey, serialNumber);
        }

        internal void LoadKeys(ref string activationKey, ref string serialNumber)
        {
            GetLicenseEngine().ReadKeys(ref activationKey, ref serialNumber);
        }

        public DataSet GetCustomerEmailList()
        {
            string webServiceUrl = GetLicenseEngine().DefaultWebServiceUrl;
            return GetLicenseEngine().GetCustomerEmails(webServiceUrl);
        }

        public static bool IsInvalidStatus(int status)
        {
            // Example: status 0x28 matches masks 0x8 and 0x20, so it counts as invalid.
            return (HasFlag(status, 0x8) || HasFlag(status, 0x10) || HasFlag(status, 0x20) || HasFlag(status, 0x100) || HasFlag(status, 0x80));
        }

        public static bool IsEvaluationStatus(int status)
        {
            return HasFlag(status, 0x4);
        }

        public static bool IsDisabledStatus(int status)
        {
            return HasFlag(status, 0x20);
        }

        public static bool IsBlockedStatus(int status)
        {
            return HasFlag(status, 0x100);
        }

        public static bool IsExpiredStatus(int status)
        {
            return HasFlag(status, 0x40);
        }

        public static bool IsValidStatus(int status)
        {
            return HasFlag(status, 0x2);
        }

        public static bool IsSuspendedStatus(int status)
        {
            return HasFlag(status, 0x200);
        }

        public static bool IsUnknownStatus(int status)
        {
            return HasFlag(status, 0x400);
        }

        public static bool IsTerminalServerLicense(QlmLicense license)
        {
            // A limited-seat license is what ValidateLicenseCore treats as a terminal-server
            // license.
            return license.LicenseType == ELicenseType.ltLimitedSeats;
        }

        public bool IsEvaluationActive()
        {
            return _Trial;
        }

        public bool IsLicenseCurrent()
        {
            return _Invalid;
        }

        public int GetDaysRemaining()
        {
            return _DaysLeft;
        }

        public string GetLastMessage()
        {
            return _LicenseMessage;
        }

        public int GetResultCode()
        {
            return _Days;
        }

        internal static QlmLicense GetLicenseEngine()
        {
            // The engine is created on first use and shared by every instance. The log path is
            // applied only if it was set before creation; a later change needs SetLogFilePath.
            if (_QLMLicense == null)
            {
                _QLMLicense = new QlmLicense();
                if (!String.IsNullOrEmpty(GetLogFilePath()))
                {
                    _QLMLicense.LogFile = GetLogFilePath();
                }
                _QLMLicense.CommunicationEncryptionKey = AppSettings.GetLabelTwo();
                _QLMLicense.DefaultWebServiceUrl = AppSettings.GetLabelThree();
                _QLMLicense.StoreKeysLocation = EStoreKeysTo.kstRegistryHKLM;
            }
            return _QLMLicense;
        }

        public static bool HasFlag(int some, int mask)
        {
            return InternalIsMaskSet(some, mask);
        }

        static bool InternalIsMaskSet(int some, int mask)
        {
            bool res = false;
            // The result is true when every status bit lies inside the mask, or when every mask
            // bit is set in the status. Example: status 0x6 with mask 0x4 gives 0x4, equal to the
            // mask, so true. Status 0x4 with mask 0x6 gives 0x4, equal to the status, so true.
            // Status 0 is true for every mask.
            if ((((some & mask) == some) || ((some & mask) == mask)))
                res = true;
            return res;
        }

        internal static string GetMachineIdentity(string activationKey)
        {
            // The isLocal flag from the probe is discarded; only the identity is returned.
            bool isLocal = false;
            return ResolveMachineIdentity(activationKey, ref isLocal);
        }

        internal static string ResolveMachineIdentity(string activationKey, ref bool isLocal)
        {
            if (ValidationMode == 2)
            {
                bool featureEnabled = false;
                try
                {
                    // The probe changes the engine's current status before the real validation
                    // runs. Any exception is swallowed and treated as the feature being off.
                    GetLicenseEngine().ValidateLicense(activationKey);
                    GetLicenseEngine().GetStatus();
                    featureEnabled = GetLicenseEngine().IsFeatureEnabledEx(1, 1);
                }
                catch
                {
                }
                // isLocal mirrors feature (1,1), which also decides between GetProductIdentity and
                // GetFallbackIdentity.
                isLocal = featureEnabled;
                if (featureEnabled)
                {
                    return GetProductIdentity();
                }
                return GetFallbackIdentity();
            }
            // Any mode other than 2 skips the probe entirely.
            return GetDefaultIdentity();
        }

        /// <summary>
        /// These members only forward to the helper classes. Which identity ResolveMachineIdentity
        /// uses decides which forward runs.
        /// </summary>
        internal static string GetHashedValue(string value)
        {
            return ReportPathBuilder.BuildReportPath(value);
        }

        internal static System.Version ParseVersion(string fileName)
        {
            return SystemInfo.GetAssemblyVersion(fileName);
        }

        internal static string GetComputerName()
        {
            return SystemInfo.GetMachineAndUser();
        }

        internal static string GetDefaultIdentity()
        {
            return SystemInfo.GetSystemFingerprint();
        }

        internal static string GetFallbackIdentity()
        {
            return SystemInfo.GetCurrentUserName();
        }

        internal static string GetAlternateIdentity()
        {
            return SystemInfo.GetUserSid();
        }

        internal static string GetProductIdentity()
        {
            return SystemInfo.GetMachineName();
        }

        internal static string GetHostIdentity()
        {
            return SystemInfo.GetUserDomainName();
        }

        internal static string GetUserIdentity()
        {
            return SystemInfo.GetOperatingSystemVersion();
        }

        internal static string GetSystemIdentity()
        {
            return SystemInfo.GetEnvironmentVariable();
        }

        public static string BuildLicenseReport(string title, string subtitle, int status, string details)
        {
            return BuildLicenseReportCore(title, subtitle, status, details);
        }

        private static string BuildLicenseReportCore(string title, string subtitle, int status, string details)
        {
            StringBuilder report = new StringBuilder();
            report.Append(title);
            report.Append(' ');
            report.Append(subtitle);
            // The title, a space and the subtitle are followed by a table-supplied separator, then
            // by one label for each matching flag.
            report.Append(Strings.StringTable.GetString(1497778525));
            bool hasEntry = false;
            for (int i = 0; i < ReportStatusFlags.Length; i++)
            {
                // Because of how HasFlag matches, status 0x6 yields the labels at indexes 0 and 1,
                // joined by the table-supplied separator.
                if (HasFlag(status, ReportStatusFlags[i]))
                {
                    if (hasEntry)
                    {
                        report.Append(Strings.StringTable.GetString(1497778496));
                    }
                    report.Append(Strings.StringTable.GetString(ReportStatusLabels[i]));
                    hasEntry = true;
                }
            }
            // A bare '\n' ends the flag list, while the details end with Environment.NewLine
            // through AppendLine.
            report.Append('\n');
            report.AppendLine(details);
            return report.ToString();
        }

        #endregion
    }
}
