using System;
using System.Runtime.InteropServices;
using NUnit.Framework;

namespace YubikeyLibNET.Tests
{
    [TestFixture]
    public class YubikeyLibTests
    {
        [Test]
        public void WaitForCompletionReturnsTheTimerValue()
        {
            IntPtr timer = Marshal.AllocHGlobal(2);
            CYkLib yk = new CYkLib();
            try
            {
                Marshal.WriteInt16(timer, -1);
                Assert.AreEqual(YKLIB_RC.YKLIB_OK, yk.openKey(0));
                byte[] serial = new byte[4];
                Assert.AreEqual(YKLIB_RC.YKLIB_PROCESSING, yk.readSerialBegin());
                Assert.AreEqual(YKLIB_RC.YKLIB_OK, yk.waitForCompletion((ushort)YubikeyLibDLL.YKLIB_MAX_SERIAL_WAIT, serial, 4, new SWIGTYPE_p_unsigned_short(timer, false)));
                Assert.AreEqual(0, Marshal.ReadInt16(timer));
            }
            finally
            {
                yk.closeKey();
                Marshal.FreeHGlobal(timer);
            }
        }
    }
}
