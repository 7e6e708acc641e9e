namespace KeyProgrammer
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using Melvator.YubiAuth;

    static class Program
    {
        /// <summary>
        /// Programs the keys plugged in while the window is open. The options are the fields of
        /// KeyPort.Arguments, as /name:value, and /out:FILE for the keys. A malformed option is
        /// shown and nothing is programmed.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            KeyPort.Arguments portArgs;
            string outFile;
            try
            {
                portArgs = ParseArguments(args, out outFile);
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, "KeyProgrammer");
                return 1;
            }

            Application.Run(new MainForm(portArgs, outFile));
            return 0;
        }

        internal static KeyPort.Arguments ParseArguments(string[] args, out string outFile)
        {
            Arguments a = new Arguments(args);
            KeyPort.Arguments p = new KeyPort.Arguments();
            p.slot1Operation = (KeyOperation)Enum.Parse(typeof(KeyOperation), a["slot1Operation"] ?? "DrasaVioOtp");
            p.slot2Operation = (KeyOperation)Enum.Parse(typeof(KeyOperation), a["slot2Operation"] ?? "Nothing");
            p.publicIdBytes = uint.Parse(a["publicIdBytes"] ?? "6");
            p.randomPublicId = a.ContainsKey("randomPublicId");
            // getID runs on the ports' worker threads: each call takes the next ID.
            long lastPublicId = long.Parse(a["firstPublicId"] ?? "1") - 1;
            p.getID = () => (ulong)Interlocked.Increment(ref lastPublicId);
            p.accessCodeOld = Hex.Decode(a["accessCodeOld"] ?? "");
            p.accessCodeNew = Hex.Decode(a["accessCodeNew"] ?? "");
            p.otpConfigFlags = int.Parse(a["otpConfigFlags"] ?? "0");
            p.postOTPAction = int.Parse(a["postOTPAction"] ?? "0");
            outFile = a["out"] ?? "keys.xml";
            return p;
        }
    }
}
