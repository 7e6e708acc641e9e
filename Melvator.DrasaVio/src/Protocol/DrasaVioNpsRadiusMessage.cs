using System;
using System.Collections.Generic;
using System.Text;

using ProtoBuf;
using Melvator.Util;

namespace Melvator.DrasaVio.Protocol
{
	/// <summary>
	/// Holds the request and response RADIUS attributes twice: as serializable lists and as keyed
	/// Packet maps. The maps are the working model. The lists are rebuilt from them before
	/// serialization, and the maps are rebuilt from the lists after deserialization.
	/// </summary>
	[ProtoContract()]
	public class DrasaVioNpsRadiusMessage : DrasaVioMessageDataBase<DrasaVioNpsRadiusMessage>
	{
		private NpsRadiusExtensionPoint extensionPoint;
		private NpsRadiusCode messageType;

		private System.Collections.Generic.List<NpsRadiusAttribute> requestRadiusAttributes;
		private System.Collections.Generic.List<NpsRadiusAttribute> responseRadiusAttributes;
		
		private Packet requestPacket;
		private Packet responsePacket;

		#region Constructors

		/// <summary>
		/// With setLists false, the lists and packets stay null until protobuf-net deserialization
		/// runs ConstructAttributeModel. Until then Request, Response and the Clear methods cannot
		/// be used.
		/// </summary>
		public DrasaVioNpsRadiusMessage(bool setLists)
			: base()
		{
			if (setLists)
			{
				requestRadiusAttributes = new List<NpsRadiusAttribute>();
				responseRadiusAttributes = new List<NpsRadiusAttribute>();

				requestPacket = new Packet(requestRadiusAttributes);
				responsePacket = new Packet(responseRadiusAttributes);
			}
		}

		/// <summary>
		/// Constructs a response message.
		/// The response message's packets (both request and response)
		/// will share request an response attribute lists.
		/// If a given attribute exists on the request (to which the response is constructed),
		/// it will share the underlying data and index with any newly-created response data.
		/// </summary>
		public DrasaVioNpsRadiusMessage(DrasaVioNpsRadiusMessage requestMessage)
		{
			if (requestMessage == null)
			{
				throw new ArgumentNullException("requestMessage");
			}

			requestRadiusAttributes = new List<NpsRadiusAttribute>();
			responseRadiusAttributes = new List<NpsRadiusAttribute>();

			// Each response-side packet keeps a reference to the matching packet of the request
			// message. When it sets a value, it reuses the Index of an attribute that the request
			// already carried.
			requestPacket = new ResponsePacket(requestRadiusAttributes, requestMessage.requestPacket);
			responsePacket = new ResponsePacket(responseRadiusAttributes, requestMessage.responsePacket);
		}

		public DrasaVioNpsRadiusMessage() : this(false) { }

		#endregion

		#region Serializable Protocol Properties

		[ProtoMember(1, IsRequired=false)]
		public NpsRadiusExtensionPoint ExtensionPoint
		{
			get
			{
				return extensionPoint;
			}
			set
			{
				extensionPoint = value;
			}
		}

		[ProtoMember(2, IsRequired = false)]
		public NpsRadiusCode MessageType
		{
			get
			{
				return messageType;
			}
			set
			{
				messageType = value;
			}
		}

		[ProtoMember(50, IsRequired= false)]
		public List<NpsRadiusAttribute> RequestRadiusAttributes
		{
			get
			{
				return requestRadiusAttributes;
			}
			set
			{
				requestRadiusAttributes = value;
			}
		}

		[ProtoMember(51, IsRequired = false)]
		public List<NpsRadiusAttribute> ResponseRadiusAttributes
		{
			get
			{
				return responseRadiusAttributes;
			}
			set
			{
				responseRadiusAttributes = value;
			}
		}

		#endregion

		public Packet Request
		{
			get
			{
				return requestPacket;
			}
		}

		public Packet Response
		{
			get
			{
				return responsePacket;
			}
		}

		public override void Accept(IMessageVisitor visitor)
		{
			visitor.VisitNpsRadiusMessage(this);
		}

