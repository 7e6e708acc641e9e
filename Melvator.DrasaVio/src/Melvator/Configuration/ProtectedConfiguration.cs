using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Melvator.Configuration
{
	/// <summary>
	/// This class implements a security-sensitive configuration that allows you to store passwords
	/// in plaintext in a configuration file, and convert them to an encrypted form using
	/// the <see cref="ProtectedData"/> class (DPAPI) on windows. To protect a password, you use
	/// a utility program to convert the plaintext password to a ciphertext hex-encoded byte array.
	/// </summary>
	public class ProtectedConfiguration : IConfiguration, IDisposable
	{
		/// <summary>
		/// Marker that indicates the password value is protected using a Win32 API that does not
		/// have an associated decryption key that is user profile dependent.
		/// </summary>
		public const string LOCAL_MACHINE_PROTECTED_MARKER = "{DPAPIM}";
		private IConfiguration realConfig;

		/// <summary>
		/// Constructs a new instance using the specified configuration as the source
		/// of actual configuration values.  This class uses the decorator in a fairly
		/// easy to understand manner, in that every configuration method simply calls
		/// the decorated instance, and then converts any encrypted values to plaintext.
		/// </summary>
		/// <param name="realConfig">the actual configuration source.</param>
		public ProtectedConfiguration(IConfiguration realConfig)
		{
			if (realConfig == null)
			{
				throw new ArgumentNullException("realConfig");
			}
			this.realConfig = realConfig;
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			// This disposes the wrapped configuration, which this instance therefore owns.
			// Children wrapped by GetChild and Children share the same underlying objects, so
			// disposing one of them disposes that real child.
			realConfig.Dispose();
		}

		/// <summary>
		/// Very simple display output for debugging purposes.
		/// </summary>
		/// <returns>a string.</returns>
		public override string ToString()
		{
			// This includes the wrapped configuration's text, which shows values still in their
			// protected form.
			return "ProtectedConfiguration [" + realConfig + "]";
		}

		/// <summary>
		/// The name of the underlying configuration.
		/// </summary>
		public string Name
		{
			get
			{
				return realConfig.Name;
			}
		}

		/// <summary>
		/// Retrieves the configuration value associated with <paramref name="name"/>, or null if there is no
		/// configuration value with that name. Protected values are automatically converted 
		/// to plaintext.
		/// </summary>
		/// <param name="name">the configuration key.</param>
		/// <returns>the configuration value, or null, if not found.</returns>
		public string this[string name]
		{
			get
			{
				return GetString(name);
			}
		}

		/// <summary>
		/// The full set of configuration value names stored in this configuration.
		/// </summary>
		public ICollection<string> ValueNames
		{
			get
			{
				return realConfig.ValueNames;
			}
		}

		/// <summary>
		/// A full collection of all child <see cref="IConfiguration"/> objects.
		/// </summary>
		public IList<IConfiguration> Children
		{
			get
			{
				IList<IConfiguration> children = realConfig.Children;
				List<IConfiguration> result = new List<IConfiguration>(children.Count);
				foreach (IConfiguration childConfig in children)
				{
					// Every child is wrapped so that protected values are decrypted at any depth;
					// new wrappers are made on each call.
					result.Add(new ProtectedConfiguration(childConfig));
				}
				return result;
			}
		}

		/// <summary>
		/// Retrieves the configuration value associated with <paramref name="name"/> or 
		/// null if there is no configuration value with that name.  Protected values
		/// are automatically converted to plaintext.
		/// </summary>
		/// <param name="name">the configuration key.</param>
		/// <returns>the configuration value, or null if it isn't set.</returns>
		public string GetString(string name)
		{
			string result = realConfig.GetString(name);
			// The marker check is ordinal-sensitive and applies only to values that start with it;
			// everything else passes through unchanged.
			if (result != null && result.StartsWith(LOCAL_MACHINE_PROTECTED_MARKER))
			{
				result = result.Substring(LOCAL_MACHINE_PROTECTED_MARKER.Length);
				// After the marker, the value must be the hex-encoded DPAPI output; bad hex throws
				// FormatException.
				byte[] cipherBytes = Hex.Decode(result);
				// LocalMachine scope means any account on the same machine can decrypt the value,
				// and values protected on another machine fail with CryptographicException. No
				// extra entropy is used, so the protecting tool must also pass null.
				byte[] plaintext = ProtectedData.Unprotect(cipherBytes, null, DataProtectionScope.LocalMachine);
				// The plaintext is decoded as UTF-16LE, so the value must have been encoded with
				// Encoding.Unicode before it was protected.
				result = Encoding.Unicode.GetString(plaintext);
			}
			return result;
		}

		/// <summary>
		/// Simply delegates to the wrapped <see cref="IConfiguration"/> instance.
		/// </summary>
		/// <param name="name">the key name.</param>
		/// <returns>the binary data configured under the specified key name.</returns>
		public byte[] GetBinary(string name)
		{
			// Binary values are not decrypted, even when they are protected.
			return realConfig.GetBinary(name);
		}

		/// <summary>
		/// Retrieves the named child from the decorated instance and returns a new
		/// <see cref="ProtectedConfiguration"/> instance so that the child's children
		/// are also protected configurations.
		/// </summary>
		/// <param name="name">the child name.</param>
		/// <returns>a <see cref="ProtectedConfiguration"/> representing the child configuration named 
		/// <paramref name="name"/>, or null, if no child configuration exists.</returns>
		public IConfiguration GetChild(string name)
		{
			IConfiguration childConfig = realConfig.GetChild(name);
			if (childConfig != null)
			{
				return new ProtectedConfiguration(childConfig);
			}
			return null;
		}
	}
}
