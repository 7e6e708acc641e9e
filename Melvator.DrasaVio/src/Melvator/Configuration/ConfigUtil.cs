using System;
using System.Runtime.CompilerServices;


namespace Melvator.Configuration
{
	/// <summary>
	/// Miscellaneous configuration utility methods.
	/// </summary>
	public static class ConfigUtil
	{
		/// <summary>
		/// Can be used by components to configure themselves.  <paramref name="obj" />'s
		/// configure method will be called if it implements the <see cref="IConfigurable"/>
		/// interface.  Otherwise, calling this method is effectively a no-op.
		/// </summary>
		/// <param name="config">the configuration to use to configure the object</param>
		/// <param name="obj">the object that needs configuration</param>
		public static void Configure(IConfiguration config, object obj)
		{
			// A null obj also fails this cast, so passing null is a no-op rather than an error.
			IConfigurable configurable = obj as IConfigurable;
			if (configurable != null)
			{
				configurable.Configure(config);
			}
		}

		/// <summary>
		/// Returns the named child <see cref="IConfiguration">configuration</see> or throws
		/// <see cref="ConfigurationException">ConfigurationException</see> if the child
		/// does not exist.  The named child cannot be null or
		/// of zero length.
		/// </summary>
		/// <param name="config">the configuration source</param>
		/// <param name="childName">the child name to lookup.</param>
		/// <returns>the configuration</returns>
		/// <exception cref="ConfigurationException">if child is not found</exception>
		public static IConfiguration GetRequiredChild(IConfiguration config, string childName)
		{
			// A null config throws NullReferenceException here, not ConfigurationException; the
			// same holds for every helper in this class.
			IConfiguration child = config.GetChild(childName);
			if (child == null)
			{
				// The message embeds config's ToString, which for a DictionaryConfiguration lists
				// every key and value.
				throw new ConfigurationException(
					string.Format("Required child configuration \"{0}\" is missing from {1}", childName, config)
					);
			}
			return child;
		}

		/// <summary>
		/// The value for the specified configuration key.  If the required
		/// value does not exist, this method will throw a <see cref="ConfigurationException"/>.
		/// </summary>
		/// <param name="config">the configuration source</param>
		/// <param name="key">the configuration key</param>
		/// <returns>the required configuration value</returns>
		/// <exception cref="ConfigurationException">if value is not found</exception>
		public static string GetRequiredValue(IConfiguration config, string key)
		{
			string value = config[key];

			// An empty string counts as missing, so a key present with "" is rejected just like an
			// absent key.
			if (value == null || value.Length == 0)
			{
				throw new ConfigurationException(
					string.Format("Required configuration value \"{0}\"is missing from {1} ", key, config));
			}
			return value;
		}
		/// <summary>
		/// Returns a string value configured for the specified key or a default value if
		/// the configured value is empty of null.
		/// </summary>
		/// <param name="config">the configuration source.</param>
		/// <param name="key">the configuration key.</param>
		/// <param name="defaultValue">the default value to return if there is no config value, or the config value is zero-length.</param>
		/// <returns>the actual or defaulted configuration value.</returns>
		public static string GetValue(IConfiguration config, string key, string defaultValue)
		{
			string value = config[key];

			// Empty and missing are treated alike, so a configured "" can never override a
			// non-empty default.
			if (value == null || value.Length == 0)
			{
				value = defaultValue;
			}
			return value;
		}

		/// <summary>
		/// Returns the integer value configured for the specified key or a default value if the configured
		/// value is empty or null. If the configured value is not empty or null and does not
		/// represent a valid integer, this method will throw a <see cref="ConfigurationException"/>
		/// </summary>
		/// <param name="config">the configuration source</param>
		/// <param name="key">the configuration key.</param>
		/// <param name="defaultValue">the default value to return if there is no config value, or the config value
		/// is zero-length.</param>
		/// <returns>the integer value configured for a key, or a default value</returns>
		/// <exception cref="ConfigurationException">if config value is not a valid int</exception>
		public static int GetInt(IConfiguration config, string key, int defaultValue)
		{
			string stringValue = config[key];
			int result;

			// Length can never be negative, so this is the same empty check as in GetValue.
			if (stringValue == null || stringValue.Length <= 0)
			{
				result = defaultValue;
			}
			else
			{
				try
				{
					// Int32.Parse uses the current culture and allows surrounding whitespace;
					// "2147483648" overflows and is reported below as an invalid integer.
					result = Int32.Parse(stringValue);
				}
				catch (Exception e)
				{
					throw new ConfigurationException(
						String.Format("Invalid integer in configuration {0}: {1}", key, stringValue), e
						);
				}
			}
			return result;
		}
		/// <summary>
		/// Returns the long value configured for the specified key or a default value if the configured
		/// value is empty or null. If the configured value is not empty or null and does not
		/// represent a valid long, this method will throw a <see cref="ConfigurationException"/>
		/// </summary>
		/// <param name="config">the configuration source</param>
		/// <param name="key">the configuration key.</param>
		/// <param name="defaultValue">the default value to return if there is no config value, or the config value
		/// is zero-length.</param>
		/// <returns>the long value configured for a key, or a default value</returns>
		/// <exception cref="ConfigurationException">if config value is not a valid long</exception>
		public static long GetLong(IConfiguration config, string key, long defaultValue)
		{
			string stringValue = config[key];
			long result;

			if (stringValue == null || stringValue.Length <= 0)
			{
				result = defaultValue;
			}
			else
			{
				try
				{
					// Same rules as GetInt but with the Int64 range; the message text still says
					// "integer".
					result = Int64.Parse(stringValue);
				}
				catch (Exception e)
				{
					throw new ConfigurationException(
						String.Format("Invalid integer in configuration {0}: {1}", key, stringValue), e
						);
				}
			}
			return result;
		}


