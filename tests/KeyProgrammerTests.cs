using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Melvator.DrasaVio.DataStore;
using Melvator.DrasaVio.DataStore.Serialization;
using Melvator.YubiAuth;
using NUnit.Framework;

namespace KeyProgrammer.Tests
{
    /// <summary>
    /// Runs KeyProgrammer's window on two stand-in keys, as Main does, and reads back what it saved.
    /// </summary>
    [TestFixture]
    public class KeyProgrammerTests
    {
        const int Ports = 2;
        string outFile;

        [OneTimeSetUp]
        public void PlugInKeys()
        {
            Environment.SetEnvironmentVariable("YKLIB_STANDIN_KEYS", Ports.ToString());
            Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.Combine(TestContext.CurrentContext.TestDirectory, "asound.conf"));
        }

        [SetUp]
        public void NewOutFile()
        {
            outFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        }

        [TearDown]
        public void DeleteOutFile()
        {
            File.Delete(outFile);
        }

        static void PumpUntil(Func<bool> done)
        {
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.That(DateTime.Now, Is.LessThan(deadline), "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // Runs the window until every port has a message (done or an error), then closes it.
        MainForm Run(params string[] options)
        {
            string file;
            MainForm form = new MainForm(Program.ParseArguments(options.Concat(new[] { "/out:" + outFile }).ToArray(), out file), file);
            form.Show();
            try
            {
                PumpUntil(() => form.ports.Items.Count == Ports
                    && form.ports.Items.Cast<ListViewItem>().All(row => row.SubItems[2].Text != ""));
                Application.DoEvents();
            }
            finally
            {
                form.Close();
            }
            return form;
        }

        DrasaVioKey[] SavedKeys()
        {
            using (FileStream stream = File.OpenRead(outFile))
                return ((DataStoreBucketV1)new XmlSerializer(typeof(DataStoreBucketV1)).Deserialize(stream)).Keys;
        }

        static int SerialOf(CYkLib yk)
        {
            byte[] serial = new byte[4];
            Assert.AreEqual(YKLIB_RC.YKLIB_PROCESSING, yk.readSerialBegin());
            Assert.AreEqual(YKLIB_RC.YKLIB_OK, yk.waitForCompletion((ushort)YubikeyLibDLL.YKLIB_MAX_SERIAL_WAIT, serial, 4));
            return serial[0] << 24 | serial[1] << 16 | serial[2] << 8 | serial[3];
        }

        static int[] Serials()
        {
            CYkLib yk = new CYkLib();
            return Enumerable.Range(0, Ports).Select(i =>
            {
                Assert.AreEqual(YKLIB_RC.YKLIB_OK, yk.openKey((ushort)i));
                try { return SerialOf(yk); }
                finally { yk.closeKey(); }
            }).ToArray();
        }

        [Test]
        public void AddPortsReportsEachPortOnce()
        {
            CYkLib yk = new CYkLib();
            string[] names = Enumerable.Range(0, yk.enumPorts()).Select(i => yk.getPortName((ushort)i)).ToArray();
            var reported = new System.Collections.Generic.List<string>();
            AddPorts addPorts = new AddPorts(yk, new System.Collections.Generic.List<string>(), name => { lock (reported) reported.Add(name); });
            try
            {
                PumpUntil(() => { lock (reported) return reported.Count >= Ports; });
                DateTime more = DateTime.Now.AddSeconds(1);
                PumpUntil(() => DateTime.Now > more);
            }
            finally
            {
                addPorts.Stop();
            }
            Assert.AreEqual(Ports, names.Length);
            CollectionAssert.AreEquivalent(names, reported);
        }

        [Test]
        public void ProgramsDrasaVioOtp()
        {
            Run("/slot1Operation:DrasaVioOtp", "/firstPublicId:7");

            DrasaVioKey[] keys = SavedKeys();
            CollectionAssert.AreEquivalent(Serials(), keys.Select(k => k.SerialNumber));
            CollectionAssert.AreEquivalent(new[] { "070000000000", "080000000000" }, keys.Select(k => k.PublicIdReadable));
            foreach (DrasaVioKey key in keys)
            {
                byte[] publicId = Hex.Decode(key.PublicIdReadable);
                Array.Resize(ref publicId, 16);
                using (MD5 md5 = MD5.Create())
                    Assert.AreEqual(Hex.Encode(md5.ComputeHash(publicId)), key.PublicId);
            }
        }

        [Test]
        public void ProgramsDrasaVioChallengeResponse()
        {
            Run("/slot1Operation:DrasaVioCR");

            DrasaVioKey[] keys = SavedKeys();
            byte[] challenge = Encoding.ASCII.GetBytes("challenge");
            CYkLib yk = new CYkLib();
            for (ushort port = 0; port < Ports; port++)
            {
                Assert.AreEqual(YKLIB_RC.YKLIB_OK, yk.openKey(port));
                DrasaVioKey key = keys.Single(k => k.SerialNumber == SerialOf(yk));
                byte[] response = new byte[20];
                Assert.AreEqual(YKLIB_RC.YKLIB_PROCESSING, yk.writeChallengeBegin((byte)YubikeyLibDLL.YKLIB_FIRST_SLOT, YKLIB_CHAL_MODE.YKLIB_CHAL_HMAC, challenge, (uint)challenge.Length));
                Assert.AreEqual(YKLIB_RC.YKLIB_OK, yk.waitForCompletion((ushort)YubikeyLibDLL.YKLIB_MAX_CHAL_WAIT, response, 20));
                yk.closeKey();
                using (HMACSHA1 hmac = new HMACSHA1(Hex.Decode(key.ChallengeSecret)))
                    Assert.AreEqual(hmac.ComputeHash(challenge), response);
            }
        }

        [Test]
        public void SavesEveryKeyOfTheRunOverTheOutFile()
        {
            File.WriteAllText(outFile, "keys of an earlier run");

            MainForm form = Run("/slot1Operation:DrasaVioOtp", "/slot2Operation:DrasaVioOtp");

            // Two DrasaVio OTP slots make two keys on each port.
            CollectionAssert.AreEquivalent(Serials().Concat(Serials()), SavedKeys().Select(k => k.SerialNumber));
            Assert.AreEqual("Exported 4 keys.", form.status.Text);
        }

        [Test]
        public void RefusesAMalformedArgument()
        {
            string file;
            ArgumentException x = Assert.Throws<ArgumentException>(() => Program.ParseArguments(new[] { "slot1Operation:Clear" }, out file));
            Assert.AreEqual("Invalid argument format: slot1Operation:Clear", x.Message);
        }

        [Test]
        public void YubicoOtpEndsInErrorWithItsMessage()
        {
            MainForm form = Run("/slot1Operation:YubicoOtp");

            foreach (ListViewItem row in form.ports.Items)
            {
                Assert.AreEqual("ERROR", row.SubItems[1].Text);
                Assert.AreEqual("Yubico OTP programming is not supported", row.SubItems[2].Text);
            }
        }

        [Test]
        public void AccessCodeGuardsTheSlotAndClearEmptiesIt()
        {
            Run("/slot1Operation:DrasaVioOtp", "/accessCodeNew:010203040506");

            MainForm refused = Run("/slot1Operation:DrasaVioOtp", "/accessCodeOld:0a0b0c0d0e0f");
            foreach (ListViewItem row in refused.ports.Items)
                Assert.AreEqual("Programming failure", row.SubItems[2].Text);

            MainForm cleared = Run("/slot1Operation:Clear", "/accessCodeOld:010203040506");
            foreach (ListViewItem row in cleared.ports.Items)
                Assert.AreEqual("DONE (remove key)", row.SubItems[2].Text);
            CYkLib yk = new CYkLib();
            STATUS status = new STATUS();
            for (ushort port = 0; port < Ports; port++)
            {
                yk.openKey(port);
                yk.readStatus(status);
                yk.closeKey();
                Assert.AreEqual(YKLIB_RC.YKLIB_NOT_CONFIGURED, yk.isSlotConfigured((byte)YubikeyLibDLL.YKLIB_FIRST_SLOT, status));
            }
        }
    }
}
