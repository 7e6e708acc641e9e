using System;

namespace Melvator.Configuration
{
	/// <summary>
	/// A configuration value or child that is missing or invalid.
	/// </summary>
	public class ConfigurationException : Exception
	{
		public ConfigurationException(string message) : base(message) { }
		public ConfigurationException(string message, Exception inner) : base(message, inner) { }
	}
}
