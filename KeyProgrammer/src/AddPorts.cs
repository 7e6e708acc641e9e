/*
 * Polls a device library on a background worker for port names and passes each newly seen name to
 * a callback. The constructor copies the caller's list of known names, wires the worker's events
 * and starts polling at once. Every 200 ms the worker enumerates ports, reads names by index until
 * a read fails, and reports names not yet seen through the progress event. Stop sets the shared
 * stop event, then pumps messages until the completion handler sets the stopped event.
 */
namespace KeyProgrammer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Forms;

    public class AddPorts
    {
        private BackgroundWorker bw;

        public AddPorts(CYkLib yk, List<string> existingPortNames, AddPort addPort)
        {
            this.addPort = addPort;

            bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);

            Arguments a = new Arguments();
            a.yk = yk;
            // The copy lets the worker grow its own list without changing the caller's list.
            a.ExistingPortNames = new List<string>(existingPortNames);
            // The worker shares this event, so Stop can end the loop after the current pass.
            a.stop = stop;
            bw.RunWorkerAsync(a);
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completion fires even when DoWork throws, so Stop is released either way.
            stopped.Set();
        }

        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            addPort(e.UserState as string);
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Arguments a = e.Argument as Arguments;

                CYkLib Yubikey = a.yk;
                
                // Sleep the for the FIRST enum call so we don't kick off a totally useless "YubiKey Next Generation OTP+U2F" program message
                do
                {
                    // The wait comes before each enumeration, and the stop event is tested without
                    // waiting after each pass, so Stop takes effect within about one pass.
                    Thread.Sleep(200);

                    int r = Yubikey.enumPorts();

                    if (r > 0)
                    {
                        UInt16 i = 0;
                        while (true)
                        {
                            // A 260-character null buffer is passed to getPortName, and its
                            // trailing nulls are trimmed afterwards.
                            string name = new string('\0', 260);

                            if (Yubikey.getPortName(i, name, 260) == false)
                                break;

                            string properName = name.TrimEnd('\0');
                            // Empty names and names already seen are skipped, so each port is
                            // reported once.
                            if (properName.Length > 0 && !a.ExistingPortNames.Contains(properName))
                            {
                                // Need to invoke the delegate to add in the other thread.
                                a.ExistingPortNames.Add(properName);
                                bw.ReportProgress(0, properName);
                            }

                            i++;
                        }
                    }

                } while (a.stop.WaitOne(0, false) == false);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            e.Result = true;
        }

        public delegate void AddPort(string portName);
        private AddPort addPort;

        public class Arguments
        {
            public CYkLib yk;
            public List<string> ExistingPortNames;
            public AutoResetEvent stop;
        }

        private AutoResetEvent stop = new AutoResetEvent(false);
        private AutoResetEvent stopped = new AutoResetEvent(false);

        /// <summary>
        /// DoEvents keeps the message loop running while this waits, so queued progress and
        /// completion events can still be delivered to a caller on the UI thread.
        /// </summary>
        public void Stop()
        {
            stop.Set();

            // Wait till the event is actually processed.
            while (stopped.WaitOne(50, false) == false)
                Application.DoEvents();
        }
    }
}