		public override DrasaVioNpsRadiusMessage Clone()
		{
			// The packet maps hold the edits, so they are copied into the lists first.
			DeconstructObjectModel();
			DrasaVioNpsRadiusMessage clone = base.Clone();
			// The base clone copies fields memberwise. Without these lines the clone would share
			// the attribute lists and packets with the original, and clearing one would empty the
			// other.
			clone.requestRadiusAttributes = CloneUtil.SafeClone(clone.requestRadiusAttributes);
			clone.responseRadiusAttributes = CloneUtil.SafeClone(clone.responseRadiusAttributes);
			clone.ConstructAttributeModel();
			return clone;
		}

		#region Radius Protocol Message Processing

		/// <summary>
		/// Runs after protobuf-net has filled the lists. It rebuilds both packets from them, so
		/// lookups and SetValue see the received attributes. A list that is absent on the wire
		/// becomes empty, not null.
		/// </summary>
		[ProtoAfterDeserialization]
		public void ConstructAttributeModel()
		{
			if (requestRadiusAttributes == null) { requestRadiusAttributes = new List<NpsRadiusAttribute>(0); }
			if (responseRadiusAttributes == null) { responseRadiusAttributes = new List<NpsRadiusAttribute>(0); }

			this.requestPacket = new Packet(requestRadiusAttributes);
			this.responsePacket = new Packet(responseRadiusAttributes);
		}

		/// <summary>
		/// The packet maps hold the edits, so the lists are cleared and refilled from them before
		/// they are written. Sorting afterwards keeps the byte output stable even though the
		/// dictionaries enumerate in no fixed order.
		/// </summary>
		[ProtoBeforeSerialization]
		public void DeconstructObjectModel()
		{
			if (requestRadiusAttributes == null) { requestRadiusAttributes = new List<NpsRadiusAttribute>(0); }
			if (responseRadiusAttributes == null) { responseRadiusAttributes = new List<NpsRadiusAttribute>(0); }

			if (requestPacket == null) { requestPacket = new Packet(requestRadiusAttributes); }
			if (responsePacket == null) { responsePacket = new Packet(responseRadiusAttributes); }

			// The packets were built over these same list instances, but they copied the entries
			// into their own maps. Clearing the lists therefore loses no attributes.
			requestRadiusAttributes.Clear();
			responseRadiusAttributes.Clear();
			requestPacket.CopyToList(requestRadiusAttributes);
			responsePacket.CopyToList(responseRadiusAttributes);

			SortAttributes();
		}

		public void ClearAllAttributes()
		{
			ClearRequestAttributes();
			ClearResponseAttributes();
		}

		/// <summary>
		/// Clears both the map and the list, so neither a later serialization nor a ToString shows
		/// stale attributes.
		/// </summary>
		public void ClearRequestAttributes()
		{
			requestPacket.ClearAttributes();
			requestRadiusAttributes.Clear();
		}

		public void ClearResponseAttributes()
		{
			responsePacket.ClearAttributes();
			responseRadiusAttributes.Clear();
		}

		/// <summary>
		/// Ensure our collections are sorted deterministically
		/// so that we get the same wire buffers when we resync.
		/// </summary>
		private void SortAttributes()
		{
			this.requestRadiusAttributes.Sort(this.ByIndexAsc());
			this.responseRadiusAttributes.Sort(this.ByIndexAsc());
		}

		/// <summary>
		/// Attributes with an Index sort by it, ascending. Attributes without one go after all
		/// indexed ones and compare equal to each other. List.Sort is not stable, so their relative
		/// order is not kept. For example, indexes 3, none, 1 sort to 1, 3, none.
		/// </summary>
		private Comparison<NpsRadiusAttribute> ByIndexAsc()
		{
			return delegate(NpsRadiusAttribute left, NpsRadiusAttribute right)
			{
				int result;

				if (left.Index.HasValue)
				{
					if (right.Index.HasValue)
					{
						result = left.Index.Value.CompareTo(right.Index.Value);
					}
					else
					{
						// The one with data should always win
						// The one with the smaller index is 'smaller'
						result = -1;
					}
				}
				else
				{
					if (right.Index.HasValue)
					{
						// The one with data should always win
						// The one with the smaller index is 'smaller'
						result = 1;
					}
					else
					{
						// If both are missing indexes, they are the same.
						result = 0;
					}
				}

				return result;
			};
		}

