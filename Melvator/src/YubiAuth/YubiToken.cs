using System;
using Melvator.Security;
using System.Security;
using System.Security.Cryptography;

namespace Melvator.YubiAuth
{
    /// <summary>
    /// Represents all of the data transmitted by a Yubikey upon an authentication attempt: the one-time password plus the publicly visible ID.
    /// </summary>
    public sealed class YubiToken : IDisposable
    {
        private ProtectedBytes publicId;
        private ProtectedYubiToken otp;

        /// <summary>
        /// Constructor for a <see cref="Melvator.YubiAuth.YubiToken"/>
        /// </summary>
        /// <param name="unprotectedPublicId">The public portion of the Yubikey OTP. The state of this byte array will not be altered by this constructor.</param>
        /// <param name="unprotectedOtp">The one-time password.</param>
        public YubiToken(byte[] unprotectedPublicId, byte[] unprotectedOtp)
        {
            // The checksum is verified before anything is wrapped, so a bad OTP throws and no
            // protected copies are ever created for it.
            CheckCrc(unprotectedOtp);
            // The false flag marks the input as not yet protected.
            publicId = new ProtectedBytes(unprotectedPublicId, false);
            otp = new ProtectedYubiToken(unprotectedOtp, false);
        }

        public ProtectedBytes PublicId
        {
            get { return publicId; }
        }

        public ProtectedYubiToken OtpData
        {
            get { return otp; }
        }

        /// <summary>
        /// Zero out the OTP and public ID associated with this <see cref="Melvator.YubiAuth.YubiToken"/>.
        /// </summary>
        public void Dispose()
        {
            // The null checks let Dispose run even when the constructor threw partway through.
            if (publicId != null)
            {
                publicId.ZeroOut();
            }

            if (otp != null)
            {
                otp.ZeroOut();
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        // By the design of the Yubico CRC algorithm, CRC-ing the correct output including its checksum produces a fixed residual.
        private void CheckCrc(byte[] bytes)
        {
            // The CRC starts at all ones and runs LSB-first with the reflected polynomial 0x8408,
            // so the bits are shifted right, not left.
            ushort crc = 0xFFFF;
            const ushort okay_residual = 0xF0B8;

            for (int i = 0; i < bytes.Length; i++)
            {
                crc ^= bytes[i];

                for (int j = 0; j < 8; j++)
                {
                    int n = crc & 1;
                    crc >>= 1;

                    if (n != 0)
                    {
                        crc ^= 0x8408;
                    }
                }
            }

            // The stored checksum is included in the loop, so a valid token ends on the fixed
            // residual instead of on zero.
            if (crc != okay_residual)
            {
                throw new YubiCrcFailedException("Token failed CRC check.");
            }
        }
    }



    /// <summary>
    /// Represents a Yubikey OTP upon which certain protections will be imposed during its lifetime.
    /// </summary>
    public class ProtectedYubiToken : ProtectedBytesBase<UnprotectedYubiToken>
    {
        /// <summary>
        /// Constructor for Yubikey OTP with a certain scope.
        /// </summary>
        /// <param name="unprotectedOtp">The unprotected data to use to construct the Yubikey OTP. If the OTP buffer will no longer be used in this way, it will be zeroed out.</param>
        /// <param name="alreadyProtected">If this byte array is already protected and should not be, or is not already and should be.</param>
        public ProtectedYubiToken(byte[] unprotectedOtp, bool alreadyProtected) : base(unprotectedOtp, alreadyProtected)
        {
        }

        /// <summary>
        /// Gets a working copy of the data in the Yubikey OTP.
        /// </summary>
        /// <param name="data">Working copy of the Yubikey OTP.</param>
        protected override void GetWorkingDataInternal(out UnprotectedYubiToken data)
        {
            // The struct copies out the fields it parses and leaves ProtectedData unchanged.
            data = new UnprotectedYubiToken(ProtectedData);
        }
    }

    /// <summary>
    /// An unprotected Yubikey OTP.
    /// </summary>
    public struct UnprotectedYubiToken : IUnprotectedResource
    {
        public ulong uniqueId;
        public ushort sessionCounter;
        public uint timestamp;
        public byte useCounter;
        public ushort random;
        public ushort crc;

        
        /// <summary>
        /// Constructor for an unprotected Yubikey OTP.
        /// </summary>
        /// <param name="b">The byte array from which to construct the unprotected OTP. The state of this byte array will not be changed.</param>
        public UnprotectedYubiToken(byte[] b)
        {
            // Zeroize all of the fields first.
            this.uniqueId = 0;
            this.sessionCounter = 0;
            this.timestamp = 0;
            this.useCounter = 0;
            this.random = 0;
            this.crc = 0;

            // Each field is read big-endian from a byte range whose ends are both inclusive, so
            // bytes 0..5 give a 48-bit id and 6..7 give 16 bits. The OTP buffer must be at least
            // 16 bytes, or indexing throws.
            InitializeField(b, out this.uniqueId, 0, 5);
            InitializeField(b, out this.sessionCounter, 6, 7);
            // Only three bytes are read for the timestamp, so the uint never exceeds 0xFFFFFF.
            InitializeField(b, out this.timestamp, 8, 10);
            // A single byte, so it needs no shifting.
            this.useCounter = b[11];
            InitializeField(b, out this.random, 12, 13);
            InitializeField(b, out this.crc, 14, 15);
        }

        /// <summary>
        /// Convenience method for initializing many of the fields of an UnprotectedYubiToken.
        /// </summary>
        private void InitializeField (byte[] b, out ulong value, int start, int end) {
            int j = 0;
            value = 0;
            for (int i = start; i <= end; i++) {
                // The byte at start lands highest: for start 0, end 5, b[0] shifts left by 40 bits
                // and b[5] by 0.
                value |= (((ulong)(b[i])) << (end - start - j++) * 8);
            }
        }

        /// <summary>
        /// Convenience method for initializing many of the fields of an UnprotectedYubiToken.
        /// </summary>
        private void InitializeField(byte[] b, out ushort value, int start, int end) {
            int j = 0;
            value = 0;
            for (int i = start; i <= end; i++) {
                // The shift runs in int before the cast, so a range wider than two bytes would
                // lose its upper bits; only two-byte ranges are passed here.
                value = (ushort) (value | ((ushort) (b[i] << ((end - start - j++) * 8))));
            }
        }

        /// <summary>
        /// Convenience method for initializing many of the fields of an UnprotectedYubiToken.
        /// </summary>
        private void InitializeField(byte[] b, out uint value, int start, int end) {
            int j = 0;
            value = 0;
            for (int i = start; i <= end; i++) {
                value = value | ((uint) (b[i] << ((end - start - j++) * 8)));
            }
        }

        /// <summary>
        /// Zero out the unprotected data.
        /// </summary>
        public void Dispose()
        {
            // The struct is a value type, so this clears only this copy and none that were made by
            // assignment.
            this.uniqueId = 0;
            this.sessionCounter = 0;
            this.timestamp = 0;
            this.useCounter = 0;
            this.random = 0;
            this.crc = 0;
        }

        /// <summary>
        /// Get a string of the unprotected data, suitable for logging and the like.
        /// </summary>
        /// <returns>A string in which the secret fields are masked.</returns>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder("UnprotectedYubiToken[");
            // Every field is hidden, the public counters included, so the output shows no token
            // data.
            sb.Append("*secret*");
            sb.Append("]");
            return sb.ToString();
        }

        

    }
}
