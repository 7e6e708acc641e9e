/*
 * Holds one serial-numbered pair of key bytes and response bytes plus a public ID hash, as a
 * protobuf-net contract whose four members are all optional on the wire. It is not an
 * IDrasaVioMessageData, so it cannot sit in a DrasaVioMessage directly and has no visitor hook.
 * Its typed Clone passes both byte arrays through CloneUtil.SafeClone and shares the hash string,
 * which is immutable.
 */
namespace Melvator.DrasaVio.Protocol
{
    using System;
    using CloneUtil = Melvator.Util.CloneUtil;

    [ProtoBuf.ProtoContract]
    public class DrasaVioDpapiKeyPair : ICloneable
    {
        private long serialNumber;
        private byte[] encryptedKey;
        private byte[] response;
        private string publicIDHash;
        
        [ProtoBuf.ProtoMember(1, IsRequired = false)]
        public long SerialNumber
        {
            get
            {
                return this.serialNumber;
            }

            set
            {
                this.serialNumber = value;
            }
        }

        [ProtoBuf.ProtoMember(2, IsRequired = false)]
        public byte[] EncryptedKey
        {
            get
            {
                return this.encryptedKey;
            }

            set
            {
                this.encryptedKey = value;
            }
        }

        [ProtoBuf.ProtoMember(3, IsRequired = false)]
        public byte[] Response
        {
            get
            {
                return this.response;
            }

            set
            {
                this.response = value;
            }
        }

        [ProtoBuf.ProtoMember(4, IsRequired = false)]
        public string PublicIDHash
        {
            get
            {
                return this.publicIDHash;
            }

            set
            {
                this.publicIDHash = value;
            }
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The member-wise copy already carries over serialNumber and publicIDHash. Only the two
        /// arrays are then replaced with SafeClone results taken from this instance's arrays.
        /// </summary>
        public DrasaVioDpapiKeyPair Clone()
        {
            DrasaVioDpapiKeyPair result = (DrasaVioDpapiKeyPair)MemberwiseClone();
            result.encryptedKey = CloneUtil.SafeClone(this.encryptedKey);
            result.response = CloneUtil.SafeClone(this.response);

            return result;
        }
    }
}
