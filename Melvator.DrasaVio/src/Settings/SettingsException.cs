using System;

namespace Melvator.DrasaVio.Settings
{
    /// <summary>
    /// The settings reload event could not be opened or set.
    /// </summary>
    public class SettingsException : Exception
    {
        public SettingsException(string message) : base(message) { }
        public SettingsException(string message, Exception inner) : base(message, inner) { }
    }
}
