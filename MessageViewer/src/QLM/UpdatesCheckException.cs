/*
 * Raised when checking for a newer version fails for any reason. The causing exception is kept as
 * the inner exception when one is given.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace QLM
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdatesCheckException : LicenseException
    {
        public UpdatesCheckException(string message) : base(message) { }
        public UpdatesCheckException(string message, Exception innerException) : base(message, innerException) { }
    }
}
