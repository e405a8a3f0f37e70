/*
 * Reads one package part as XML into per-path entry records, and provides a cipher-feedback stream
 * mode that resynchronises after its first block. OptionsParser.Load takes a display name and
 * description from the root element. For each matching child it gathers path, media type, version,
 * size and optional encryption parameters, and stores an EncryptedEntry handler and a
 * ResourceRecord per distinct path while updating shared FlagState. FeedbackModeTransform wraps a
 * block transform and XORs data with keystream made by encrypting a register of recent ciphertext.
 * Initialize must run before TransformBlock, and each call handles exactly one block.
 */
using System;

internal sealed class OptionsParser
{
	/// <summary>
	/// Returned by GetSettings; Load passes it to FormatDetector and sets Compressed on it when any
	/// entry carries encryption data.
	/// </summary>
	private FlagState settings;

	/// <summary>
	/// EncryptedEntry objects keyed by entry path; the first element for a path wins and later
	/// duplicates are ignored.
	/// </summary>
	private System.Collections.Hashtable handlers;

	/// <summary>
	/// ResourceRecord objects in document order, one per distinct path, matching the keys added to
	/// handlers.
	/// </summary>
	private System.Collections.ArrayList entries;

	private string displayName;

	private string description;

	/// <summary>
	/// Media type per path; unlike handlers, a later duplicate path overwrites the earlier value,
	/// and a missing media type attribute stores null.
	/// </summary>
	internal System.Collections.Hashtable mediaTypes;

	internal OptionsParser()
	{
		this.settings = new FlagState();
		// Ods is the starting kind before any media type has been examined.
		this.settings.Kind = DocumentFormat2.Ods;
		this.handlers = new System.Collections.Hashtable();
		this.entries = new System.Collections.ArrayList();
		this.mediaTypes = new System.Collections.Hashtable();
	}

	internal FlagState GetSettings()
	{
		return this.settings;
	}

	internal System.Collections.Hashtable GetHandlers()
	{
		return this.handlers;
	}

	internal string GetDisplayName()
	{
		return this.displayName;
	}

	internal string GetDescription()
	{
		return this.description;
	}

	internal System.Collections.ArrayList GetEntries()
	{
		return this.entries;
	}

