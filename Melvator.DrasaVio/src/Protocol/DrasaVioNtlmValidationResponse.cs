/*
 * Carries the result of an NTLM hash validation, a status and a user session key, as a protobuf
 * contract with two optional tags. Clone copies the key bytes so that the clone does not share the
 * buffer. ToString hex-encodes the key through DebugPassword, as the request does for its password
 * hashes.
 */
using System;
using System.Text;

using ProtoBuf;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol
{
	[ProtoContract()]
	public class DrasaVioNtlmValidationResponse : DrasaVioMessageDataBase<DrasaVioNtlmValidationResponse>
	{
		private DrasaVioHashValidationStatus status;
		private byte[] userSessionKey;

		#region Serializable Protocol Properties

		[ProtoMember(1, IsRequired=false)]
		public DrasaVioHashValidationStatus Status
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}

		[ProtoMember(2, IsRequired=false)]
		public byte[] UserSessionKey
		{
			get
			{
				return userSessionKey;
			}
			set
			{
				userSessionKey = value;
			}
		}

		#endregion

		public override void Accept(IMessageVisitor visitor)
		{
			visitor.VisitNtlmValidationResponse(this);
		}

		public override DrasaVioNtlmValidationResponse Clone()
		{
			// Only the key array needs copying, because the status is a value type.
			DrasaVioNtlmValidationResponse clone = base.Clone();
			clone.userSessionKey = CloneUtil.SafeClone(clone.userSessionKey);
			return clone;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(this.GetType().Name).
				Append(" [Status="). Append(this.status).
				Append("; UserSessionKey=").Append(this.userSessionKey.ToSafeHexString().DebugPassword()).
				Append("]");

			return sb.ToString();
		}
	}
}
