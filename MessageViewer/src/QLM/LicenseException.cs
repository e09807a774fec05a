/*
 * Base license error. Because it derives from InvalidOperationException, a catch for
 * InvalidOperationException also catches it and ActivateLicenseException.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security.Permissions;


namespace QLM
{


	[ComVisible(false)]
	public class LicenseException : InvalidOperationException
	{
		#region Constructors

		public LicenseException(string message) : base(message)
		{
		}

		public LicenseException(string message, Exception innerException) : base(message, innerException)
		{
		}

		#endregion //Constructors
	}

}
