/*
 * Writes a chosen set of token records to an XML file, along with the user pin for each distinct
 * domain and username among them. The constructor snapshots the keys. The base RunOperation then
 * creates the Summary and calls DoImportExport, which gathers the pins, wraps everything in a
 * DataStoreBucketV1 and serializes it as UTF-8, replacing any existing file. DrasaVioKey fields
 * marked XmlIgnore do not appear in the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using Melvator.DrasaVio.Utilities;
using Melvator.DrasaVio;
using System.Text;

namespace Melvator.DrasaVio.DataStore.Serialization
{
	/// <summary>
	/// Exports the passed set of keys.  Also grabs user pin information
	/// for each of the keys.
	/// </summary>
	public class XmlExportOperation : ImportExportOperation
	{
		private DrasaVioKey[] keys;
		
		public XmlExportOperation(string filepath,IDataStore dataStore,System.Collections.Generic.ICollection<DrasaVioKey> keysToExport)
		:base(filepath, dataStore)
		{
			
			// Copies the collection so that later changes to the caller's collection do not alter
			// the export. The key objects themselves are shared, not cloned.
			keys = new DrasaVioKey[keysToExport.Count];
			keysToExport.CopyTo(keys,0);
		}
		
		public override ImportExportOperationType OperationType
		{
			get { return ImportExportOperationType.Export;}
		}
		
		protected override void DoImportExport()
		{
			
			// With no keys, nothing is written and any existing file is left alone; the summary
			// still reports 0 exported.
			if (keys.Length > 0)
			{
				// Retrieve the pins for the keys.
				DrasaVioHash[] hashes = null;
				DrasaVioUserPin[] userPins = null;
                
				userPins = FindUserPinsForKeys();
				
				DataStoreBucketV1 serializeObject = new DataStoreBucketV1(keys, hashes, userPins);

				XmlSerializer mySerializer = new XmlSerializer(serializeObject.GetType());
				// Passing false for append truncates an existing file at FilePath before writing.
				using (StreamWriter wr = new StreamWriter(FilePath, false, Encoding.UTF8))
				{
					mySerializer.Serialize(wr, serializeObject);
				}
			}
			
			// Counts the keys given, whether or not a pin was found for them.
			Summary.TotalProcessed = keys.Length;
			Summary.Message = string.Format("Exported {0} keys.",keys.Length);
		}

		private DrasaVioHash[] FindHashesForKeys()
		{
			var domainsAndUsernames = DataStore.ListHashes();
			
			var retrievedHashes = new System.Collections.Generic.Dictionary<string, DrasaVioHash>();
			
			foreach (var key in keys)
			{
				if (key.Domain != null && key.Username != null && domainsAndUsernames.ContainsKey(key.Domain)
				    && domainsAndUsernames[key.Domain].Contains(key.Username))
				{
					// find the hash
					var hashIdentifier = string.Format("{0}\\{1}", key.Domain, key.Username);
					if (!retrievedHashes.ContainsKey(hashIdentifier))
					{
						retrievedHashes[hashIdentifier] = DataStore.RetrieveHash(key.Username, key.Domain);
					}
				}
			}
			
			var output = new DrasaVioHash[retrievedHashes.Count];
			retrievedHashes.Values.CopyTo(output,0);
			return output;
		}		
		
		/// <summary>
		/// Looks up at most one pin per user. Domain and username are lowercased and joined, so
		/// keys for CORP and Alice and for corp and alice both map to corp-alice, and only the
		/// first triggers a store call. A key with a null Domain or Username throws at ToLower and
		/// is skipped by the catch. Pins come back in the order of each user's first key.
		/// </summary>
		private DrasaVioUserPin[] FindUserPinsForKeys()
		{
            System.Collections.Generic.List<DrasaVioUserPin> returnVal = new System.Collections.Generic.List<DrasaVioUserPin>();
			System.Collections.Generic.Dictionary<string,bool> userCache = new System.Collections.Generic.Dictionary<string, bool>();
			foreach(DrasaVioKey key in keys)
			{
                try
                {
                    string identifier = string.Format("{0}-{1}", key.Domain.ToLower(), key.Username.ToLower());

                    if (userCache.ContainsKey(identifier))
                    {
                        // If we have already seen this user, just skip and move on.
                        continue;
                    }
                    else
                    {
                        // Indicate we have seen this user before.
                        userCache[identifier] = true;
                    }

                    // The lookup uses the original casing, taken from the first key seen for that
                    // user; a null result adds nothing.
                    DrasaVioUserPin pin = DataStore.RetrieveUserPin(key.Domain, key.Username);
                    if (null != pin)
                        returnVal.Add(pin);

                }
                catch (NullReferenceException) { 
                    // Keys without a domain or username are skipped.
                }
			}
			return returnVal.ToArray();
		}
	}
}
