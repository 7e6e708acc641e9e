/*
 * Describes a known computer by its name, a set of IP addresses as byte arrays and a last-modified
 * time. It provides a text form and a copy that gets its own address set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Melvator.Util;

namespace Melvator.DrasaVio.DataStore
{
    public class DrasaVioComputer : System.ICloneable
    {
        /// <summary>
        /// byte[] does not override Equals, so the HashSet compares arrays by reference. Two arrays
        /// with the same bytes count as two separate members.
        /// </summary>
        private HashSet<byte[]> ipaddresses;
        private String computername;
        private DateTime lastModified;

        public DrasaVioComputer()
        {
        }
        
        public HashSet<byte[]> IPAddresses
        {
			get { return ipaddresses; }
			set { ipaddresses = value; }
        }

        public String ComputerName
        {
            get { return computername; }
            set { computername = value; }
        }

        public DateTime LastModified
        {
			get { return lastModified; }
			set { lastModified = value; }
        }

        public override string ToString()
        {
            // lastModified is not part of the text. Each address is followed by a comma, so two
            // addresses print as "hex,hex,".
            StringBuilder sb = new StringBuilder("DrasaVioComputer [")
                .Append("ComputerName=").Append(computername);
            if (ipaddresses != null)
            {
                sb.Append("; IP Addresses=");
                foreach (byte[] x in ipaddresses)
                {
                    sb.Append(ByteUtil.ToSafeHexString(x));
                    sb.Append(',');
                }
            }
            sb.Append("]");
            return sb.ToString();
        }

        public virtual DrasaVioComputer Clone()
        {
            DrasaVioComputer clone = ((DrasaVioComputer)this.MemberwiseClone());
            // MemberwiseClone would leave the set shared, so it is replaced with
            // CloneUtil.SafeClone's result. The name string and the DateTime need no copy.
            clone.ipaddresses = CloneUtil.SafeClone(clone.ipaddresses);
            return clone;
        }
        
        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }
}
