using System;
using Melvator.Configuration;
using Melvator.DrasaVio.DataStore;
using Microsoft.Win32;
using NUnit.Framework;

namespace Melvator.DrasaVio.Tests
{
    [TestFixture]
    public class MelvatorDrasaVioTests
    {
        [Test]
        public void UserPinClonesThroughICloneable()
        {
            DrasaVioUserPin pin = new DrasaVioUserPin { Username = "user", Domain = "domain", Hash = "hash", Length = 4 };

            DrasaVioUserPin copy = (DrasaVioUserPin)((ICloneable)pin).Clone();

            Assert.AreNotSame(pin, copy);
            Assert.AreEqual(pin.ToString(), copy.ToString());
        }

        [Test]
        public void DictionaryConfigurationGivesNullForAMissingBinary()
        {
            DictionaryConfiguration config = new DictionaryConfiguration();
            config.Dictionary["key"] = new byte[] { 1, 2 };

            Assert.AreEqual(new byte[] { 1, 2 }, config.GetBinary("key"));
            Assert.IsNull(config.GetBinary("missing"));
        }

        [Test]
        public void RegistryConfigurationReadsADwordWithTheHighBitSet()
        {
            const string path = @"Software\KeyProgrammerTests";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
                    key.SetValue("dword", unchecked((int)0xFFFFFFFE), RegistryValueKind.DWord);
                using (RegistryConfiguration config = new RegistryConfiguration(Registry.CurrentUser.OpenSubKey(path)))
                    Assert.AreEqual(0xFFFFFFFEu, config.GetDWORD("dword"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(path, false);
            }
        }
    }
}
