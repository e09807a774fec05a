/*
 * Raised for an empty activation key and for failures during license validation. The two-argument
 * form keeps the cause as the inner exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace QLM
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ValidateLicenseException : LicenseException
    {
        public ValidateLicenseException(string message) : base(message) { }
        public ValidateLicenseException(string message, Exception innerException) : base(message, innerException) { }
    }
}