		#endregion

		#region Overrides Object

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(this.GetType().Name).Append(" [ExtensionPoint=").Append(extensionPoint).
				Append("; MessageType=").Append(messageType).Append("; RequestAttributes=[");

			// The packet is preferred because it reflects edits that have not yet been copied back
			// into the list.
			if (this.requestPacket != null)
			{
				sb.Append(requestPacket);
			}
			else if (requestRadiusAttributes != null)
			{
				foreach (NpsRadiusAttribute attr in requestRadiusAttributes)
				{
					sb.Append(StringUtil.TrimNulsChars(attr.ToString())).Append("; ");
				}
			}
			else
			{
				sb.Append("<uninitialized>");
			}

			sb.Append("]; ResponseAttributes=[");

			if (responsePacket != null)
			{
				sb.Append(responsePacket);
			}
			else if (responseRadiusAttributes != null)
			{
				foreach (NpsRadiusAttribute attr in responseRadiusAttributes)
				{
					sb.Append(StringUtil.TrimNulsChars(attr.ToString())).Append("; ");
				}
			}
			else
			{
				sb.Append("<uninitialized>");
			}
			sb.Append("]]");

			return sb.ToString();
		}

		#endregion

		#region Nested RADIUS Packet model type

		/// <summary>
		/// Keyed view of one attribute list. Standard attributes are keyed by type, and
		/// vendor-specific ones by vendor ID and then vendor attribute type. Only one attribute is
		/// held per key, so when the source list has duplicates, the last one wins.
		/// </summary>
		public class Packet
		{
			private Dictionary<NpsRadiusAttributeType, NpsRadiusAttribute> attributeMap;
			private Dictionary<int, Dictionary<byte, NpsRadiusAttribute>> vendorAttributeMap;

			internal Packet(List<NpsRadiusAttribute> attributes)
			{
				attributeMap = new Dictionary<NpsRadiusAttributeType, NpsRadiusAttribute>();
				vendorAttributeMap = new Dictionary<int, Dictionary<byte, NpsRadiusAttribute>>();

				foreach (NpsRadiusAttribute attr in attributes)
				{
					// VendorId and VendorAttributeType are read from the raw bytes. A vendor
					// attribute whose ByteValue is shorter than 5 bytes throws here.
					if (attr.IsVendorSpecific)
					{
						Dictionary<byte, NpsRadiusAttribute> vendorMap;
						if (!this.vendorAttributeMap.TryGetValue(attr.VendorId, out vendorMap))
						{
							vendorMap = new Dictionary<byte, NpsRadiusAttribute>(10); // Rough guess at number of attribute types within an org namespace
							this.vendorAttributeMap[attr.VendorId] = vendorMap;
						}

						vendorMap[attr.VendorAttributeType] = attr;
					}
					else
					{
						attributeMap[attr.AttributeType] = attr;
					}
				}
			}

			internal void ClearAttributes()
			{
				attributeMap.Clear();
				vendorAttributeMap.Clear();
			}

			internal void CopyToList(List<NpsRadiusAttribute> attributes)
			{
				// Standard attributes are added first, then vendor attributes grouped by vendor.
				// Callers that need a fixed order sort the list afterwards.
				attributes.AddRange(this.attributeMap.Values);
				foreach (Dictionary<byte, NpsRadiusAttribute> map in this.vendorAttributeMap.Values)
				{
					attributes.AddRange(map.Values);
				}
			}

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();

				foreach (NpsRadiusAttribute attr in attributeMap.Values)
				{
					sb.Append(StringUtil.TrimNulsChars(attr.ToString())).Append("; ");
				}

				foreach (Dictionary<byte, NpsRadiusAttribute> vendorMap in this.vendorAttributeMap.Values)
				{
					foreach (NpsRadiusAttribute attr in vendorMap.Values)
					{
						sb.Append(StringUtil.TrimNulsChars(attr.ToString())).Append("; ");
					}
				}

				return sb.ToString();
			}

