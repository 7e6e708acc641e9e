/*
 * Asks for settings, naming one setting or setting AllSettings. It can also carry optional
 * IfNotRevision and IfNotHash values, an IP address as bytes and a SupportGZ flag. Every field is
 * optional on the wire, and the nullable types keep "not sent" apart from false or zero. The class
 * does not derive from DrasaVioMessageDataBase, so it implements its own copying and visitor
 * dispatch.
 */
using System;
using System.Text;
using ProtoBuf;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol
{
    [ProtoContract]
    public class DrasaVioSettingsRequest : IDrasaVioMessageData, System.ICloneable
    {
        private String settingName;
        /// <summary>
        /// Nullable, so an absent revision is kept apart from revision 0. ToString prints
        /// &lt;null&gt; for it.
        /// </summary>
        private long? ifNotRevision;
        private bool? allSettings;
        private Byte[] ipAddressCheck;
        private String ifNotHash;
        private bool? supportGZ;

        /// <summary>
        /// With IsRequired=false, protobuf-net may leave the member out of the message when it
        /// holds no value.
        /// </summary>
        [ProtoMember(1, IsRequired=false)]
        public String SettingName
        {
            get { return settingName; }
            set { this.settingName = value; }
        }

        [ProtoMember(2, IsRequired=false)]
        public long? IfNotRevision
        {
            get { return ifNotRevision; }
            set { this.ifNotRevision = value; }
        }

        [ProtoMember(3, IsRequired=false)]
        public bool? AllSettings
        {
            get { return allSettings; }
            set { this.allSettings = value; }
        }

        [ProtoMember(4)]
        public Byte[] IPAddressCheck
        {
            get { return ipAddressCheck; }
            set { this.ipAddressCheck = value; }
        }

        [ProtoMember(5, IsRequired = false)]
        public String IfNotHash
        {
            get { return ifNotHash; }
            set { this.ifNotHash = value; }
        }

        [ProtoMember(6, IsRequired = false)]
        public bool? SupportGZ
        {
            get { return supportGZ; }
            set { this.supportGZ = value; }
        }

        public DrasaVioSettingsRequest Clone()
        {
            // MemberwiseClone already copies the strings and nullable values, which cannot be
            // changed in place. Only the byte array is replaced by a copy from
            // CloneUtil.SafeClone.
            DrasaVioSettingsRequest clone = (DrasaVioSettingsRequest)MemberwiseClone();
            clone.ipAddressCheck = Util.CloneUtil.SafeClone(clone.ipAddressCheck);
            return clone;
        }

        /// <summary>
        /// The explicit ICloneable member returns the typed Clone, so callers using the interface
        /// get the same copy.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor)
        {
            visitor.VisitSettingsRequest(this);
        }

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			// A null settingName and null nullable members print as <null>, while ifNotHash goes
			// through StringUtil.SafeValueOrEmpty.
			sb.Append(GetType().Name)
                .Append(" [")
                .Append(" name=")
                .Append(settingName == null ? "<null>" : settingName)
                .Append(" ifNotHash=")
                .Append(StringUtil.SafeValueOrEmpty(ifNotHash))
                .Append(" ifNotRevision=")
                .Append(ifNotRevision.HasValue ? ifNotRevision.ToString() : "<null>")
                .Append(" allSettings=")
                .Append(allSettings.HasValue ? allSettings.ToString() : "<null>")
                .Append("; IP address check=")
                .Append(ByteUtil.ToSafeHexString(ipAddressCheck))
                .Append(" supportGZ=")
                .Append(supportGZ.HasValue ? supportGZ.ToString() : "<null>")
                .Append("]")
                ;
			return sb.ToString();
		}
    }
}
