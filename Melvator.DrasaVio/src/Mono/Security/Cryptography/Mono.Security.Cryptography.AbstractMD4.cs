/*
 * Base for 128-bit MD4 hashes: Create resolves a name through CryptoConfig and falls back to
 * MD4Managed when nothing is registered.
 */
using System.Security.Cryptography;

namespace Mono.Security.Cryptography {

	public abstract class MD4 : HashAlgorithm {

		protected MD4 ()
		{
			HashSizeValue = 128;
		}

		static public new MD4 Create () 
		{
			return MD4.Create ("MD4");
		}

		static public new MD4 Create (string hashName)
		{
			object o = CryptoConfig.CreateFromName (hashName);
			// in case machine.config isn't configured or available
			if (o == null) {
				o = new MD4Managed ();
			}
			// The cast throws InvalidCastException if the name maps to a type that is not an MD4.
			return (MD4) o;
		}
	}
}
