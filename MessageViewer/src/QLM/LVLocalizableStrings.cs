/*
 * Holds the message texts and String.Format templates that LicenseValidator puts into its log and
 * exception messages. The fields are public static and not readonly, so any code in the assembly
 * can replace a text at runtime. A replacement must keep the same placeholder numbers, because
 * each caller passes arguments by position.
 */
using System.Diagnostics.CodeAnalysis;

namespace QLM
{
    [System.Runtime.InteropServices.ComVisible(false)]
    static internal class LVLocalizableStrings
    {
        /// <summary>
        /// {0} receives the ComputerID of the activation cache item being released.
        /// </summary>
        public static string LV_Info_ReleaseLicenseForFormat = @"Release license for {0}...";
        public static string LV_Err_FailedFormat = @"Failed({0})";
        public static string LV_Info_RemoveActivationInfoFromCache = @"Removing {0} from the activation cache...";
        public static string LV_Err_ActivationKeyDoesNotExist = @"#ActivationKey does not exist.";
        public static string LV_Err_ActivationKeyIsTrialKey = @"#ActivationKey is trial key.";
        public static string LV_Err_FailToReleaseLicense = @"Fail to release the license for a seat.";
        /// <summary>
        /// {0} receives the computer key and {1} the message of the exception caught during the
        /// release.
        /// </summary>
        public static string LV_Err_FailToReleaseLicenseForFormat01 = @"Fail to release the license for a seat by computer Identifier {0}. Reason: {1}*";
        public static string LV_Err_FailToReleaseLicenseForFormat02 = @"Fail to release the license for a seat by computer Identifier {0}. Reason: license information is empty*";
        public static string LV_Err_CheckForUpdatesFailed = @"Check for updates failed because of {0}.";
        /// <summary>
        /// Uses eight placeholders, {0} through {7}.
        /// </summary>
        public static string LV_Err_ValidateLicenseFailedBecauseFormat = @"Failed to validate the license because of {0}.{1}Specified activation key: {2}.{3}Specified serial number: {4}.{5}With license string: {6}.{7}";
        public static string LV_Err_LicenseKeyIsEmpty = @"License key is empty.";
        public static string LV_Err_ActivateLicenseFailedBecauseFormat = @"Failed to activate the license because {0}.";
        public static string LV_Err_ActivationCacheIsNotSpecified = @"Activation cache is not specified";
        public static string LV_Err_ActivationCacheWasNotFound = @"Activation cache was not found at {0}.";
    }
}
