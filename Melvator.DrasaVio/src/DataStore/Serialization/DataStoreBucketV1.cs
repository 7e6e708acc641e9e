/*
 * Serves as the root element that XmlSerializer writes and reads for an export, holding arrays of
 * keys, password hashes and user pins. The arrays are stored as passed, not copied, and any of
 * them may be null.
 */
using System.Xml.Serialization;

namespace Melvator.DrasaVio.DataStore.Serialization
{
	/// <summary>
	/// Wrapper class for export bucket.
	/// </summary>
	[XmlRoot("DrasaVioData",Namespace="http://schema.vendor.example/products/drasavio/databucket/1.0")]
	public class DataStoreBucketV1
	{
		DrasaVioKey[] keys;
		DrasaVioHash[] hashes;
		DrasaVioUserPin[] userpins;
		
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create the object when
		/// reading a file.
		/// </summary>
		public DataStoreBucketV1()
		{
		}
		
		public DataStoreBucketV1(DrasaVioKey[] items, DrasaVioHash[] hashes, DrasaVioUserPin[] userPins)
		{
			this.keys = items;
			this.hashes = hashes;
			this.userpins = userPins;
		}
		
		
		public DrasaVioKey[] Keys
		{
			get { return keys; }
			set { keys = value; }
		}

		public DrasaVioHash[] Hashes
		{
			get { return hashes; }
			set { hashes = value; }
		}
		
		public DrasaVioUserPin[] UserPins
		{
			get { return userpins; }
			set { userpins = value; }
		}
	}
}
