using System;
using System.Security.Cryptography;
using System.Web.Security;

namespace pd.net.classes
{
	/// <summary>
	/// The passwords of Users.config: salted PBKDF2 (Rfc2898DeriveBytes), stored as
	/// "salt:hash" in Base64. Entries written before salting hold a plain SHA1 hash and still match.
	/// </summary>
	public class PasswordHash
	{
		const int Iterations = 10000;

		public static string Create(string password)
		{
			byte[] salt = new byte[16];
			new RNGCryptoServiceProvider().GetBytes(salt);
			return Create(password, salt);
		}

		static string Create(string password, byte[] salt)
		{
			Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, Iterations);
			return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(kdf.GetBytes(20));
		}

		public static bool Matches(string password, string stored)
		{
			int colon = stored.IndexOf(':');
			if (colon == -1)
			{
				return string.Compare(FormsAuthentication.HashPasswordForStoringInConfigFile(password, "sha1"), stored) == 0;
			}
			return Create(password, Convert.FromBase64String(stored.Substring(0, colon))) == stored;
		}
	}
}
