/*
 * Carries the data for an NTLM validation request as a protobuf contract: the user, client and
 * workstation names, the challenge and response bytes, two password hashes, and a list of target
 * info pairs. Each field maps to a numbered ProtoMember tag, and all of them are optional on the
 * wire. NtlmTargetInfoPair, by contrast, marks both of its tags as required. Clone gives the copy
 * its own byte buffers, and ToString builds a single-line dump for logging.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Security.Cryptography;
using ProtoBuf;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol
{
	[ProtoContract()]
	public class DrasaVioNtlmValidationRequest : DrasaVioMessageDataBase<DrasaVioNtlmValidationRequest>
	{
		private string username;
		private string domain;
		private string clientUsername;
		private string clientDomain;
		private string workstation;

		private byte[] authenticatorChallenge;
		private byte[] peerResponse;
		private byte[] peerChallenge;
		private byte[] passwordHash;
		private byte[] clientPasswordHash;

		private List<NtlmTargetInfoPair> pairs;

		public DrasaVioNtlmValidationRequest()
		{
		}

		#region Serializable Protocol Properties

		/// <summary>
		/// The tag numbers 1 to 11 identify these fields on the wire, so changing a number stops
		/// old serialized messages from being read into the same property.
		/// </summary>
		[ProtoMember(1, IsRequired = false)]
		public string Username
		{
			get
			{
				return username;
			}
			set
			{
				username = value;
			}
		}

		[ProtoMember(2, IsRequired = false)]
		public string Domain
		{
			get
			{
				return domain;
			}
			set
			{
				domain = value;
			}
		}

		[ProtoMember(3, IsRequired = false)]
		public string WorkstationName
		{
			get
			{
				return workstation;
			}
			set
			{
				workstation = value;
			}
		}

		[ProtoMember(4, IsRequired = false)]
		public byte[] AuthenticatorChallenge
		{
			get
			{
				return authenticatorChallenge;
			}
			set
			{
				authenticatorChallenge = value;
			}
		}

		[ProtoMember(5, IsRequired = false)]
		public byte[] PeerResponse
		{
			get
			{
				return peerResponse;
			}
			set
			{
				peerResponse = value;
			}
		}

		[ProtoMember(6, IsRequired = false)]
		public byte[] PeerChallenge
		{
			get
			{
				return peerChallenge;
			}
			set
			{
				peerChallenge = value;
			}
		}

		/// <summary>
		/// This list stays null unless a caller sets it or deserialization fills it, which is why
		/// ToString checks it before looping.
		/// </summary>
		[ProtoMember(7, IsRequired = false)]
		public List<NtlmTargetInfoPair> TargetInfoPairs
		{
			get
			{
				return pairs;
			}
			set
			{
				pairs = value;
			}
		}

		[ProtoMember(8, IsRequired=false)]
		public string ClientUsername
		{
			get
			{
				return clientUsername;
			}
			set
			{
				clientUsername = value;
			}
		}

		[ProtoMember(9, IsRequired = false)]
		public string ClientDomain
		{
			get
			{
				return clientDomain;
			}
			set
			{
				clientDomain = value;
			}
		}

		[ProtoMember(10, IsRequired=false)]
		public byte[] PasswordHash
		{
			get
			{
				return passwordHash;
			}
			set
			{
				passwordHash = value;
			}
		}

		[ProtoMember(11, IsRequired = false)]
		public byte[] ClientPasswordHash
		{
			get
			{
				return clientPasswordHash;
			}
			set
			{
				clientPasswordHash = value;
			}
		}

		#endregion

		public override void Accept(IMessageVisitor visitor)
		{
			visitor.VisitNtlmValidationRequest(this);
		}

		public override DrasaVioNtlmValidationRequest Clone()
		{
			// Each byte array is replaced through CloneUtil.SafeClone so that edits to the clone's
			// buffers do not reach the original; strings are immutable and need no copy.
			DrasaVioNtlmValidationRequest clone = base.Clone();
			clone.authenticatorChallenge = CloneUtil.SafeClone(clone.authenticatorChallenge);
			clone.peerResponse = CloneUtil.SafeClone(clone.peerResponse);
			clone.peerChallenge = CloneUtil.SafeClone(clone.peerChallenge);
			clone.passwordHash = CloneUtil.SafeClone(clone.passwordHash);
			clone.clientPasswordHash = CloneUtil.SafeClone(clone.clientPasswordHash);
			return clone;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Strings go through StringUtil.NullSafe and byte arrays through ToSafeHexString. The
			// two hashes are also passed through DebugPassword, as the user password is in
			// NpsRadiusAttribute.ToString.
			sb.Append(this.GetType().Name).
				Append(" [Username="). Append(StringUtil.NullSafe(username)). Append("; ").
				Append("Domain="). Append(StringUtil.NullSafe(domain)). Append("; ").
				Append("ClientUsername="). Append(StringUtil.NullSafe(clientUsername)). Append("; ").
				Append("ClientDomain="). Append(StringUtil.NullSafe(clientDomain)). Append("; ").
				Append("WorkstationName="). Append(StringUtil.NullSafe(workstation)). Append("; ").
				Append("AuthenticatorChallenge="). Append(this.authenticatorChallenge.ToSafeHexString()). Append("; ").
				Append("PeerResponse="). Append(this.peerResponse.ToSafeHexString()). Append("; ").
				Append("PeerChallenge="). Append(this.peerChallenge.ToSafeHexString()). Append("; ").
				Append("PasswordHash="). Append(this.passwordHash.ToSafeHexString().DebugPassword()). Append("; ").
				Append("ClientPasswordHash="). Append(this.clientPasswordHash.ToSafeHexString().DebugPassword());
			// Each pair is appended after the fixed fields as "; Type=Value"; with a null list,
			// only the closing bracket follows.
			if (pairs != null)
			{
				foreach (NtlmTargetInfoPair pair in pairs)
				{
					sb.Append("; ").Append(pair.PairType.ToString()).Append("=").Append(pair.PairValue);
				}
			}
			sb.Append("]");

			return sb.ToString();
		}
	}

	[ProtoContract()]
	public class NtlmTargetInfoPair
	{
		private NtlmTargetInfoPairType type;
		private string value;

		/// <summary>
		/// The parameterless constructor lets protobuf-net create the instance before it assigns
		/// the properties.
		/// </summary>
		public NtlmTargetInfoPair() { }

		public NtlmTargetInfoPair(NtlmTargetInfoPairType type, string value)
		{
			this.type = type;
			this.value = value;
		}

		/// <summary>
		/// Both members use IsRequired=true, so protobuf-net writes them even when they hold their
		/// default values.
		/// </summary>
		[ProtoMember(1, IsRequired=true)]
		public NtlmTargetInfoPairType PairType
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		[ProtoMember(2, IsRequired = true)]
		public string PairValue
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}
	}
}