	/// <summary>
	/// Fills the fields above from the part if the package has it; a second call adds only paths
	/// not already in handlers.
	/// </summary>
	internal void Load(Package package)
	{
		TokenReader reader = StreamFactory.OpenPart(package, StringPool.Lookup(-187815952), true);
		// A missing part is not an error: all collections stay empty and the display name and
		// description stay null.
		if (reader == null)
		{
			return;
		}
		// The finally block closes the reader on every exit, including the early return for an
		// empty root and any exception while parsing.
		try
		{
		reader.MoveToContent();
		this.displayName = reader.GetAttribute(StringPool.Lookup(-187814654), null);
		this.description = reader.GetAttribute(StringPool.Lookup(-187814922), null);
		// An empty root has no children to walk, so only its attributes are kept.
		if (reader.IsEmptyElement())
		{
			return;
		}
		// Once FormatDetector reports a match, later media types are not offered to it, so the
		// first recognised type decides.
		bool detected = false;
		reader.Read();
		// Elements other than the entry element are skipped whole.
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187812770))
			{
				string fullPath = null;
				string mediaType = null;
				string version = null;
				// -1 stays when the size attribute is absent.
				int size = -1;
				// Stays null for entries without the nested encryption element, so EncryptedEntry
				// and SetKey then receive null.
				EncryptionInfo encryptionInfo = null;
				if (reader.HasAttributes())
				{
					while (reader.MoveToNextAttribute())
					{
						if (reader.GetLocalName() == StringPool.Lookup(-187815175))
						{
							mediaType = reader.GetValue();
							if (!detected)
							{
								detected = FormatDetector.ApplyContentType(this.settings, mediaType);
							}
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-187815191))
						{
							fullPath = reader.GetValue();
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-187814922))
						{
							version = reader.GetValue();
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-187747342))
						{
							size = reader.GetValueAsInt(0);
						}
					}
					// Returns from the attributes to the element so IsEmptyElement and Read below
					// act on the element itself.
					reader.MoveToElement();
				}
				this.mediaTypes[fullPath] = mediaType;
				if (reader.IsEmptyElement())
				{
					reader.Skip();
				}
				else
				{
					reader.Read();
					while (NodeLookup.ReadToElement(reader))
					{
						if (reader.GetLocalName() == StringPool.Lookup(-187812802))
						{
							string checksumTypeAttribute = StringPool.Lookup(-187938665);
							string checksumAttribute = StringPool.Lookup(-187937949);
							string defaultAlgorithm = StringPool.Lookup(-187816509);
							string algorithmElement = StringPool.Lookup(-187937936);
							string algorithmNameAttribute = StringPool.Lookup(-187937984);
							string initializationVectorAttribute = StringPool.Lookup(-187937953);
							string defaultKeyDerivation = StringPool.Lookup(-187816872);
							string keyDerivationElement = StringPool.Lookup(-187937997);
							string keyDerivationNameAttribute = StringPool.Lookup(-187938034);
							string keySizeAttribute = StringPool.Lookup(-187937824);
							string iterationCountAttribute = StringPool.Lookup(-187937807);
							string saltAttribute = StringPool.Lookup(-187937841);
							string startKeyElement = StringPool.Lookup(-187937840);
							string startKeyNameAttribute = StringPool.Lookup(-187937867);
							// This uses the same pool key as keySizeAttribute, so both child
							// elements read their size from an attribute of the same name.
							string startKeySizeAttribute = StringPool.Lookup(-187937824);
							string defaultStartKey = StringPool.Lookup(-187695750);
							string checksumType = null;
							byte[] checksum = null;
							// Defaults kept when an attribute is absent: key size 16, iteration
							// count 1024, start key size 20, and pooled names for algorithm, key
							// derivation and start key.
							string algorithmName = defaultAlgorithm;
							byte[] initializationVector = null;
							string keyDerivationName = defaultKeyDerivation;
							int keySize = 16;
							int iterationCount = 1024;
							byte[] salt = null;
							string startKeyName = defaultStartKey;
							int startKeySize = 20;
							if (reader.HasAttributes())
							{
								while (reader.MoveToNextAttribute())
								{
									if (reader.GetLocalName() == checksumTypeAttribute)
									{
										checksumType = reader.GetValue();
									}
									else if (reader.GetLocalName() == checksumAttribute)
									{
										checksum = reader.GetValueAsBase64();
									}
								}
								reader.MoveToElement();
							}
							if (reader.IsEmptyElement())
							{
								reader.Skip();
							}
							else
							{
								reader.Read();
								while (NodeLookup.ReadToElement(reader))
								{
									if (reader.GetLocalName() == algorithmElement)
									{
										if (reader.HasAttributes())
										{
											while (reader.MoveToNextAttribute())
											{
												if (reader.GetLocalName() == algorithmNameAttribute)
												{
													algorithmName = reader.GetValue();
												}
												else if (reader.GetLocalName() == initializationVectorAttribute)
												{
													initializationVector = reader.GetValueAsBase64();
												}
											}
											reader.MoveToElement();
										}
										// After its attributes are read, the whole element,
										// including any children, is skipped.
										reader.Skip();
									}
									else if (reader.GetLocalName() == keyDerivationElement)
									{
										if (reader.HasAttributes())
										{
											while (reader.MoveToNextAttribute())
											{
												if (reader.GetLocalName() == keyDerivationNameAttribute)
												{
													keyDerivationName = reader.GetValue();
												}
												else if (reader.GetLocalName() == keySizeAttribute)
												{
													keySize = reader.GetValueAsInt(128);
												}
												else if (reader.GetLocalName() == iterationCountAttribute)
												{
													iterationCount = reader.GetValueAsInt(10000);
												}
												else if (reader.GetLocalName() == saltAttribute)
												{
													salt = reader.GetValueAsBase64();
												}
											}
											reader.MoveToElement();
										}
										reader.Skip();
									}
									else if (reader.GetLocalName() == startKeyElement)
									{
										if (reader.HasAttributes())
										{
											while (reader.MoveToNextAttribute())
											{
												if (reader.GetLocalName() == startKeyNameAttribute)
												{
													startKeyName = reader.GetValue();
												}
												else if (reader.GetLocalName() == startKeySizeAttribute)
												{
													startKeySize = reader.GetValueAsInt(128);
												}
											}
											reader.MoveToElement();
										}
										reader.Skip();
									}
									else
									{
										reader.Skip();
									}
								}
							}
							// Any entry with encryption data sets Compressed on the shared
							// settings; nothing here clears it again.
							this.settings.Compressed = true;
							// Only the last encryption element inside an entry survives, since
							// each one replaces encryptionInfo.
							encryptionInfo = new EncryptionInfo(checksumType, checksum, algorithmName, initializationVector, keyDerivationName, keySize, iterationCount, salt, startKeyName, startKeySize);
						}
						else
						{
							reader.Skip();
						}
					}
				}
				// For a duplicate path the first handler and record are kept; the record gets the
				// same EncryptionInfo as its handler.
				if (!this.handlers.Contains(fullPath))
				{
					EncryptedEntry entry = new EncryptedEntry(fullPath, encryptionInfo, package);
					this.handlers.Add(fullPath, entry);
					ResourceRecord record = new ResourceRecord(mediaType, fullPath, version, size);
					record.SetKey(encryptionInfo);
					this.entries.Add(record);
				}
			}
			else
			{
				reader.Skip();
			}
		}
		}
		finally
		{
			reader.Close();
		}
	}
}

