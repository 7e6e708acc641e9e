namespace Melvator.DrasaVio.Protocol
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Cryptography;
    using ByteUtil = Melvator.Util.ByteUtil;
    using CryptoUtil = Melvator.Security.CryptoUtil;

    /// <summary>
    /// Extends the base DrasaVio protocol by providing HMAC functionality 
    /// over all messages passed to the protocol methods.
    /// </summary>
    /// <remarks>
    /// Initialize() is responsible for setting the registry parts of this protocol up.
    /// It generates a secure HMAC key and stores it in the registry for use by subsequent
    /// calls to ReadMessage and WriteMessage.
    /// </remarks>
    public class SecureDrasaVioProtocol : DrasaVioProtocol<DrasaVioMessage>, Configuration.IConfigurable
    {
        /// <summary>
        /// Messages are unsigned until Initialize runs or HMACKey is set; the constructor starts
        /// with an empty key.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SecureDrasaVioProtocol));
        private byte[] hmacKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecureDrasaVioProtocol"/> class.
        /// </summary>
        public SecureDrasaVioProtocol()
        {
            this.hmacKey = new byte[0];
        }

        /// <summary>
        /// HMAC core key.
        /// </summary>
        public byte[] HMACKey
        {
            get
            {
                return this.hmacKey;
            }

            set
            {
                this.hmacKey = value;
            }
        }

        public virtual void Configure(Configuration.IConfiguration config)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            // The registry ACL is computed before the key is generated so that the key is written
            // under restricted security from the start.
            RegistrySecurity regsec = Melvator.DrasaVio.AccessControl.RegistryAccessControl.GetSecureRegistrySecurity();

            log.Debug("Regenerating protocol security parameters.");
            // A new 512-byte key is generated on every call, so each Initialize invalidates any
            // key the other side has already loaded.
            byte[] key = CryptoUtil.GetRandomBytes(512);

            log.Debug("Writing protocol security configuration.");

            using (Microsoft.Win32.RegistryKey psecKey =
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey(
                    @"Software\Melvator Software\DrasaVio\ProtocolSecurity",
                    Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree,
                    regsec))
            {
                // Stored as a binary value under the local machine hive; the process needs write
                // access to that hive.
                psecKey.SetValue("HMACKey", key, Microsoft.Win32.RegistryValueKind.Binary);
            }

            // The in-memory key is replaced only after the registry write succeeds, so a failed
            // write leaves the old key in use.
            this.hmacKey = key;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "We'll return this memory stream instance, so we can't dispose of it before we return it.")]
        [SuppressMessage("Microsoft.Reliability", "CA2202", Justification = "The memory stream returned can be legitimately disposed twice.")]  
        public override DrasaVioMessage ReadMessage(Stream stream)
        {
            log.Debug("Reading base stream.");
            // The outer message must be a plain container holding only the secure wrapper.
            DrasaVioMessage m = base.ReadMessage(stream);

            log.Debug("Checking received message for sanity.");
            // Ensure we got the right type of message.
            if (m.SecureMessage == null)
            {
                throw new DrasaVioSecureProtocolException(
                    "No secure message found in message.  Are both sides configured for security?");
            }

            // Only the sha256 name is accepted, compared case-insensitively; WriteMessage stores
            // the hash name the HMAC object reports, which must match this.
            if (m.SecureMessage.HMACAlgorithm == null
                || m.SecureMessage.HMACAlgorithm.ToLowerInvariant() != "sha256")
            {
                throw new DrasaVioSecureProtocolException(
                    string.Format("Unsupported HMAC algorithm: {0}",
                                  m.SecureMessage.HMACAlgorithm));
            }

            // An empty HMAC is rejected here so it cannot be compared against a computed hash.
            if (m.SecureMessage.HMAC == null || m.SecureMessage.HMAC.Length == 0)
            {
                throw new DrasaVioSecureProtocolException("Missing HMAC.");
            }

            log.Debug("Computing HMAC on protected message.");

            // Create an HMAC based on the core key, and our algorithm.
            byte[] h;
            // The HMAC is computed over the protected bytes exactly as received, before they are
            // parsed, so nothing is deserialized until the signature matches.
            using (HMAC hmac = new HMACSHA256(this.hmacKey))
            {
                h = hmac.ComputeHash(m.SecureMessage.ProtectedMessage);
            }
                
            if(log.IsDebugEnabled)
            {
                log.DebugFormat("Comparing HMACs. Computed: {0} Received: {1}", 
                    ByteUtil.ToSafeHexString(h),
                    ByteUtil.ToSafeHexString(m.SecureMessage.HMAC));
            }

            // A mismatch throws a dedicated exception type so callers can tell a bad signature
            // from a malformed stream.
            if (!ByteUtil.AreEqual(h, m.SecureMessage.HMAC))
            {
                throw new IncorrectHMACException();
            }

            log.Debug("HMAC verified.  Reading protected message.");

            // Strip away the secure message container, process normally.
            return base.ReadMessage(new MemoryStream(m.SecureMessage.ProtectedMessage));
        }

        /// <summary>
        /// Serializes the message once through an HMAC CryptoStream, which captures the protected
        /// bytes and signs them in a single pass.
        /// </summary>
        public override void WriteMessage(Stream stream, DrasaVioMessage message)
        {
            DrasaVioSecureMessage m = new DrasaVioSecureMessage();
            MemoryStream ms = new MemoryStream();

            using (HMAC hmac = new HMACSHA256(this.hmacKey))
            {
                // Disposing the CryptoStream finalizes the hash; Hash is only available after this
                // block ends.
                using (CryptoStream cs = new CryptoStream(ms, hmac, CryptoStreamMode.Write))
                {
                    base.WriteMessage(cs, message);
                }

                m.HMACAlgorithm = hmac.HashName;
                m.HMAC = hmac.Hash;
                // The MemoryStream is already closed by the CryptoStream, but ToArray still works
                // on a closed MemoryStream.
                m.ProtectedMessage = ms.ToArray();
            }

            // Place it in a wrapping secure message.
            DrasaVioMessage sm = new DrasaVioMessage();
            sm.SecureMessage = m;

            // The signed payload is wrapped in a new outer message, so the receiver parses the
            // stream twice.
            base.WriteMessage(stream, sm);
        }
    }
}
