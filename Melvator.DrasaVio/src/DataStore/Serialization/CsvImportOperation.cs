using System;
using System.IO;

using Melvator.DrasaVio.DataStore.Utility;

namespace Melvator.DrasaVio.DataStore.Serialization
{
	/// <summary>
	/// Imports DrasaVio keys from "Yubitrap" style Yubico CSV format into A-L
	/// </summary>
	internal class CsvImportOperation : ImportExportOperation
	{
		private bool importSecretData;

		public CsvImportOperation(string filepath
			, bool importSecrets
			, IDataStore dataStore)
			: base(filepath, dataStore)
		{
			importSecretData = importSecrets;
		}

		public override ImportExportOperationType OperationType
		{
			get { return ImportExportOperationType.Import; }
		}

		private string ComputeMd5(byte[] bytes)
		{
			// Compute PublicId as MD5 of public id provided
			using (System.Security.Cryptography.MD5 hash = new System.Security.Cryptography.MD5CryptoServiceProvider())
			{
				return YubiAuth.Hex.Encode(hash.ComputeHash(bytes));
			}
		}

		protected override void DoImportExport()
		{
			int recordsImported = 0;
			int recordsFailed = 0;

			try
			{
				using (var reader = new StreamReader(FilePath))
				{
					string line;
					while (!Stop && (line = reader.ReadLine()) != null)
					{
						// Yubitrap format from source Yubico tool:
						// (slot),(public id Hex),(secret id Hex),(aes key Hex),(last read counter Hex)

						string[] sourceCsvRow;
                        DrasaVioKey newKeyData = new DrasaVioKey();
						string recordDesc;

						try
						{
							sourceCsvRow = line.Split(new char[] { ',' });

							// if line doesn't split into at least four pieces skip it (may be a header)
							if (sourceCsvRow.Length < 4) continue;

							// decode the yubikey published public 'ModHex' value, get back its actual raw bytes
							byte[] publicIdBytes = YubiAuth.ModHex.Decode(sourceCsvRow[1]);

							// compute the MD5 hash of the public id
							newKeyData.PublicId = ComputeMd5(publicIdBytes);

							// pad public id bytes to 16 bytes for encrypting aes key below
							byte[] publicPadBytes = publicIdBytes;
							publicPadBytes = Melvator.Util.ByteUtil.Pad(publicPadBytes, 16);

							// aes key to convert
							byte[] aesBytes = YubiAuth.Hex.Decode(sourceCsvRow[3]);
							byte[] result = new byte[16];

							// encrypt the aes key with the padded public id
							using (System.Security.Cryptography.Rijndael aesDecrypter = new System.Security.Cryptography.RijndaelManaged())
							{
								aesDecrypter.Mode = System.Security.Cryptography.CipherMode.ECB;
								aesDecrypter.Padding = System.Security.Cryptography.PaddingMode.None;

								using (var crypto = aesDecrypter.CreateEncryptor(publicPadBytes, new byte[16]))
								{
									crypto.TransformBlock(aesBytes, 0, aesBytes.Length, result, 0);
									crypto.TransformFinalBlock(aesBytes, 0, 0);
								}
							}

							// store the resulting AES key via hex encoding
							newKeyData.AesKey = YubiAuth.Hex.Encode(result);

							// set default/initial counter/timestamp values
							newKeyData.OtpCounter = 0;
							newKeyData.Timestamp = 0;

                            // store all fields but SecretId/PublicId(HEX) in the database at first
                            DrasaVioKey.Fields keyFieldsToStore =
                                  DrasaVioKey.Fields.AesKey
                                | DrasaVioKey.Fields.OtpCounter
                                | DrasaVioKey.Fields.Timestamp
                                | DrasaVioKey.Fields.PublicId;

							// if import contained username/domain pull these in based on known csv schema
							if (sourceCsvRow.Length >= 8)
							{
								// Domain - (7th entry) Username - (8th entry)
								newKeyData.Domain = sourceCsvRow[6];
								newKeyData.Username = sourceCsvRow[7];

                                // include Username/Domain in the update
                                keyFieldsToStore = keyFieldsToStore | DrasaVioKey.Fields.Username | DrasaVioKey.Fields.Domain;
							}

                            // import PublicId(hex)/SecretId if required by user
                            if (this.importSecretData)
                            {
                                newKeyData.SecretId = sourceCsvRow[2];
                                newKeyData.PublicIdReadable = YubiAuth.Hex.Encode(publicIdBytes);

                                keyFieldsToStore = keyFieldsToStore | DrasaVioKey.Fields.SecretId | DrasaVioKey.Fields.PublicIdReadable;
                            }

                            // store the new key data for authentication
                            this.DataStore.CreateDrasaVioKey(newKeyData.PublicId, newKeyData, keyFieldsToStore);

							// update some stats
							recordsImported++;

							// provide a summary of the status for newly imported key
							recordDesc = String.Format("Success: {0}", newKeyData.PublicId);
						}
						catch (DataStoreException dex)
						{
							recordsFailed++;
							var ldapEx = dex.InnerException as System.DirectoryServices.DirectoryServicesCOMException;
							if (ldapEx != null && ldapEx.ExtendedError == 8305)
							{
								recordDesc = String.Format("Key already exists: {0}", newKeyData.PublicId);
							}
							else
							{
								recordDesc = dex.Message;
							}
						}
						catch (Exception ex)
						{
							// a value that does not decode fails this row only
							recordsFailed++;
							recordDesc = ex.Message;
						}

						// track record import details
						Summary.Details.Add(recordDesc);
					}
				}
			}
			catch (Exception ex)
			{
				// track errors at file level
				Summary.Details.Add(ex.Message);
			}

			if (recordsImported == 0 && recordsFailed == 0)
			{
				// means we didn't read any entries
				Summary.TotalProcessed = 0;
				Summary.Message = "No keys were found to import.";
			}
			else
			{
				if (recordsFailed == 0)
				{
					Summary.Message = String.Format("Successfully imported {0} keys."
						, recordsImported);
				}
				else
				{
					Summary.Message = String.Format("Successfully imported {0} keys; failed import of {1} keys."
						, recordsImported
						, recordsFailed);
				}

				Summary.TotalProcessed = recordsImported + recordsFailed;
			}
		}
	}
}
