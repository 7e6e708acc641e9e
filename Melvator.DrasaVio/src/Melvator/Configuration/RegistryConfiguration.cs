/*
 * Exposes one open registry key as an IConfiguration tree. Values are read by name as strings,
 * DWORDs or byte arrays, and subkeys become child RegistryConfiguration objects that each own
 * their own opened key. Dispose closes the key and clears the field, after which the value readers
 * and Children throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using log4net;

namespace Melvator.Configuration
{
    public class RegistryConfiguration
        : IConfiguration,
        IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RegistryConfiguration));
        /// <summary>
        /// Owned by this object; Dispose closes it and sets it to null, which is the flag
        /// CheckDisposed tests.
        /// </summary>
        private RegistryKey key;

        public RegistryConfiguration(RegistryKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            this.key = key;
        }

        public override string ToString()
        {
            return "RegistryConfiguration [" + key.Name + "]";
        }

        public void Dispose()
        {
            if (key != null)
            {
                key.Close();
                key = null;
            }
        }

        public string Name
        {
            get
            {
                // Gives the last segment of the key path, e.g. HKEY_LOCAL_MACHINE\SOFTWARE\Foo
                // gives Foo. A name with no backslash makes LastIndexOf return -1, so Substring(0)
                // returns the whole name.
                return key.Name.Substring(key.Name.LastIndexOf('\\') + 1);
            }
        }

        public string this[string name]
        {
            get { return GetString(name); }
        }

        public string GetString(string name)
        {
            CheckDisposed();
            // GetValue returns null for a missing value, and Convert.ToString turns that into an
            // empty string rather than null.
            return Convert.ToString(key.GetValue(name));
        }

        public UInt32 GetDWORD(string name)
        {
            CheckDisposed();
            // A missing value converts to 0. GetValue returns a DWORD as Int32, so a stored value
            // above 0x7FFFFFFF arrives negative and is taken back bit for bit.
            object value = key.GetValue(name);
            return value is int ? unchecked((UInt32)(int)value) : Convert.ToUInt32(value);
        }


        public byte[] GetBinary(string name)
        {
            CheckDisposed();
            // The as cast yields null both for a missing value and for a value of another registry
            // type.
            return key.GetValue(name) as byte[];
        }

        public IList<IConfiguration> Children
        {
            get
            {
                CheckDisposed();
                string[] names = key.GetSubKeyNames();
                List<IConfiguration> children = new List<IConfiguration>(names.Length);
                foreach (string name in names)
                {
                    // Each child holds its own opened subkey and is IDisposable, so the caller
                    // owns the returned objects.
                    children.Add(GetChild(name));
                }
                return children.AsReadOnly();
            }
        }

        public ICollection<string> ValueNames
        {
            get
            {
                CheckDisposed();
                return key.GetValueNames();
            }
        }

        public RegistryConfiguration GetChild(string name)
        {
            RegistryKey child = key.OpenSubKey(name);
            if (child == null)
            {
                return null;
            }
            else
            {
                return new RegistryConfiguration(child);
            }
        }

        IConfiguration IConfiguration.GetChild(string name)
        {
            return GetChild(name);
        }

        private void CheckDisposed()
        {
            if (key == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }
}
