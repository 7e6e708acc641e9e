using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace Melvator.Configuration
{
	/// <summary>
	/// An <see cref="IConfiguration"/> that uses a <see cref="Dictionary{TKey, TValue}"/> to store
	/// configuration keys and values.
	/// </summary>
	public class DictionaryConfiguration : IConfiguration, IDisposable
	{
		private string name;
		/// <summary>
		/// Values are stored as object so binary data can sit alongside strings; GetString converts
		/// them and GetBinary casts them.
		/// </summary>
		private IDictionary<string, object> configValues = new Dictionary<string, object>();
		private IDictionary<string, IConfiguration> children = new Dictionary<string, IConfiguration>();

		/// <summary>
		/// Constructs a configuration with the default name ("config") as its name.
		/// </summary>
		public DictionaryConfiguration() : this("config")
		{
			
		}

		/// <summary>
		/// Constructs a configuration with the specified configuration name.
		/// </summary>
		/// <param name="name">the name.</param>
		public DictionaryConfiguration(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// The name of this configuration.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Simple string-based lookup for a configuration key.  Returns null if the
		/// key does not exist.
		/// </summary>
		/// <param name="name">the configuration key</param>
		/// <returns>the value, or null if there is no value for the key.</returns>
		public string this[string name]
		{
			get
			{
				return GetString(name);
			}
			set
			{
				configValues[name] = value;
			}
		}

		/// <summary>
		/// The set of configuration value names.
		/// </summary>
		public ICollection<string> ValueNames
		{
			get
			{
				return configValues.Keys;
			}
		}

		/// <summary>
		/// The set of child config elements contained in this config.
		/// </summary>
		public IList<IConfiguration> Children
		{
			get
			{
				// A copy is returned, so adding to this list does not add children; use
				// ChildrenDictionary for that.
				return new List<IConfiguration>(children.Values);
			}
		}

		/// <summary>
		/// The internal dictionary containing the configuration key->value mappings.
		/// </summary>
		public IDictionary<string, object> Dictionary
		{
			get
			{
				// The live dictionary is returned, so callers can change this configuration
				// through it.
				return configValues;
			}
		}

		/// <summary>
		/// The internal dictionary of child configurations.
		/// </summary>
		public IDictionary<string, IConfiguration> ChildrenDictionary
		{
			get
			{
				return children;
			}
		}

		/// <summary>
		/// Displays a nice (debug friendly) form of this instance.
		/// </summary>
		/// <returns>a string representative of this instance.</returns>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder("DictionaryConfiguration [");

			foreach (KeyValuePair<string, object> pair in configValues)
			{
				// Values are written in plain text, protected or not.
				buffer.Append(pair.Key).Append('=').Append(pair.Value).Append("; ");
			}
			buffer.Append("]");
			return buffer.ToString();
		}

		/// <summary>
		/// Returns the string value configured under the specified key, or null if the
		/// key is not configured.
		/// </summary>
		/// <param name="name">the configuration key</param>
		/// <returns>the configuration value or null if the key is not configured.</returns>
		public string GetString(string name)
		{
			string result;
			if (configValues.ContainsKey(name))
			{
				// Convert.ToString returns null for a stored null, and uses the current culture
				// for numbers.
				result = Convert.ToString(configValues[name]);
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns the binary data stored under the specified key.  If the key is not
		/// configured or the data cannot be cast to binary, then this instance just returns null.
		/// </summary>
		/// <param name="name">the config key.</param>
		/// <returns>the binary data referenced by <paramref name="name"/></returns>
		public byte[] GetBinary(string name)
		{
			object value;
			configValues.TryGetValue(name, out value);
			return value as byte[];
		}
		/// <summary>
		/// Returns the named child of this configuration, or null if there is no configured
		/// child for the specified name.
		/// </summary>
		/// <param name="name">the child name</param>
		/// <returns>the child configuration, or null if there is no child.</returns>
		public IConfiguration GetChild(string name)
		{
			IConfiguration result;
			if (children.ContainsKey(name))
			{
				result = children[name];
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Disposes of this object.
		/// </summary>
		public void Dispose()
		{
			// Only children are disposed; stored values are left as they are, even if disposable.
			foreach (IConfiguration child in children.Values)
			{
				child.Dispose();
			}
		}
	}
}