		/// <summary>
		/// Returns a boolean value configured for the specified key or a default value if
		/// the configured value is empty or null.  If the configured value is not
		/// empty and is not one of the legal values known to <see cref="Boolean.Parse(string)"/>,
		/// then this method will throw an exception.
		/// </summary>
		/// <param name="config">the configuration source.</param>
		/// <param name="key">the configuration key.</param>
		/// <param name="defaultValue">the default value to return if there is no config value, or the config value
		/// is zero-length.</param>
		/// <returns>the true/false value configured for a key, or a default value</returns>
		/// <exception cref="ConfigurationException">if config value is not a valid boolean</exception>
		public static bool GetBool(IConfiguration config, string key, bool defaultValue)
		{
			bool retval;
			string s = config[key];
			if (s == null || s.Length <= 0)
			{
				retval = defaultValue;
			}
			else if (!Boolean.TryParse(s, out retval))
			{
				throw new ConfigurationException(
					string.Format("Invalid boolean value for key {0}: {1}", key, s));
			}
			return retval;
		}

		/// <summary>
		/// Looks up the config value for <paramref name="key"/> and returns and enum 
		/// value of type <typeparamref name="T"/> based in that value.  If the config 
		/// value is empty or null, then the <paramref name="defaultValue"/> will be returned.
		/// If the config string does not represent a valid value for the specified enum type
		/// <typeparamref name="T"/>, then a <see cref="ConfigurationException"/> will be thrown.
		/// 
		/// <para>
		/// Note that the configuration value is case insensitive, so "Value", "value", and "VaLuE" are
		/// all equivalent strings.
		/// </para>
		/// </summary>
		/// <typeparam name="T">The enumeration type.</typeparam>
		/// <param name="config">The configuration.</param>
		/// <param name="key">The key representing the lookup value.</param>
		/// <param name="defaultValue">The default value if there is no value specified in the configuration.</param>
		/// <returns>An enum of type <typeparamref name="T"/> or the <paramref name="defaultValue"/> if no configuration
		/// value exists.</returns>
		public static T GetEnum<T>(IConfiguration config, string key, T defaultValue)
		{
			// Enum cannot be used as a generic constraint in C#, so the enum requirement is
			// checked at run time instead.
			if (!(typeof(T).IsEnum))
			{
				throw new InvalidOperationException(
					string.Format("Cannot handle non-enum type: {0}", typeof(T).Name));
			}

			T retval;
			// Passing a null default makes GetValue return null for both missing and empty values,
			// so the single check below covers both.
			string s = GetValue(config, key, null);
			if (s == null || s.Length == 0)
			{
				retval = defaultValue;
			}
			else
			{
				// Enum.Parse also accepts numeric strings and comma-separated flag names.
				try
				{
					retval = (T) Enum.Parse(typeof(T), s, true);
				}
				catch (ArgumentException e)
				{
					throw new ConfigurationException(
						string.Format("Invalid {0} value for key {1}: {2}", typeof(T).Name, key, s), e);
				}
			}
			return retval;
		}

		/// <summary>
		/// Performs a "CreateInstance" call using the fully-qualified type name configured in
		/// the configuration using<paramref name="typeNameConfigKey"/>. If the type is not found,
		/// the instance is not of type <typeparamref name="T"/>, or there is no <paramref name="typeNameConfigKey"/> 
		/// value, this method will throw a <see cref="ConfigurationException"/>.  If the returned object implements
		/// <see cref="IConfigurable"/>, this method will call the <see cref="IConfigurable.Configure"/> method before
		/// returning.
		/// </summary>
		/// <typeparam name="T">the expected return type.</typeparam>
		/// <param name="config">the configuration</param>
		/// <param name="typeNameConfigKey">the key for the fully qualified type name of the class to create.</param>
		/// <returns>a new instance of the class, properly configured.</returns>
		/// <exception cref="ConfigurationException">any construction or validation problem.</exception>
		public static T CreateAndConfigure<T>(IConfiguration config, string typeNameConfigKey) where T: class
		{
			// Configure receives the same config the type name came from, so the created component
			// reads its own settings as siblings of the type-name key.
			T result = CreateInstance<T>(GetRequiredValue(config, typeNameConfigKey));
			// The new instance's Configure runs before it is returned, so callers never see an
			// unconfigured component.
			Configure(config, result);
			return result;
		}

		/// <summary>
		/// Creates and returns an instance of the specified type name, verifying that the instance
		/// is a subclass of T.  If not, this method will throw a <see cref="ConfigurationException"/>.
		/// </summary>
		/// <typeparam name="T">the assumed base class of the instance.</typeparam>
		/// <param name="typeName">the full-qualified name of the type to instantiate.</param>
		/// <returns>a new instance of <paramref name="typeName"/>.</returns>
		/// <exception cref="ConfigurationException">if type is not found or the wrong type is instantiated.</exception>
		private static T CreateInstance<T>(string typeName)	where T: class
		{
			// The type needs a public parameterless constructor, and a bare type name resolves only
			// against the calling assembly and mscorlib.
			T result;
			try
			{
				result = Activator.CreateInstance(Type.GetType(typeName, true, true)) as T;
			}
			catch (Exception e)
			{
				throw new ConfigurationException(
					string.Format("Cannot create an instance of {0}", typeName), e);
			}

			// "as T" yields null for an instance of the wrong type, which is reported here.
			if (result == null)
			{
				throw new ConfigurationException(
					string.Format("Instantiated object is not of required type {0}: {1}", typeof(T).Name, typeName));
			}
			return result;
		}


	}
}
