/*
 * Raised by LicenseValidator when releasing a seat or reading the activation cache fails. The
 * second constructor keeps the underlying exception as the inner exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace QLM
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ReleaseLicenseException : LicenseException
    {
        public ReleaseLicenseException(string message) : base(message) { }
        public ReleaseLicenseException(string message, Exception innerException) : base(message, innerException) { }
    }
}