			/// <summary>
			/// Gets a non-Vendor-Specific RADIUS attribute,
			/// or null if the RADIUS attribute is absent.
			/// This method does not accept 'type 26' (VendorSpecific)
			/// - use the appropriate 2-parameter overload and
			/// identify a specific vendor type instead.
			/// </summary>
			/// <param name="attributeType">non-<see cref="NpsRadiusAttributeType.VendorSpecific"/> RADIUS type or one from the <see cref="VendorSpecificAttributeType"/> helper class.</param>
			/// <returns>A RADIUS attribute or <c>null</c>, if it was not set.</returns>
			public NpsRadiusAttribute this[NpsRadiusAttributeType attributeType]
			{
				get
				{
					NpsRadiusAttribute data;
					this.attributeMap.TryGetValue(attributeType, out data);
					return data;
				}
			}

			/// <summary>
			/// Gets a particular vendor-specific attribute,
			/// or null if the VSA is absent.
			/// </summary>
			/// <param name="attributeType"><see cref="VendorSpecificAttributeType"/> helper providing vendor ID and vendor-specific attribute type.</param>
			public NpsRadiusAttribute this[VendorSpecificAttributeType attributeType]
			{
				get
				{
					return this[attributeType.VendorId, attributeType.AttributeType];
				}
			}

			/// <summary>
			/// Gets a particular vendor-specific attribute,
			/// or null if the VSA is absent.
			/// </summary>
			public NpsRadiusAttribute this[int vendorId, byte attributeType]
			{
				get
				{
					NpsRadiusAttribute data = null;
					Dictionary<byte, NpsRadiusAttribute> vendorMap;
					if (this.vendorAttributeMap.TryGetValue(vendorId, out vendorMap))
					{
						vendorMap.TryGetValue(attributeType, out data);
					}

					return data;
				}
			}

			/// <summary>
			/// Creates the attribute when it is absent, so setting a value always adds an entry to
			/// the packet.
			/// </summary>
			public virtual void SetValue(NpsRadiusAttributeType attributeType, int value)
			{
				this.GetAttribute(attributeType).SetValue(value);
			}

			public virtual void SetValue(NpsRadiusAttributeType attributeType, string value)
			{
				GetAttribute(attributeType).SetValue(value);
			}

			public virtual void SetValue(NpsRadiusAttributeType attributeType, byte[] value)
			{
				GetAttribute(attributeType).SetValue(value);
			}

			public void SetValue(VendorSpecificAttributeType attributeType, int value)
			{
				SetValue(attributeType.VendorId, attributeType.AttributeType, value);
			}

			/// <summary>
			/// The attribute is created empty and then becomes vendor-specific through
			/// SetVendorAttribute. It is stored under the vendor ID and type that are passed here.
			/// </summary>
			public virtual void SetValue(int vendorId, byte attributeType, int value)
			{
				GetAttribute(vendorId, attributeType).SetVendorAttribute(vendorId, attributeType, value);
			}

			public void SetValue(VendorSpecificAttributeType attributeType, string value)
			{
				SetValue(attributeType.VendorId, attributeType.AttributeType, value);
			}

			public virtual void SetValue(int vendorId, byte attributeType, string value)
			{
				GetAttribute(vendorId, attributeType).SetVendorAttribute(vendorId, attributeType, value);
			}

			public void SetValue(VendorSpecificAttributeType attributeType, byte[] value)
			{
				SetValue(attributeType.VendorId, attributeType.AttributeType, value);
			}

			public virtual void SetValue(int vendorId, byte attributeType, byte[] value)
			{
				GetAttribute(vendorId, attributeType).SetVendorAttribute(vendorId, attributeType, value);
			}

			protected NpsRadiusAttribute GetAttribute(NpsRadiusAttributeType attributeType)
			{
				NpsRadiusAttribute attr;
				if (!attributeMap.TryGetValue(attributeType, out attr))
				{
					attr = new NpsRadiusAttribute();
					attr.AttributeType = attributeType;
					attributeMap[attributeType] = attr;
				}

				return attr;
			}

