/*
 * Answers a settings request with a status and either a single name/value pair, a list of pairs or
 * the pairs as a byte array in SettingPairsGZ. Each pair in the list is itself an
 * DrasaVioSettingsResponse, so one type serves both a single setting and a batch. Clone gives the
 * copy its own list and array, and ToString walks the nested pairs recursively.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol
{
    [ProtoContract]
    public class DrasaVioSettingsResponse : IDrasaVioMessageData, System.ICloneable
    {
        private String settingName;
        private String settingValue;
        private DrasaVioSettingsResponseStatus status;
        /// <summary>
        /// Each element has the same type as its container, so it could in turn hold pairs of its
        /// own. This type sets no limit on the depth.
        /// </summary>
        private List<DrasaVioSettingsResponse> settingPairs;
        private Byte[] settingPairsGZ;

        [ProtoMember(1, IsRequired=false)]
        public String SettingName
        {
            get { return settingName; }
            set { this.settingName = value; }
        }

        [ProtoMember(2, IsRequired=false)]
        public String SettingValue
        {
            get { return settingValue; }
            set { this.settingValue = value; }
        }

        [ProtoMember(3, IsRequired=false)]
        public DrasaVioSettingsResponseStatus Status
        {
            get { return status; }
            set { this.status = value; }
        }

        [ProtoMember(4, IsRequired=false)]
        public List<DrasaVioSettingsResponse> SettingPairs
        {
            get { return settingPairs; }
            set { this.settingPairs = value; }
        }

        [ProtoMember(5, IsRequired = false)]
        public Byte[] SettingPairsGZ
        {
            get { return settingPairsGZ; }
            set { this.settingPairsGZ = value; }
        }

        public DrasaVioSettingsResponse Clone()
        {
            DrasaVioSettingsResponse clone = (DrasaVioSettingsResponse)this.MemberwiseClone();
            // MemberwiseClone alone would leave the list and the array shared with this instance,
            // so both are replaced with the results of CloneUtil.SafeClone.
            clone.settingPairs = CloneUtil.SafeClone(settingPairs);
            clone.settingPairsGZ = CloneUtil.SafeClone(settingPairsGZ);
            return clone;
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public void Accept(IMessageVisitor visitor)
        {
            visitor.VisitSettingsResponse(this);
        }


        /// <summary>
        /// Writes an opening bracket and this entry's status, name and value, then calls itself on
        /// each nested pair. For example, a response holding pairs A and B prints its own group
        /// followed by "[ status=… name=A …" and "[ status=… name=B …".
        /// </summary>
        private void ToStringInternal(StringBuilder sb)
        {
            sb.Append("[").
                Append(" status=").Append(status).
                Append(" name=").Append(settingName == null ? "<null>" : settingName).
                Append(" value=").Append(settingValue == null ? "<null>" : settingValue);
            if (settingPairs != null)
            {
                foreach (DrasaVioSettingsResponse xx in settingPairs)
                {
                    xx.ToStringInternal(sb);
                }
            }
        }

        /// <summary>
        /// The type name comes first, then the recursive text and one closing bracket at the end.
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetType().Name);
            ToStringInternal(sb);
            sb.Append("]");
            return sb.ToString();
        }
    }
}
