/*
 * Signals a failure during license activation; as a LicenseException subtype, it is caught by
 * handlers written for LicenseException.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security.Permissions;


namespace QLM
{


	[ComVisible(false)]
	public class ActivateLicenseException : LicenseException
	{
		#region Constructors

		public ActivateLicenseException(string message) : base(message)
		{
		}

		public ActivateLicenseException(string message, Exception innerException) : base(message, innerException)
		{
		}

		#endregion //Constructors
	}

}