/// <summary>
/// Uses the wrapped transform only as a forward block function: output is input XOR keystream, and
/// keystream comes from encrypting the feedback register.
/// </summary>
internal sealed class FeedbackModeTransform : IStreamTransform
{
	/// <summary>
	/// The IV, right-aligned and zero-padded to the block size by Initialize; Reset copies it into
	/// feedback.
	/// </summary>
	private byte[] initialVector;

	/// <summary>
	/// Register encrypted to make the next keystream; it holds ciphertext, taken from output when
	/// encrypting and from input when decrypting.
	/// </summary>
	private byte[] feedback;

	private byte[] keyStream;

	private readonly IStreamTransform cipher;

	private readonly int blockSize;

	/// <summary>
	/// Bytes processed, used only to pick the phase: 0 is the first block, blockSize the second,
	/// larger the steady state; it stops growing at 2 * blockSize.
	/// </summary>
	private int count;

	private bool forEncryption;

	public FeedbackModeTransform(IStreamTransform cipher)
	{
		this.cipher = cipher;
		// The inner transform's GetPosition value is taken as the block size; the block code
		// indexes blockSize - 2, so it needs at least 2.
		this.blockSize = cipher.GetPosition();
		this.initialVector = new byte[this.blockSize];
		this.feedback = new byte[this.blockSize];
		this.keyStream = new byte[this.blockSize];
	}

	public IStreamTransform GetInnerTransform()
	{
		return this.cipher;
	}

	public string GetText()
	{
		return this.cipher.GetText() + StringPool.Lookup(-188374819);
	}

	public bool IsDone()
	{
		return true;
	}

	public int GetPosition()
	{
		return this.cipher.GetPosition();
	}

	/// <summary>
	/// Direction is fixed by the last Initialize call.
	/// </summary>
	public int TransformBlock(byte[] input, int inOffset, byte[] output, int outOffset)
	{
		if (this.forEncryption)
		{
			return this.EncryptBlock(input, inOffset, output, outOffset);
		}
		return this.DecryptBlock(input, inOffset, output, outOffset);
	}

	/// <summary>
	/// Restarts from the IV, so the next block is treated as the first again.
	/// </summary>
	public void Reset()
	{
		this.count = 0;
		System.Array.Copy(this.initialVector, 0, this.feedback, 0, this.feedback.Length);
		this.cipher.Reset();
	}

	/// <summary>
	/// Example with block size 16 and an 8-byte IV: the IV goes to indices 8..15 and 0..7 are
	/// zeroed; an IV of 16 or more bytes contributes only its first 16. Without CascadeStream
	/// parameters the earlier IV is kept, all zeros on a new object.
	/// </summary>
	public void Initialize(bool forEncryption, CipherParameters parameters)
	{
		this.forEncryption = forEncryption;
		if (parameters is CascadeStream)
		{
			CascadeStream cascade = (CascadeStream)parameters;
			byte[] iv = cascade.GetIV();
			if (iv.Length < this.initialVector.Length)
			{
				System.Array.Copy(iv, 0, this.initialVector, this.initialVector.Length - iv.Length, iv.Length);
				for (int i = 0; i < this.initialVector.Length - iv.Length; i++)
				{
					this.initialVector[i] = 0;
				}
			}
			else
			{
				System.Array.Copy(iv, 0, this.initialVector, 0, this.initialVector.Length);
			}
			parameters = cascade.GetParameters();
		}
		// Reset runs first so feedback holds the new IV and count restarts at 0.
		this.Reset();
		// The inner transform is always set to encrypt, because both directions here XOR with
		// encrypted feedback and never invert the cipher.
		this.cipher.Initialize(true, parameters);
	}

	/// <summary>
	/// XOR is its own inverse, so this helper serves both encryption and decryption.
	/// </summary>
	private byte EncryptByte(byte data, int index)
	{
		return (byte)(this.keyStream[index] ^ data);
	}

