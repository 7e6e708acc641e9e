namespace KeyProgrammer
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;
    using Melvator.DrasaVio.DataStore;

    /// <summary>
    /// One row per port with its state and message, and a status line. Every port found is
    /// programmed with the same arguments; every key programmed in this run is saved to one file.
    /// </summary>
    class MainForm : Form
    {
        internal ListView ports = new ListView();
        internal Label status = new Label();
        KeyPort.Arguments args;
        string outFile;
        AddPorts addPorts;
        List<KeyPort> keyPorts = new List<KeyPort>();
        List<DrasaVioKey> keys = new List<DrasaVioKey>();

        public MainForm(KeyPort.Arguments args, string outFile)
        {
            this.args = args;
            this.outFile = outFile;
            args.sk = SaveKey;
            args.sem = new Semaphore(0, int.MaxValue);

            Text = "KeyProgrammer";
            ClientSize = new System.Drawing.Size(540, 200);
            ports.View = View.Details;
            ports.Dock = DockStyle.Fill;
            ports.Columns.Add("Port", 160);
            ports.Columns.Add("State", 140);
            ports.Columns.Add("Message", 220);
            status.Dock = DockStyle.Bottom;
            Controls.Add(ports);
            Controls.Add(status);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            addPorts = new AddPorts(new CYkLib(), new List<string>(), AddPort);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            addPorts.Stop();
            foreach (KeyPort port in keyPorts)
                port.Stop();
            base.OnFormClosing(e);
        }

        void AddPort(string portName)
        {
            ListViewItem row = ports.Items.Add(portName);
            row.SubItems.Add("");
            row.SubItems.Add("");
            args.totalPorts++;
            KeyPort port = new KeyPort(portName, StateChanged, row, args);
            keyPorts.Add(port);
            port.Program();
        }

        void StateChanged(object context, KeyPort.StateAndStatus s, string message)
        {
            ListViewItem row = (ListViewItem)context;
            row.SubItems[1].Text = s.state.ToString();
            row.SubItems[2].Text = message;
        }

        // Called from the ports' worker threads.
        void SaveKey(DrasaVioKey newKey)
        {
            lock (keys)
            {
                keys.Add(newKey);
                XmlExportOperation export = new XmlExportOperation(outFile, keys);
                export.RunOperation();
                // Posted under the lock, so the status line ends on the latest summary.
                BeginInvoke((MethodInvoker)delegate { status.Text = export.Summary.Message; });
            }
        }
    }
}
