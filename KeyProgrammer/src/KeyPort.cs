/*
 * Drives one key port through a background polling loop that detects a key, programs its two slots
 * according to the chosen operations, saves the resulting records and waits for the key to be
 * removed. Program starts a BackgroundWorker running ProgramLoop, which polls GetKeyState with a
 * 200 ms pause between passes. The loop publishes changes by copying them into the shared state
 * and message fields under lock(this) and calling ReportProgress, and ProgressChanged then passes
 * a snapshot to the StateChanged callback. Stop signals the loop and pumps Windows Forms messages
 * until Stopped, the completion handler, marks the port READY again. A semaphore shared through
 * Arguments counts finished ports, and the port that brings the count to totalPorts plays a beep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.ComponentModel;

namespace KeyProgrammer
{
    class KeyPort
    {
        /// <summary>
        /// Port name passed to CYkLib.openKey on each poll and before programming.
        /// </summary>
        string portName;
        /// <summary>
        /// Worker of the current run; Program disposes it and replaces it on each start.
        /// </summary>
        BackgroundWorker bw;
        /// <summary>
        /// Last published state, shared between the worker and ProgressChanged and guarded by
        /// lock(this). ProgramLoop replaces the reference rather than editing it, except when an
        /// exception marks it ERROR.
        /// </summary>
        StateAndStatus state;
        StateChanged stateChanged;
        /// <summary>
        /// Opaque value handed back unchanged to the StateChanged callback.
        /// </summary>
        object context;
        /// <summary>
        /// Refers to the nested KeyPort.Arguments, which hides KeyProgrammer.Arguments inside this
        /// class; it is passed to the worker as its argument.
        /// </summary>
        Arguments args;

        /// <summary>
        /// Snapshot of one poll: the derived state, the raw status block and the per-slot results
        /// of isSlotConfigured.
        /// </summary>
        public class StateAndStatus
        {
            public States state;
            /// <summary>
            /// Indexed by slot number, so slot[1] and slot[2] hold slots 1 and 2, and slot[0] keeps
            /// its initial value. ProgramLoop relies on this indexing when clearing a slot.
            /// </summary>
            public YKLIB_RC[] slot;
            public STATUS status;

            public StateAndStatus()
            {
                status = new STATUS();
                state = States.NONE;
                slot = new YKLIB_RC[3];
                slot[0] = YKLIB_RC.YKLIB_INVALID_PARAMETER;
                slot[1] = YKLIB_RC.YKLIB_INVALID_PARAMETER;
                slot[2] = YKLIB_RC.YKLIB_INVALID_PARAMETER;
            }
        }

        /// <summary>
        /// Settings for one run, read by the worker thread. An access code counts only when it is
        /// exactly YubikeyLibDLL.ACC_CODE_SIZE bytes long; any other length leaves the new code
        /// unset or writes without the old one.
        /// </summary>
        public class Arguments
        {
            public SaveKey sk;
            public KeyOperation slot1Operation;
            public KeyOperation slot2Operation;
            /// <summary>
            /// Length of the public id written to the key; it is cast to byte for CONFIG.fixedSize,
            /// so values above 255 wrap.
            /// </summary>
            public uint publicIdBytes;
            public bool randomPublicId;
            /// <summary>
            /// Consulted only when randomPublicId is false, once for each OTP slot programmed.
            /// </summary>
            public GetNextPublicID getID;
            /// <summary>
            /// Released once for each key that finishes programming and reacquired once that key is
            /// removed; see ProgramLoop.
            /// </summary>
            public Semaphore sem;
            /// <summary>
            /// Compared against the count returned by sem.Release to detect the last port
            /// finishing.
            /// </summary>
            public int totalPorts;
            public byte[] accessCodeOld;
            public byte[] accessCodeNew;
            /// <summary>
            /// Cast to byte when copied into CONFIG.cfgFlags, so only the low 8 bits are written;
            /// postOTPAction is likewise cast to byte for tktFlags.
            /// </summary>
            public int otpConfigFlags;
            public int postOTPAction;

            public Arguments() { }
        }

        /// <summary>
        /// Invoked on the worker thread with each finished record, after its serial number is set.
        /// </summary>
        public delegate void SaveKey(Melvator.DrasaVio.DataStore.DrasaVioKey newKey);
        /// <summary>
        /// Invoked on the worker thread; its value is converted to bytes and cut or padded to
        /// publicIdBytes.
        /// </summary>
        public delegate ulong GetNextPublicID();

        /// <summary>
        /// Marked as flags so that ProgramLoop can test a state against a mask of allowed states;
        /// GetKeyState assigns single values.
        /// </summary>
        [Flags]
        public enum States : uint
        {
            NONE = 0x00000000,
            READY = 0x00000001,
            NO_KEY = 0x00000002,
            KEY_UNPROGRAMMED = 0x00000004,
            KEY_PROGRAMMED = 0x00000008,
            ERROR = 0x0000010,
        }
        /// <summary>
        /// Raised from ProgressChanged with a snapshot of state and message taken under lock.
        /// </summary>
        public delegate void StateChanged(object Context, StateAndStatus s, string message);


        /// <summary>
        /// Returns rc for OK and PROCESSING, and for UNSUPPORTED_FEATURE only when
        /// unsupportedMeansNoKey is true. Every other code throws an Exception naming the code, or
        /// "(Unknown result)" for codes not listed. Callers use it both to check library calls and,
        /// with a fixed code, to raise an error on purpose.
        /// </summary>
        YKLIB_RC continueUnlessError(YKLIB_RC rc, bool unsupportedMeansNoKey = false)
        {
            string rcs = "(Unknown result)";
            switch (rc)
            {
                case YKLIB_RC.YKLIB_OK:
                case YKLIB_RC.YKLIB_PROCESSING:
                    return rc;
                case YKLIB_RC.YKLIB_UNSUPPORTED_FEATURE:
                    if (unsupportedMeansNoKey)
                    {
                        return rc;
                    }
                    else
                        rcs = "YKLIB_UNSUPPORTED_FEATURE";
                    break;

                case YKLIB_RC.YKLIB_FAILURE: rcs = "YKLIB_FAILURE"; break;
                case YKLIB_RC.YKLIB_NOT_OPENED: rcs = "YKLIB_NOT_OPENED"; break;
                case YKLIB_RC.YKLIB_INVALID_PARAMETER: rcs = "YKLIB_INVALID_PARAMETER"; break;
                case YKLIB_RC.YKLIB_NO_DEVICE: rcs = "YKLIB_NO_DEVICE"; break;
                case YKLIB_RC.YKLIB_MORE_THAN_ONE: rcs = "YKLIB_MORE_THAN_ONE"; break;
                case YKLIB_RC.YKLIB_WRITE_ERROR: rcs = "YKLIB_WRITE_ERROR"; break;
                case YKLIB_RC.YKLIB_INVALID_RESPONSE: rcs = "YKLIB_INVALID_RESPONSE"; break;
                case YKLIB_RC.YKLIB_NOT_COMPLETED: rcs = "YKLIB_NOT_COMPLETED"; break;
                case YKLIB_RC.YKLIB_NOT_CONFIGURED: rcs = "YKLIB_NOT_CONFIGURED"; break;
                case YKLIB_RC.YKLIB_NOT_READY: rcs = "YKLIB_NOT_READY"; break;
                case YKLIB_RC.YKLIB_TIMER_WAIT: rcs = "YKLIB_TIMER_WAIT"; break;
            }

            throw new Exception("Error result: " + rcs);
        }

        /// <summary>
        /// Library handle shared by GetKeyState and ProgramLoop; each of them opens the key, uses
        /// it and closes it again.
        /// </summary>
        CYkLib yk = new CYkLib();
        /// <summary>
        /// Set by Stop. The loop tests it with WaitOne(0) after each pass, and being an
        /// AutoResetEvent it is reset by that test.
        /// </summary>
        AutoResetEvent stop = new AutoResetEvent(false);
        /// <summary>
        /// Set by Stopped when the worker completes and reset by Program; Stop waits on it.
        /// </summary>
        ManualResetEvent stopped = new ManualResetEvent(false);
        /// <summary>
        /// Message published together with state; ProgramLoop compares it with its local message to
        /// decide whether to report.
        /// </summary>
        string message = "";

        /// <summary>
        /// Starts in READY so that the first Program call launches the worker.
        /// </summary>
        public KeyPort(string portName, StateChanged sc, object context, Arguments a)
        {
            this.args = a;
            this.portName = portName;
            this.stateChanged = sc;
            this.context = context;

            state = new StateAndStatus();
            state.state = States.READY;
        }

        /// <summary>
        /// Runs only from READY. It moves the state to NO_KEY first so that calls made while the
        /// worker runs fall through, and Stopped sets READY again. The worker receives args as its
        /// argument.
        /// </summary>
        public void Program()
        {
            if (state.state == States.READY)
            {
                lock (this)
                {
                    state.state = States.NO_KEY;
                }
                if (bw != null)
                    bw.Dispose();
                bw = new BackgroundWorker();
                bw.WorkerReportsProgress = true;
                bw.DoWork += new DoWorkEventHandler(ProgramLoop);
                bw.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Stopped);
                // Reset so that a Stop after this start waits for this run's completion rather
                // than an earlier one.
                stopped.Reset();
                bw.RunWorkerAsync(args);
            }
        }

        /// <summary>
        /// Returns only once Stopped has set stopped. When Program was called on the UI thread,
        /// RunWorkerCompleted is posted back to that thread, so the wait pumps messages with
        /// DoEvents every 50 ms instead of blocking it.
        /// </summary>
        public void Stop()
        {
            stop.Set();

            while (!stopped.WaitOne(50))
                System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Copies the fields under lock and calls the callback outside it, so the worker is not
        /// kept waiting on the lock while the callback runs. The percentage passed to
        /// ReportProgress is not used.
        /// </summary>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            StateAndStatus s;
            string message;
            object context;
            lock (this)
            {
                s = state;
                message = this.message;
                context = this.context;
            }

            stateChanged(context, s, message);
        }

        /// <summary>
        /// Makes Program usable again, then releases Stop.
        /// </summary>
        private void Stopped(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this) state.state = States.READY;
            stopped.Set();
        }

        /// <summary>
        /// Opens the key for one poll and classifies it. An open that returns NO_DEVICE or FAILURE
        /// means NO_KEY. While the published state is ERROR, the key is only closed and ERROR is
        /// returned, so an error stays shown until the key is removed. Otherwise the results for
        /// slots 1 and 2 decide: any zero result means KEY_PROGRAMMED, else any NOT_CONFIGURED
        /// means KEY_UNPROGRAMMED, else it throws. For example, NOT_CONFIGURED with zero gives
        /// KEY_PROGRAMMED, because zero is checked first.
        /// </summary>
        private StateAndStatus GetKeyState()
        {
            StateAndStatus r = new StateAndStatus();

            YKLIB_RC rc = yk.openKey(portName);
            if (rc == YKLIB_RC.YKLIB_NO_DEVICE || rc == YKLIB_RC.YKLIB_FAILURE)
            //no key
            {
                r.state = States.NO_KEY;
                return r;
            }

            StateAndStatus currentState;
            lock (this) currentState = state;
            if (currentState.state == States.ERROR)
            {
                yk.closeKey();
                r.state = currentState.state;
                return r;
            }

            try
            {
                // Throws for any open result other than OK or PROCESSING; from here the finally
                // closes the key on every path.
                continueUnlessError(rc);

                rc = yk.readStatus(r.status);
                if (rc == YKLIB_RC.YKLIB_NO_DEVICE || rc == YKLIB_RC.YKLIB_FAILURE || rc == YKLIB_RC.YKLIB_UNSUPPORTED_FEATURE)
                //no key
                {
                    r.state = States.NO_KEY;
                    return r;
                }

                // Library slot indexes 0 and 1 fill slot[1] and slot[2].
                r.slot[1] = yk.isSlotConfigured(0, r.status);
                r.slot[2] = yk.isSlotConfigured(1, r.status);

                if (r.slot[1] == YKLIB_RC.YKLIB_UNSUPPORTED_FEATURE || r.slot[2] == YKLIB_RC.YKLIB_UNSUPPORTED_FEATURE)
                {
                    // Forces a throw, since continueUnlessError is called here without
                    // unsupportedMeansNoKey.
                    continueUnlessError(YKLIB_RC.YKLIB_UNSUPPORTED_FEATURE);
                }

                if (r.slot[1] == 0 || r.slot[2] == 0)
                {
                    //at least one slot is programmed
                    r.state = States.KEY_PROGRAMMED;
                    return r;
                }
                else if (r.slot[1] == YKLIB_RC.YKLIB_NOT_CONFIGURED || r.slot[2] == YKLIB_RC.YKLIB_NOT_CONFIGURED)
                {
                    r.state = States.KEY_UNPROGRAMMED;
                    return r;
                }

                // Throws on the first failing slot code. If both codes pass, the INVALID_RESPONSE
                // call throws anyway, so this block is left only by a return or an exception.
                continueUnlessError(r.slot[1]);
                continueUnlessError(r.slot[2]);
                continueUnlessError(YKLIB_RC.YKLIB_INVALID_RESPONSE);
                //will throw
            }
            finally
            {
                yk.closeKey();
            }

            r.state = States.READY;
            return r;
        }

        string PackString(byte[] bytes)
        {
            return null;
        }

        /// <summary>
        /// Polls readStatus every 50 ms while the key reports NOT_READY, with no limit on attempts,
        /// and returns the last status with its result code in rc.
        /// </summary>
        STATUS WaitForReady(out YKLIB_RC rc)
        {
            STATUS val = new STATUS();
            rc = yk.readStatus(val);
            while (rc == YKLIB_RC.YKLIB_NOT_READY)
            {
                Thread.Sleep(50);
                rc = yk.readStatus(val);
            }
            return val;
        }

        /// <summary>
        /// Worker body. Each pass reads the published state and message, polls the key, and first
        /// publishes any difference, skipping to the next pass without the 200 ms sleep; a key is
        /// therefore acted on only after two consecutive polls agree. allowedStates selects what
        /// the loop waits for: an unprogrammed or programmed key at first, then only NO_KEY after
        /// programming or an error, so each inserted key is programmed once.
        /// </summary>
        private void ProgramLoop(object sender, DoWorkEventArgs e)
        {
            Arguments args = e.Argument as Arguments;
            SaveKey sk = args.sk;

            BackgroundWorker bw = sender as BackgroundWorker;
            States allowedStates = States.KEY_UNPROGRAMMED | States.KEY_PROGRAMMED;

            string messageLocal = "";
            // True while this port holds a semaphore count. It starts true, becomes false after
            // Release when a key is done, and WaitOne makes it true again when the key is removed.
            bool semaphoreOK = true;

            do
            {
                try
                {
                    StateAndStatus internalState;
                    string internalMessage = "";
                    lock (this)
                    {
                        internalState = state;
                        internalMessage = message;
                    }

                    StateAndStatus newState = GetKeyState();
                    // A changed message alone also counts, so the DONE text and the cleared
                    // message after removal are reported even though the state stays the same.
                    if (newState.state != internalState.state || messageLocal != internalMessage)
                    //state changed
                    {
                        lock (this)
                        {
                            state = newState;
                            message = messageLocal;
                        }
                        bw.ReportProgress(0);
                        // In a do-while loop, continue jumps to the stop test, so the sleep at the
                        // end of the body is skipped.
                        continue;
                    }

                    if ((newState.state & allowedStates) != 0)
                    {

                        // Reachable only once allowedStates includes NO_KEY, that is, after a key
                        // was finished or failed.
                        if (newState.state == States.NO_KEY)//no key attached
                        {
                            allowedStates = States.KEY_UNPROGRAMMED | States.KEY_PROGRAMMED;
                            messageLocal = "";
                            if (!semaphoreOK)
                            {
                                args.sem.WaitOne();
                                semaphoreOK = true;
                            }
                            continue;
                        }
                        else if (newState.state == States.KEY_UNPROGRAMMED || newState.state == States.KEY_PROGRAMMED)
                        {
                            // The key stays open across both slot writes and the serial read; the
                            // finally below closes it.
                            continueUnlessError(yk.openKey(portName));
                            int totalFinished = 0;
                            try
                            {
                                // keyChanged becomes true when any slot gets a new CONFIG and
                                // triggers the serial read and save. secondSlotDirty marks that
                                // slot 1 used newKeys[0] for OTP data.
                                bool keyChanged = false;
                                bool secondSlotDirty = false;
                                // Holds at most two records: slot 1 and any challenge-response
                                // setup share newKeys[0], and newKeys[1] is created only for a
                                // second OTP slot.
                                var newKeys = new Melvator.DrasaVio.DataStore.DrasaVioKey[2];
                                newKeys[0] = new Melvator.DrasaVio.DataStore.DrasaVioKey();

                                for (uint slot = 1; slot <= 2; ++slot)
                                {
                                    KeyOperation op = slot == 1 ? args.slot1Operation : args.slot2Operation;
                                    int slotNumber = slot == 1 ? YubikeyLibDLL.YKLIB_FIRST_SLOT : YubikeyLibDLL.YKLIB_SECOND_SLOT;

                                    CONFIG cfg = null;
                                    bool doOp = true;

                                    switch (op)
                                    {
                                        case KeyOperation.Nothing:
                                            doOp = false;
                                            break;
                                        case KeyOperation.DrasaVioOtp:
                                            {
                                                // For example, slot 1 Nothing with slot 2 OTP writes
                                                // to newKeys[0]; with both slots OTP, slot 1 goes to
                                                // newKeys[0] and slot 2 to newKeys[1].
                                                ushort keyIndex = 0;
                                                if (slot == 1)
                                                    secondSlotDirty = true;
                                                else if (secondSlotDirty)
                                                {
                                                    newKeys[1] = new Melvator.DrasaVio.DataStore.DrasaVioKey();
                                                    keyIndex = 1;
                                                }

                                                cfg = new CONFIG();
                                                // The new access code is written only when it is
                                                // exactly ACC_CODE_SIZE bytes long; otherwise
                                                // cfg.accCode is left as CONFIG sets it.
                                                if (args.accessCodeNew.Length == YubikeyLibDLL.ACC_CODE_SIZE)
                                                {
                                                    cfg.accCode = args.accessCodeNew;
                                                }
                                                byte[] key = Melvator.Security.CryptoUtil.GetRandomBytes(YubikeyLibDLL.KEY_SIZE);
                                                cfg.key = key;

                                                byte[] _public;
                                                if (args.randomPublicId)
                                                    _public = Melvator.Security.CryptoUtil.GetRandomBytes((int)args.publicIdBytes);
                                                else
                                                {
                                                    // The library id bytes are cut or padded to
                                                    // publicIdBytes by CloneAndResize.
                                                    ulong pid = args.getID();

                                                    _public = Melvator.Util.ByteUtil.CloneAndResize(Melvator.Util.ByteUtil.GetBytes(pid), (int)args.publicIdBytes);
                                                }
                                                cfg.fixedSize = (byte)args.publicIdBytes;
                                                cfg._fixed = _public;


                                                byte[] _private = Melvator.Security.CryptoUtil.GetRandomBytes(YubikeyLibDLL.UID_SIZE);
                                                cfg.uid = _private;

                                                cfg.tktFlags = (byte)args.postOTPAction;
                                                cfg.cfgFlags = (byte)args.otpConfigFlags;
                                                cfg.extFlags = (byte)(YubikeyLibDLL.EXTFLAG_SERIAL_API_VISIBLE | YubikeyLibDLL.EXTFLAG_SERIAL_BTN_VISIBLE);

                                                // The stored record keeps the AES key encrypted
                                                // under an AesKey built from the public id resized
                                                // to 16 bytes. It identifies the key by an MD5 hash
                                                // string of that same 16-byte id, alongside hex
                                                // forms of the public id and the private uid.
                                                var aes = new Melvator.Security.AesKey(Melvator.Util.ByteUtil.CloneAndResize(_public, 16));
                                                newKeys[keyIndex].AesKey = Melvator.Util.ByteUtil.ToSafeHexString(Melvator.Security.CryptoUtil.EncryptAes(key, aes));
                                                newKeys[keyIndex].PublicIdReadable = Melvator.Util.ByteUtil.ToSafeHexString(_public);
                                                newKeys[keyIndex].PublicId = Melvator.Security.CryptoUtil.ComputeMd5HashString(Melvator.Util.ByteUtil.CloneAndResize(_public, 16));
                                                newKeys[keyIndex].SecretId = Melvator.Util.ByteUtil.ToSafeHexString(_private);
                                                newKeys[keyIndex].Timestamp = 0;
                                                newKeys[keyIndex].OtpCounter = 0;
                                            }
                                            break;
                                        case KeyOperation.DrasaVioCR:
                                            {
                                                cfg = new CONFIG();
                                                if (args.accessCodeNew.Length == YubikeyLibDLL.ACC_CODE_SIZE)
                                                {
                                                    cfg.accCode = args.accessCodeNew;
                                                }
                                                // Uses twenty random bytes: the first KEY_SIZE
                                                // become cfg.key and the next four start the uid,
                                                // whose last two bytes come from the zeroed ctr. The
                                                // copies need KEY_SIZE + 4 to be at most 20 and
                                                // UID_SIZE to be at least 6. All 20 bytes are saved
                                                // as ChallengeSecret.
                                                byte[] key = Melvator.Security.CryptoUtil.GetRandomBytes(20);
                                                byte[] ctr = new byte[2];

                                                var nkey = new byte[YubikeyLibDLL.KEY_SIZE];
                                                Array.Copy(key, nkey, YubikeyLibDLL.KEY_SIZE);
                                                cfg.key = nkey;
                                                var uid = new byte[YubikeyLibDLL.UID_SIZE];
                                                Array.Copy(key, YubikeyLibDLL.KEY_SIZE, uid, 0, 4);
                                                Array.Copy(ctr, 0, uid, 4, 2);
                                                cfg.uid = uid;
                                                cfg.tktFlags = (byte)YubikeyLibDLL.TKTFLAG_CHAL_RESP;
                                                cfg.cfgFlags = (byte)(YubikeyLibDLL.CFGFLAG_CHAL_HMAC | YubikeyLibDLL.CFGFLAG_HMAC_LT64);
                                                cfg.extFlags = (byte)(YubikeyLibDLL.EXTFLAG_SERIAL_API_VISIBLE | YubikeyLibDLL.EXTFLAG_SERIAL_BTN_VISIBLE);

                                                // Always stored in newKeys[0], whatever the slot.
                                                newKeys[0].ChallengeSecret = Melvator.Util.ByteUtil.ToSafeHexString(key);
                                            }
                                            break;
                                        case KeyOperation.YubicoOtp:
                                            // The exception is caught by the loop and shown as an
                                            // error for this key.
                                            throw new NotSupportedException("Yubico OTP programming is not supported");
                                        case KeyOperation.ScanCode:
                                            // Writes a one-byte fixed part with the short-ticket
                                            // flag, and no key or uid.
                                            cfg = new CONFIG();
                                            if (args.accessCodeNew.Length == YubikeyLibDLL.ACC_CODE_SIZE)
                                            {
                                                cfg.accCode = args.accessCodeNew;
                                            }
                                            cfg._fixed = Melvator.YubiAuth.Hex.Decode("19");
                                            cfg.fixedSize = 1;
                                            cfg.cfgFlags = (byte)YubikeyLibDLL.CFGFLAG_SHORT_TICKET;
                                            cfg.extFlags = (byte)(YubikeyLibDLL.EXTFLAG_SERIAL_API_VISIBLE | YubikeyLibDLL.EXTFLAG_SERIAL_BTN_VISIBLE);
                                            break;
                                    }

                                    // KeyOperation.Clear has no case above, so it reaches here
                                    // with cfg null and doOp true, and writes no configuration to
                                    // the slot.
                                    if (doOp)
                                    {
                                        bool expectInvalidCommand = false;
                                        YKLIB_RC succ;
                                        if (cfg != null)
                                        {
                                            keyChanged = true;
                                            // Every write with a CONFIG must raise the programming
                                            // sequence number.
                                            expectInvalidCommand = true;
                                            if (args.accessCodeOld.Length == YubikeyLibDLL.ACC_CODE_SIZE)
                                                succ = continueUnlessError(yk.writeConfigBegin((byte)slotNumber, cfg, args.accessCodeOld));
                                            else
                                                succ = continueUnlessError(yk.writeConfigBegin((byte)slotNumber, cfg));

                                        }
                                        else
                                        {
                                            // Clearing is expected to raise the sequence number
                                            // only when GetKeyState did not report the slot as
                                            // NOT_CONFIGURED; newState.slot is indexed by slot 1
                                            // or 2.
                                            if (newState.slot[slot] != YKLIB_RC.YKLIB_NOT_CONFIGURED)
                                                expectInvalidCommand = true;
                                            if (args.accessCodeOld.Length == YubikeyLibDLL.ACC_CODE_SIZE)
                                                succ = continueUnlessError(yk.writeConfigBegin((byte)slotNumber, null, args.accessCodeOld));
                                            else
                                                succ = continueUnlessError(yk.writeConfigBegin((byte)slotNumber));
                                        }

                                        // A PROCESSING start is awaited for up to twice
                                        // YKLIB_MAX_WRITE_WAIT, in the library's units.
                                        if (succ == YKLIB_RC.YKLIB_PROCESSING)
                                            continueUnlessError(yk.waitForCompletion((ushort)(YubikeyLibDLL.YKLIB_MAX_WRITE_WAIT * 2)));

                                        YKLIB_RC ec;
                                        STATUS tmpStatus = WaitForReady(out ec);
                                        continueUnlessError(ec);
                                        // Compares against the status seen before this write.
                                        if (expectInvalidCommand && tmpStatus.pgmSeq == newState.status.pgmSeq)//slot was programmed, but sequence number doesn't increment
                                            throw new Exception("Programming failure");
                                        // Keeps the new status so that slot 2 is compared against
                                        // the sequence number left by slot 1. For example, if slot
                                        // 1 moves it from 3 to 4, slot 2 must move it past 4.
                                        newState.status = tmpStatus;
                                    }

                                }

                                if (keyChanged)
                                {
                                    continueUnlessError(yk.readSerialBegin());
                                    byte[] response = new byte[4];
                                    continueUnlessError(yk.waitForCompletion((ushort)YubikeyLibDLL.YKLIB_MAX_SERIAL_WAIT, response, 4));
                                    // Reversed before BitConverter, which reads in machine order.
                                    // On a little-endian machine, bytes 00 01 E2 40 become 40 E2
                                    // 01 00 and give 0x0001E240, or 123456, so the first byte
                                    // received is the most significant.
                                    Array.Reverse(response);
                                    newKeys[0].SerialNumber = BitConverter.ToInt32(response, 0);
                                    // The callback runs on this worker thread. Records are saved
                                    // only when some slot received a CONFIG, so a run that only
                                    // clears saves nothing.
                                    sk(newKeys[0]);
                                    if (newKeys[1] != null)
                                    {
                                        newKeys[1].SerialNumber = BitConverter.ToInt32(response, 0);
                                        sk(newKeys[1]);
                                    }
                                }

                                // Release returns the count from before this release, so a value
                                // of totalPorts - 1 means this release brought the count to
                                // totalPorts. For example, the third finished port of three sees 2
                                // and plays the beep.
                                totalFinished = args.sem.Release();
                                semaphoreOK = false;
                                if (totalFinished == args.totalPorts - 1)
                                {
                                    System.Media.SystemSounds.Beep.Play();
                                }
                            }
                            finally
                            {
                                yk.closeKey();
                            }

                            // Waits for removal before programming again; the new message differs
                            // from the published one and is reported on the next pass.
                            allowedStates = States.NO_KEY;
                            messageLocal = "DONE (remove key)";
                        }
                    }                    
                }
                catch (Exception x)
                {
                    // Any failure, including a failed write or an unsupported operation, leaves
                    // the port in ERROR until the key is removed, because GetKeyState keeps
                    // returning ERROR and ERROR is not in NO_KEY.
                    allowedStates = States.NO_KEY;

                    lock (this)
                    {
                        message = x.Message;
                        messageLocal = message;
                        // Edits the shared object in place. Setting messageLocal to the same text
                        // keeps the next pass from treating the message as changed.
                        state.state = States.ERROR;
                    }
                    bw.ReportProgress(0);
                }

                // The stop test uses WaitOne(0), so it never blocks, and a set stop ends the loop
                // after the current pass.
                Thread.Sleep(200);
            }
            while (!stop.WaitOne(0));

            e.Result = true;
        }
    }
}