	private int EncryptBlock(byte[] input, int inOffset, byte[] output, int outOffset)
	{
		// Each call handles exactly one full block; too little input or output space throws.
		if (inOffset + this.blockSize > input.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188386451));
		}
		if (outOffset + this.blockSize > output.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188389629));
		}
		// Steady state: the first two bytes use the last two keystream bytes left from the
		// previous call; feedback, now the previous block's ciphertext bytes 2..end followed by
		// these two, is then encrypted and its first blockSize - 2 bytes cover the rest.
		if (this.count > this.blockSize)
		{
			byte value = this.EncryptByte(input[inOffset], this.blockSize - 2);
			output[outOffset] = value;
			this.feedback[this.blockSize - 2] = value;
			value = this.EncryptByte(input[inOffset + 1], this.blockSize - 1);
			output[outOffset + 1] = value;
			this.feedback[this.blockSize - 1] = value;
			this.cipher.TransformBlock(this.feedback, 0, this.keyStream, 0);
			for (int i = 2; i < this.blockSize; i++)
			{
				value = this.EncryptByte(input[inOffset + i], i - 2);
				output[outOffset + i] = value;
				this.feedback[i - 2] = value;
			}
		}
		else if (this.count == 0)
		{
			this.cipher.TransformBlock(this.feedback, 0, this.keyStream, 0);
			for (int j = 0; j < this.blockSize; j++)
			{
				byte value = this.EncryptByte(input[inOffset + j], j);
				output[outOffset + j] = value;
				this.feedback[j] = value;
			}
			this.count += this.blockSize;
		}
		else if (this.count == this.blockSize)
		{
			this.cipher.TransformBlock(this.feedback, 0, this.keyStream, 0);
			output[outOffset] = this.EncryptByte(input[inOffset], 0);
			output[outOffset + 1] = this.EncryptByte(input[inOffset + 1], 1);
			System.Array.Copy(this.feedback, 2, this.feedback, 0, this.blockSize - 2);
			System.Array.Copy(output, outOffset, this.feedback, this.blockSize - 2, 2);
			this.cipher.TransformBlock(this.feedback, 0, this.keyStream, 0);
			for (int k = 2; k < this.blockSize; k++)
			{
				output[outOffset + k] = this.EncryptByte(input[inOffset + k], k - 2);
				this.feedback[k - 2] = output[outOffset + k];
			}
			this.count += this.blockSize;
		}
		return this.blockSize;
	}

	private int DecryptBlock(byte[] input, int inOffset, byte[] output, int outOffset)
	{
		if (inOffset + this.blockSize > input.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188386451));
		}
		if (outOffset + this.blockSize > output.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188389629));
		}
		// Mirrors EncryptBlock, but the ciphertext is the input, so feedback is filled from input
		// bytes.
		if (this.count > this.blockSize)
		{
			byte value = input[inOffset];
			this.feedback[this.blockSize - 2] = value;
			output[outOffset] = this.EncryptByte(value, this.blockSize - 2);
			value = input[inOffset + 1];
			this.feedback[this.blockSize - 1] = value;
			output[outOffset + 1] = this.EncryptByte(value, this.blockSize - 1);
			this.cipher.TransformBlock(this.feedback, 0, this.keyStream, 0);
			for (int i = 2; i < this.blockSize; i++)
			{
				value = input[inOffset + i];
				this.feedback[i - 2] = value;
				output[outOffset + i] = this.EncryptByte(value, i - 2);
			}
		}
		else if (this.count == 0)
		{
			this.cipher.TransformBlock(this.feedback, 0, this.keyStream, 0);
			for (int j = 0; j < this.blockSize; j++)
			{
				this.feedback[j] = input[inOffset + j];
				output[outOffset + j] = this.EncryptByte(input[inOffset + j], j);
			}
			this.count += this.blockSize;
		}
		else if (this.count == this.blockSize)
		{
			this.cipher.TransformBlock(this.feedback, 0, this.keyStream, 0);
			int k;
			// Both ciphertext bytes are saved before output is written, so feedback still gets
			// ciphertext when output overwrites input in place.
			byte first = input[inOffset];
			byte second = input[inOffset + 1];
			output[outOffset] = this.EncryptByte(first, 0);
			output[outOffset + 1] = this.EncryptByte(second, 1);
			System.Array.Copy(this.feedback, 2, this.feedback, 0, this.blockSize - 2);
			this.feedback[this.blockSize - 2] = first;
			this.feedback[this.blockSize - 1] = second;
			this.cipher.TransformBlock(this.feedback, 0, this.keyStream, 0);
			for (k = 2; k < this.blockSize; k++)
			{
				byte value = input[inOffset + k];
				this.feedback[k - 2] = value;
				output[outOffset + k] = this.EncryptByte(value, k - 2);
			}
			this.count += this.blockSize;
		}
		return this.blockSize;
	}
}
