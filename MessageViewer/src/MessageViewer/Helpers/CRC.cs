using System.Security.Cryptography;

namespace MessageViewer.Helpers
{
	public static class CRC
	{
		/// <summary>
		/// SHA-256 of the bytes: 32 bytes.
		/// </summary>
		public static byte[] GetSHA256Hash(byte[] data)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return sha.ComputeHash(data);
			}
		}
	}
}