			protected NpsRadiusAttribute GetAttribute(int vendorId, byte attributeType)
			{
				NpsRadiusAttribute attr;
				Dictionary<byte, NpsRadiusAttribute> vendorMap;
				if (!this.vendorAttributeMap.TryGetValue(vendorId, out vendorMap))
				{
					vendorMap = new Dictionary<byte, NpsRadiusAttribute>();
					this.vendorAttributeMap[vendorId] = vendorMap;
				}

				if (!vendorMap.TryGetValue(attributeType, out attr))
				{
					attr = new NpsRadiusAttribute();
					vendorMap[attributeType] = attr;
				}

				return attr;
			}
		}

		/// <summary>
		/// A 'Packet' which shares links to its underlying attribute data
		/// with the request packet attribute data.
		/// </summary>
		internal class ResponsePacket : Packet
		{
			private Packet requestPacket;

			/// <summary>
			/// The base constructor receives a new, empty list, so this packet starts with no
			/// attributes. Only requestPacket supplies existing Index values.
			/// </summary>
			internal ResponsePacket(List<NpsRadiusAttribute> attributes, Packet requestPacket)
				:
				base(attributes)
			{
				this.requestPacket = requestPacket;
			}

			public override void SetValue(NpsRadiusAttributeType attributeType, int value)
			{
				GetAndFixAttribute(attributeType).SetValue(value);
			}

			public override void SetValue(NpsRadiusAttributeType attributeType, string value)
			{
				GetAndFixAttribute(attributeType).SetValue(value);
			}

			public override void SetValue(NpsRadiusAttributeType attributeType, byte[] value)
			{
				// The byte[] overload fixes the index first and then lets the base SetValue fetch
				// the same map entry. The result matches the other overloads.
				GetAndFixAttribute(attributeType);
				base.SetValue(attributeType, value);
			}

			/// <summary>
			/// Only the int vendor overload is overridden. The string and byte[] vendor overloads
			/// fall through to Packet and do not copy the request's Index.
			/// </summary>
			public override void SetValue(int vendorId, byte attributeType, int value)
			{
				GetAndFixAttribute(vendorId, attributeType).SetVendorAttribute(vendorId, attributeType, value);
			}

			private NpsRadiusAttribute GetAndFixAttribute(NpsRadiusAttributeType attributeType)
			{
				NpsRadiusAttribute attr = GetAttribute(attributeType);
				NpsRadiusAttribute origAttr = requestPacket[attributeType];

				FixAttribute(attr, origAttr);

				return attr;
			}

			private NpsRadiusAttribute GetAndFixAttribute(int vendorId, byte attributeType)
			{
				NpsRadiusAttribute attr = GetAttribute(vendorId, attributeType);
				NpsRadiusAttribute origAttr = requestPacket[vendorId, attributeType];

				FixAttribute(attr, origAttr);

				return attr;
			}

			private void FixAttribute(NpsRadiusAttribute myAttribute, NpsRadiusAttribute originalAttribute)
			{
				// If there was already an attribute of the same id in our copy
				// of the request, and it had an index, make it (and us) share that index
				// so that we will overwrite the old attribute, if it had the same values.
				// If the original did not have an index, it was not preserved in our copy
				// of the request, so it is immutable to us at that point.
				if (originalAttribute != null)
				{
					if (originalAttribute.Index.HasValue)
					{
						myAttribute.Index = originalAttribute.Index;
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Key for an NPS vendor-specific attribute.
	/// 
	/// This is expected to be constructed and held as as constants
	/// in a class representing the known attribute types of a given vendor.
	/// </summary>
	public struct VendorSpecificAttributeType
	{
		private int vendorId;
		private byte attributeType;
		private string attributeName;

		public VendorSpecificAttributeType(int vendorId, byte attributeType)
			:
			this(vendorId, attributeType, "Unknown")
		{
		}

		public VendorSpecificAttributeType(int vendorId, byte attributeType, string attributeName)
		{
			// An empty name is rejected with ArgumentNullException, the same as a null name.
			if (attributeName == null || attributeName.Length == 0)
			{
				throw new ArgumentNullException("attributeName");
			}
			this.vendorId = vendorId;
			this.attributeType = attributeType;
			this.attributeName = attributeName;
		}

		public int VendorId
		{
			get
			{
				return this.vendorId;
			}
		}

		public byte AttributeType
		{
			get
			{
				return this.attributeType;
			}
		}

		public override string ToString()
		{
			return attributeName;
		}
	}

	/// <summary>
	/// One RADIUS attribute, stored as raw bytes plus a data type. For vendor-specific attributes,
	/// ByteValue holds: a 4-byte vendor ID in network order, a 1-byte vendor type, a 1-byte length
	/// (data length + 2), then the data.
	/// </summary>
	[ProtoContract()]
	public class NpsRadiusAttribute : ICloneable
	{
		private NpsRadiusAttributeType attributeType;
		private NpsRadiusAttributeDataType dataType;
		private byte[] byteValue;
		/// <summary>
		/// Null means the attribute has no position in the original packet. Such attributes sort
		/// last when the message is serialized.
		/// </summary>
		private long? index;

		public NpsRadiusAttribute()
		{
		}

		public NpsRadiusAttribute(NpsRadiusAttributeType attributeType, string stringValue, int index)
			:
			this(attributeType, stringValue)
		{
			this.index = index;
		}

		public NpsRadiusAttribute(NpsRadiusAttributeType attributeType, string stringValue)
		{
			this.attributeType = attributeType; this.dataType = NpsRadiusAttributeDataType.String;
			SetValue(stringValue);
		}

		public NpsRadiusAttribute(NpsRadiusAttributeType attributeType, byte[] bytes)
		{
			// Byte payloads are tagged as String. ToString then shows them as text or hex,
			// depending on whether they are printable.
			this.attributeType = attributeType; this.dataType = NpsRadiusAttributeDataType.String;
			SetValue(bytes);
		}

		public NpsRadiusAttribute(NpsRadiusAttributeType attributeType, byte[] bytes, int index)
			:
			this(attributeType, bytes)
		{
			this.index = index;
		}

		public NpsRadiusAttribute(NpsRadiusAttributeType attributeType, int intValue, int index)
			:
			this(attributeType, intValue)
		{
			this.index = index;
		}

		public NpsRadiusAttribute(NpsRadiusAttributeType attributeType, int intValue)
		{
			this.attributeType = attributeType; this.dataType = NpsRadiusAttributeDataType.Integer;
			SetValue(intValue);
		}

		/// <summary>
		/// Construct a vendor-specific attribute.
		/// </summary>
		/// <param name="vendorId">RADIUS-convention-network-order Vendor ID, or 4-byte <c>uint</c> literal</param>
		/// <param name="vendorAttributeType">MS-defined attribute type</param>
		/// <param name="vendorData">Data payload, normally a big-endian 4-byte integer or a printable C string.</param>
		public NpsRadiusAttribute(int vendorId, byte vendorAttributeType, byte[] vendorData, int index)
			: this(vendorId, vendorAttributeType, vendorData)
		{
			this.index = index;
		}

		/// <summary>
		/// Construct a RADIUS vendor-specific attribute.
		/// </summary>
		/// <param name="vendorId">RADIUS-convention-network-order Vendor ID, or 4-byte <c>uint</c> literal.</param>
		/// <param name="vendorAttributeType">MS-defined attribute type.</param>
		/// <param name="vendorData">Data payload, normally a big-endian 4-byte integer or a printable C string.</param>
		public NpsRadiusAttribute(int vendorId, byte vendorAttributeType, byte[] vendorData)
		{
			SetVendorAttribute(vendorId, vendorAttributeType, new ArraySegment<byte>(vendorData));
		}

		public NpsRadiusAttribute(VendorSpecificAttributeType vendorAttributeType, byte[] vendorData, int index)
			:
			this(vendorAttributeType.VendorId, vendorAttributeType.AttributeType, vendorData, index)
		{
		}

		#region Protobuf-net-surrogate properties

		[ProtoMember(1, IsRequired = false)]
		public NpsRadiusAttributeType AttributeType
		{
			get
			{
				return attributeType;
			}
			set
			{
				attributeType = value;
			}
		}

		[ProtoMember(2, IsRequired = false)]
		public NpsRadiusAttributeDataType DataType
		{
			get
			{
				return dataType;
			}
			set
			{
				dataType = value;
			}
		}

		[ProtoMember(4, IsRequired = false)]
		public byte[] ByteValue
		{
			get
			{
				return byteValue;
			}
			set
			{
				byteValue = value;
			}
		}

		[ProtoMember(5, IsRequired = false)]
		public long? Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

		#endregion

		public bool IsVendorSpecific
		{
			get
			{
				return attributeType == NpsRadiusAttributeType.VendorSpecific;
			}
		}

		public int VendorId
		{
			get
			{
				// Reads bytes 0 to 3 in network order. This is valid only when IsVendorSpecific is
				// true and ByteValue has at least 4 bytes.
				return NetUtil.NetworkToHostOrder(BitConverter.ToInt32(byteValue, 0));
			}
		}

		public byte VendorAttributeType
		{
			get
			{
				return byteValue[4];
			}
		}

		public byte VendorAttributeLength
		{
			get
			{
				return byteValue[5];
			}
		}

		public ArraySegment<byte> VendorAttributeData
		{
			get
			{
				// The stored length counts the type and length bytes, so the data is 2 bytes
				// shorter. For example, a 4-byte payload stores 6 and yields a segment at offset 6
				// with count 4.
				return new ArraySegment<byte>(byteValue, 6, VendorAttributeLength - 2);
			}
		}

		public int VendorAttributeInteger
		{
			get
			{
				ArraySegment<byte> data = this.VendorAttributeData;
				// Vendor integers are stored big-endian by SetVendorAttribute(int), so they are
				// converted back to host order here.
				return NetUtil.NetworkToHostOrder(BitConverter.ToInt32(data.Array, data.Offset));
			}
		}

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		public NpsRadiusAttribute Clone()
		{
			NpsRadiusAttribute clone = (NpsRadiusAttribute)this.MemberwiseClone();
			// MemberwiseClone would share the byte array. Copying it keeps later in-place edits
			// from reaching the original.
			clone.byteValue = CloneUtil.SafeClone(clone.byteValue);
			return clone;
		}

		#endregion

		#region Overrides

		public string AsString()
		{
			if (byteValue == null)
			{
				return null;
			}

			switch (dataType)
			{
				case NpsRadiusAttributeDataType.String:
					return Encoding.ASCII.GetString(byteValue);

				case NpsRadiusAttributeDataType.Integer:
					// Plain Integer attributes are stored in host byte order by SetValue(int), so
					// they are read back without any swap.
					return Convert.ToString(BitConverter.ToInt32(byteValue, 0));

				case NpsRadiusAttributeDataType.Address:
				case NpsRadiusAttributeDataType.Ipv6Address:
					return new System.Net.IPAddress(byteValue).ToString();

				default:
					throw new InvalidOperationException(string.Format(
						"Coercion to string not implemented for RADIUS type: {0}", dataType));
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(attributeType.ToString()).
				Append("[").Append(index.HasValue ? index.Value.ToString() : "-").Append("]").Append("=");

			switch (dataType)
			{
				case NpsRadiusAttributeDataType.String:
					if (byteValue == null)
					{
						sb.Append("<null>");
					}
					else if (byteValue.IsPrintableWithNulls())
					{
						string text = Encoding.UTF8.GetString(byteValue).Trim(new char[] { (char)0 });
						// Only UserPassword is masked through DebugPassword, in both the text and
						// the hex branch. Other attributes are logged as they are.
						if (attributeType == NpsRadiusAttributeType.UserPassword)
						{
							text = text.DebugPassword();
						}
						sb.Append(text);
					}
					else
					{
						string hexText = byteValue.ToSafeHexString();
						if (attributeType == NpsRadiusAttributeType.UserPassword)
						{
							hexText = hexText.DebugPassword();
						}
						sb.Append(hexText);
					}
					break;

				case NpsRadiusAttributeDataType.Integer:
					sb.Append(BitConverter.ToInt32(byteValue, 0));
					break;

				case NpsRadiusAttributeDataType.Address:
				case NpsRadiusAttributeDataType.Ipv6Address:
					System.Net.IPAddress addr = new System.Net.IPAddress(byteValue);
					sb.Append(addr.ToString());
					break;

				case NpsRadiusAttributeDataType.Unknown:
				default:
					sb.Append(byteValue.ToSafeHexString());
					break;
			}

			return sb.ToString();
		}

		#endregion

		#region Mutators

		public void SetValue(string value)
		{
			if (value == null)
			{
				byteValue = null;
			}
			else
			{
				// ASCII encoding turns each non-ASCII character into '?'. Values that need other
				// characters must go through the byte[] overload.
				byteValue = Encoding.ASCII.GetBytes(value);
			}
			dataType = NpsRadiusAttributeDataType.String;
		}

		public void SetValue(int intValue)
		{
			byteValue = BitConverter.GetBytes(intValue);
			dataType = NpsRadiusAttributeDataType.Integer;
		}

		public void SetValue(byte[] data)
		{
			this.ByteValue = data;
			dataType = NpsRadiusAttributeDataType.String;
		}

		/// <summary>
		/// Set this attribute to be a vendor-specific attribute
		/// with the specified 4-byte vendor data.
		/// This method does not accept an integer parameter, as the
		/// VendorSpecific 4-byte void* parameter does not represent an integer number,
		/// unlike many of the other prescribed attributes.
		/// </summary>
		public void SetVendorAttribute(int vendorId, byte vendorAttributeType, int vendorData)
		{
			vendorData = NetUtil.HostToNetworkOrder(vendorData);
			byte[] bytes = BitConverter.GetBytes(vendorData);
			SetVendorAttribute(vendorId, vendorAttributeType, new ArraySegment<byte>(bytes));
		}

		/// <summary>
		/// Set this attribute to be a vendor-specific attribute
		/// with the specified vendor data string.
		/// </summary>
		public void SetVendorAttribute(int vendorId, byte vendorAttributeType, string vendorData)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(vendorData);
			SetVendorAttribute(vendorId, vendorAttributeType, new ArraySegment<byte>(bytes));
		}

		/// <summary>
		/// Set this attribute to be a vendor-specific attribute
		/// with the specified vendor data.
		/// </summary>
		/// <param name="vendorId">Vendor ID for the vendor-specific attribute.
		/// This Vendor ID must be in network order, although this method
		/// will do MS Radius conversion if the server is little-endian</param>
		/// <param name="vendorAttributeType">Attribute type for the vendor-specific attribute.</param>
		/// <param name="vendorData">Vendor-specific attribute data.</param>
		public void SetVendorAttribute(int vendorId, byte vendorAttributeType, byte[] vendorData)
		{
			SetVendorAttribute(vendorId, vendorAttributeType, new ArraySegment<byte>(vendorData));
		}

		/// <summary>
		/// Set this attribute to be a vendor-specific attribute
		/// with the specified vendor data.
		/// </summary>
		/// <param name="vendorId">Vendor ID for the vendor-specific attribute.
		/// This Vendor ID must be in network order, although this method
		/// will do MS Radius conversion if the server is little-endian</param>
		/// <param name="vendorAttributeType">Attribute type for the vendor-specific attribute.</param>
		/// <param name="vendorData">Vendor-specific attribute data.</param>
		public void SetVendorAttribute(int vendorId, byte vendorAttributeType, ArraySegment<byte> vendorData)
		{
			byte[] value = new byte[6 + vendorData.Count];
			vendorId = NetUtil.HostToNetworkOrder(vendorId);
			Buffer.BlockCopy(BitConverter.GetBytes(vendorId), 0, value, 0, 4);
			value[4] = vendorAttributeType;
			// Convert.ToByte throws OverflowException when the data is longer than 253 bytes,
			// because the length byte must hold count + 2.
			value[5] = Convert.ToByte(vendorData.Count + 2);
			Buffer.BlockCopy(vendorData.Array, vendorData.Offset, value, 6, vendorData.Count);

			AttributeType = NpsRadiusAttributeType.VendorSpecific;
			DataType = NpsRadiusAttributeDataType.String;
			ByteValue = value;
		}

		#endregion
	}
}
