/*
 * Holds several unrelated helpers that share no state: a header writer for document properties, a
 * wrapper around a three-part encoded structure, a 32-bit string hash, a tag-driven reader that
 * keeps one record section, a streaming BLAKE2b-style hash state, a formula token type, a builder
 * for a filter record with child records, loader options, and a plain holder for shape mapping
 * data. The hash state has a required call order: construct, write bytes, then call CopyTo. CopyTo
 * finalizes, emits the digest and resets the state for reuse.
 */
using System;

internal sealed class HeaderWriter10
{
	/// <summary>
	/// Writes one header element and then a fixed series of name/value pairs, in the order given.
	/// Every name comes from StringPool. The closing CloseAll is issued only after all child
	/// writes, so nothing may be written to this writer for the header after it.
	/// </summary>
	public static void WriteHeader(TextElementWriter writer, string title, string subject, string creator, string keywords, string description, string lastModifiedBy, string revision, DateTime created, DateTime modified, DateTime printed, string category)
	{
		writer.BeginElement(StringPool.Lookup(-187851161));
		writer.WriteElement(StringPool.Lookup(-187851137), StringPool.Lookup(-187851188));
		writer.WriteElement(StringPool.Lookup(-187813935), StringPool.Lookup(-187705699));
		writer.WriteElement(StringPool.Lookup(-187851246), StringPool.Lookup(-187851026));
		writer.WriteElement(StringPool.Lookup(-187851058), StringPool.Lookup(-187851099));
		writer.WriteElement(StringPool.Lookup(-187813149), StringPool.Lookup(-187813133));
		writer.WriteAttributeIfNotEmpty(StringPool.Lookup(-187813978), title);
		writer.WriteAttributeIfNotEmpty(StringPool.Lookup(-187851130), subject);
		writer.WriteAttributeIfNotEmpty(StringPool.Lookup(-187813961), creator);
		writer.WriteAttributeIfNotEmpty(StringPool.Lookup(-187851119), keywords);
		writer.WriteAttributeIfNotEmpty(StringPool.Lookup(-187854493), description);
		writer.WriteAttributeIfNotEmpty(StringPool.Lookup(-187854466), lastModifiedBy);
		// Revision goes through WriteAttribute and created through WriteDateAttribute, unlike the
		// neighbouring text fields. Modified and printed use the local helper, which can omit them
		// entirely.
		writer.WriteAttribute(StringPool.Lookup(-187854506), revision);
		writer.WriteDateAttribute(StringPool.Lookup(-187854560), created);
		HeaderWriter10.WriteDateElement(writer, StringPool.Lookup(-187854529), modified);
		HeaderWriter10.WriteDateElement(writer, StringPool.Lookup(-187854579), printed);
		writer.WriteAttributeIfNotEmpty(StringPool.Lookup(-187854574), category);
		writer.CloseAll();
	}

	/// <summary>
	/// Emits a date entry only when the date is set: a start tag built from a pooled prefix plus
	/// the given name, one fixed name/value pair, the formatted date text, then a line break.
	/// </summary>
	private static void WriteDateElement(TextElementWriter writer, string name, DateTime value)
	{
		// A default DateTime has Year 1, so default(DateTime) fails this test and nothing is
		// written for that date.
		bool hasDate = value.Year > 1;
		if (hasDate)
		{
			writer.WriteStart(StringPool.Lookup(-187854356) + name);
			writer.WriteElement(StringPool.Lookup(-187854339), StringPool.Lookup(-187854398));
			writer.WriteText(StringConverter.FormatDateTime(value));
			writer.NewLine();
		}
	}
}

/// <summary>
/// Wraps an encoded sequence of exactly three parts: a ShapeResult, an Algorithm and a
/// DerBitString. Most getters simply forward to the first part.
/// </summary>
internal sealed class Converter3 : SerializableBase
{
	private readonly ShapeResult key;
	private readonly Algorithm meta;
	private readonly DerBitString seal;
	private Converter3(ElementSet elements)
	{
		// Any sequence whose count is not 3 is rejected before any part is cast, so a partly built
		// instance never exists.
		bool hasWrongCount = elements.Count() != 3;
		if (hasWrongCount)
		{
			throw new ArgumentException(StringPool.Lookup(-188309024), StringPool.Lookup(-188309034));
		}
		this.key = ShapeResult.Cast(elements[0]);
		this.meta = Algorithm.CreateFromObject(elements[1]);
		this.seal = DerBitString.FromObject(elements[2]);
	}

	public static Converter3 FromReader(Source source, bool explicitTag)
	{
		return Converter3.FromObject(ElementSet.FromAsn1Object(source, explicitTag));
	}

	/// <summary>
	/// Returns the same instance if given one, null for null, and otherwise parses the value as a
	/// sequence. A value that is neither may fail inside ElementSet.FromObject or the part casts.
	/// </summary>
	public static Converter3 FromObject(object value)
	{
		bool isConverter = value is Converter3;
		Converter3 result;
		if (isConverter)
		{
			result = (Converter3)value;
		}
		else
		{
			bool hasValue = value != null;
			if (hasValue)
			{
				result = new Converter3(ElementSet.FromObject(value));
			}
			else
			{
				result = null;
			}
		}
		return result;
	}

	public ShapeResult GetKey()
	{
		return this.key;
	}

	public TwoArgumentSpec[] GetColumns()
	{
		return this.key.GetItems();
	}

	public System.Collections.IEnumerable GetRows()
	{
		return this.key.GetEnumerable();
	}

	public Algorithm GetMeta()
	{
		return this.meta;
	}

	public DerBitString GetSeal()
	{
		return this.seal;
	}

	public byte[] GetSealBytes()
	{
		return this.seal.GetBytesStrict();
	}

	public int GetCount()
	{
		return this.key.GetCount();
	}

	public AlternateKey GetExtent()
	{
		return this.key.GetMode();
	}

	public PaintSource GetRange()
	{
		return this.key.GetPrimary();
	}

	public PaintSource GetBounds()
	{
		return this.key.GetSecondary();
	}

	/// <summary>
	/// Re-encodes the parts in the same order the private constructor reads them (key, meta, seal).
	/// Changing either order breaks round-tripping through FromObject.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		SerializableBase[] array = new SerializableBase[]
		{
			this.key,
			this.meta,
			this.seal
		};
		return new DerSequence(array);
	}
}

internal sealed class HashUtil
{
	/// <summary>
	/// Computes the 32-bit FNV-1a hash over the UTF-16 code units of the string. A null string
	/// gives 0, and an empty string gives the offset basis 2166136261.
	/// </summary>
	internal static uint ComputeHash(string text)
	{
		uint hash = 0U;
		bool hasText = text != null;
		if (hasText)
		{
			// Relies on default unchecked arithmetic so the product wraps modulo 2^32. For "a"
			// (97): (97 XOR 2166136261) * 16777619 wraps to 0xE40C292C.
			hash = 2166136261U;
			for (int i = 0; i < text.Length; i++)
			{
				hash = (((uint)text[i]) ^ hash) * 16777619U;
			}
		}
		return hash;
	}
}

/// <summary>
/// Reads a tag/wire stream and keeps only the section found under field 2. It replaces the owning
/// session's entry list when constructed.
/// </summary>
internal sealed class GroupGraph
{
    private Session session;
    internal RecordReader5 section;
    internal System.Collections.Generic.List<GroupNode> items;
    /// <summary>
    /// Side effect: the session's Entries is replaced with a fresh empty EntryList8 each time a
    /// graph is built for it.
    /// </summary>
    internal GroupGraph(Session owner)
    {
        session = owner;
        owner.Entries = new EntryList8();
        items = new System.Collections.Generic.List<GroupNode>();
    }
    /// <summary>
    /// Loops over tags until field number 0. Field 2 is parsed into a new RecordReader5, and the
    /// last one read wins. Every other field, known or not, falls through to SkipField so the
    /// stream stays aligned.
    /// </summary>
    internal void Dispatch(ByteReader2 reader)
    {
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            int fieldNumber = token.FieldNumber;
            switch (fieldNumber)
            {
                default:
                    break;
                case 0:
                    return;
                // Continue bypasses SkipField because ReadRecords has already consumed this
                // field's payload; skipping it again would desynchronize the reader.
                case 2:
                    RecordReader5 recordReader = new RecordReader5(session);
                    recordReader.ReadRecords(reader);
                    section = recordReader;
                    continue;
                case 1:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    break;
                case 10:
                    break;
                case 11:
                    break;
                case 12:
                    break;
                case 13:
                    break;
                case 14:
                    break;
                case 15:
                    break;
                case 16:
                    break;
                case 17:
                    break;
                case 18:
                    break;
            }

            reader.SkipField(token.WireType);
        }
    }
}

/// <summary>
/// A streaming hash state using 128-byte blocks, 16 words of working state and 12 rounds per block.
/// The last block is always held back in the buffer so that it can be compressed with the final
/// flag set.
/// </summary>
internal sealed class Blake2bState : BlockCipher
{
    private static readonly ulong[] iv;
    private int digestLength = 64;
    private int keyLength;
    private byte[] salt;
    private byte[] personalization;
    private byte[] key;
    private byte[] buffer;
    /// <summary>
    /// Bytes in the buffer, from 0 to 128. A value of 128 means a full block is waiting and is
    /// compressed only when more data arrives or at CopyTo.
    /// </summary>
    private int bufferPosition;
    private ulong[] internalState = new ulong[16];
    private ulong[] chainValue;
    /// <summary>
    /// Together with counterHigh this forms a 128-bit count of bytes processed. The low word is
    /// carried into the high word whenever it wraps to zero.
    /// </summary>
    private ulong counterLow;
    private ulong counterHigh;
    private ulong finalFlag;

    private static readonly byte[,] sigma;

    /// <summary>
    /// Copies every field and clones every array, so the two states can be written and finalized
    /// independently. The working state is not copied because Compress rebuilds it for each block.
    /// </summary>
    public Blake2bState(Blake2bState other)
    {
        bufferPosition = other.bufferPosition;
        buffer = ByteUtil.Clone(other.buffer);
        keyLength = other.keyLength;
        key = ByteUtil.Clone(other.key);
        digestLength = other.digestLength;
        chainValue = ByteUtil.Clone(other.chainValue);
        personalization = ByteUtil.Clone(other.personalization);
        salt = ByteUtil.Clone(other.salt);
        counterLow = other.counterLow;
        counterHigh = other.counterHigh;
        finalFlag = other.finalFlag;
    }

    /// <summary>
    /// Size is given in bits and must be a multiple of 8 between 8 and 512. For example, 256 gives
    /// a 32-byte digest, while 100 is rejected because 100 % 8 is 4.
    /// </summary>
    public Blake2bState(int digestSizeInBits)
    {
        if (digestSizeInBits < 8 || (digestSizeInBits > 512 || digestSizeInBits % 8 != 0))
        {
            throw new System.ArgumentException(StringPool.Lookup(-188384922));
        }
        buffer = new byte[128];
        keyLength = 0;
        digestLength = digestSizeInBits / 8;
        Init();
    }

    public Blake2bState(byte[] keyBytes)
    {
        buffer = new byte[128];
        if (keyBytes != null)
        {
            key = new byte[keyBytes.Length];
            System.Array.Copy(keyBytes, 0, key, 0, keyBytes.Length);
            if (keyBytes.Length > 64)
            {
                throw new System.ArgumentException(StringPool.Lookup(-188384975));
            }
            keyLength = keyBytes.Length;
            System.Array.Copy(keyBytes, 0, buffer, 0, keyBytes.Length);
            // The key, zero-padded to 128 bytes, is treated as a full first block. It is
            // compressed before any message data, or alone at CopyTo if no data was written.
            bufferPosition = 128;
        }
        digestLength = 64;
        Init();
    }

    /// <summary>
    /// Digest length is in bytes (1 to 64). Salt and personalization must be exactly 16 bytes when
    /// given, and a key may be at most 64 bytes.
    /// </summary>
    public Blake2bState(byte[] keyBytes, int digestBytes, byte[] saltBytes, byte[] personalizationBytes)
    {
        if (digestBytes < 1 || digestBytes > 64)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188385005));
        }
        digestLength = digestBytes;
        buffer = new byte[128];
        if (saltBytes != null)
        {
            if (saltBytes.Length != 16)
            {
                throw new System.ArgumentException(StringPool.Lookup(-188384832));
            }
            salt = new byte[16];
            System.Array.Copy(saltBytes, 0, salt, 0, saltBytes.Length);
        }
        if (personalizationBytes != null)
        {
            if (personalizationBytes.Length != 16)
            {
                throw new System.ArgumentException(StringPool.Lookup(-188384843));
            }
            personalization = new byte[16];
            System.Array.Copy(personalizationBytes, 0, personalization, 0, personalizationBytes.Length);
        }
        if (keyBytes != null)
        {
            if (keyBytes.Length > 64)
            {
                throw new System.ArgumentException(StringPool.Lookup(-188384975));
            }
            key = new byte[keyBytes.Length];
            System.Array.Copy(keyBytes, 0, key, 0, keyBytes.Length);
            keyLength = keyBytes.Length;
            System.Array.Copy(keyBytes, 0, buffer, 0, keyBytes.Length);
            bufferPosition = 128;
        }
        Init();
    }

    /// <summary>
    /// Builds the chain value only when it is null. This lets Flush force a rebuild by nulling it
    /// first, while constructors call it once.
    /// </summary>
    private void Init()
    {
        if (chainValue == null)
        {
            chainValue = new ulong[8];
            // The first word packs the digest length into the low byte and the key length into the
            // next byte, combined with a fixed constant. A 32-byte digest with a 16-byte key gives
            // 32 | 4096 | 16842752.
            chainValue[0] = iv[0] ^ (ulong)(digestLength | (keyLength << 8) | 16842752);
            chainValue[1] = iv[1];
            chainValue[2] = iv[2];
            chainValue[3] = iv[3];
            chainValue[4] = iv[4];
            chainValue[5] = iv[5];
            if (salt != null)
            {
                chainValue[4] ^= ArrayUtil.ReadUInt64(salt, 0);
                chainValue[5] ^= ArrayUtil.ReadUInt64(salt, 8);
            }
            chainValue[6] = iv[6];
            chainValue[7] = iv[7];
            if (personalization != null)
            {
                chainValue[6] ^= ArrayUtil.ReadUInt64(personalization, 0);
                chainValue[7] ^= ArrayUtil.ReadUInt64(personalization, 8);
            }
        }
    }

    /// <summary>
    /// Rebuilds the 16 working words for one block: 0–7 are the chain value, 8–11 come from iv,
    /// 12–13 are the byte counter XORed with iv, 14 is the final flag XORed with iv, and 15 is
    /// iv[7].
    /// </summary>
    private void InitializeInternalState()
    {
        System.Array.Copy(chainValue, 0, internalState, 0, chainValue.Length);
        System.Array.Copy(iv, 0, internalState, chainValue.Length, 4);
        internalState[12] = counterLow ^ iv[4];
        internalState[13] = counterHigh ^ iv[5];
        internalState[14] = finalFlag ^ iv[6];
        internalState[15] = iv[7];
    }

    /// <summary>
    /// Compresses the buffer only when it is full and another byte arrives, never on filling it.
    /// That way the block just filled can still become the final one.
    /// </summary>
    public void WriteByte(byte value)
    {
        if (128 - bufferPosition == 0)
        {
            counterLow += 128ul;
            if (counterLow == 0ul)
            {
                ++counterHigh;
            }
            Compress(buffer, 0);
            System.Array.Clear(buffer, 0, buffer.Length);
            buffer[0] = value;
            bufferPosition = 1;
        }
        else
        {
            buffer[bufferPosition] = value;
            ++bufferPosition;
        }
    }

    /// <summary>
    /// First tops up and compresses a partly filled buffer if the input overflows it. It then
    /// compresses whole blocks straight from the message and copies the remainder, of 1 to 128
    /// bytes, into the buffer.
    /// </summary>
    public void WriteBytes(byte[] message, int offset, int length)
    {
        if (message == null || length == 0)
        {
            return;
        }
        int remaining = 0;
        if (bufferPosition != 0)
        {
            remaining = 128 - bufferPosition;
            if (remaining < length)
            {
                System.Array.Copy(message, offset, buffer, bufferPosition, remaining);
                counterLow += 128ul;
                if (counterLow == 0ul)
                {
                    ++counterHigh;
                }
                Compress(buffer, 0);
                bufferPosition = 0;
                System.Array.Clear(buffer, 0, buffer.Length);
            }
            else
            {
                System.Array.Copy(message, offset, buffer, bufferPosition, length);
                bufferPosition += length;
                return;
            }
        }
        // The strict < means the last block stays uncompressed. With offset 0, length 256 and an
        // empty buffer: blockLimit is 128, only the block at 0 is compressed, and bytes 128–255 go
        // into the buffer with bufferPosition set to 128.
        int blockLimit = offset + length - 128;
        int position;
        for (position = offset + remaining; position < blockLimit; position += 128)
        {
            counterLow += 128ul;
            if (counterLow == 0ul)
            {
                ++counterHigh;
            }
            Compress(message, position);
        }
        System.Array.Copy(message, position, buffer, 0, offset + length - position);
        // bufferPosition is always 0 here, set above or never raised, so this sets it to the tail
        // length.
        bufferPosition += offset + length - position;
    }

    /// <summary>
    /// Finalizes: sets the final flag, adds the buffered byte count and compresses the zero-padded
    /// buffer. It then writes digestLength bytes at offset and calls Flush, so the state is fresh
    /// for new input, with the key reloaded if any.
    /// </summary>
    public int CopyTo(byte[] output, int offset)
    {
        finalFlag = System.UInt64.MaxValue;
        counterLow += (ulong)bufferPosition;
        if (bufferPosition > 0)
        {
            if (counterLow == 0ul)
            {
                ++counterHigh;
            }
        }
        Compress(buffer, 0);
        System.Array.Clear(buffer, 0, buffer.Length);
        System.Array.Clear(internalState, 0, internalState.Length);
        // Emits whole 8-byte words, then a partial last one. For digestLength 20: words 0 and 1
        // give 8 bytes each, word 2 gives 4, and the loop stops at j=3 because 24 is not less than
        // 20.
        for (int j = 0; j < chainValue.Length && (j * 8) < digestLength; ++j)
        {
            byte[] bytes = ArrayUtil.UInt64ToBytes(chainValue[j]);
            if ((j * 8) < digestLength - 8)
            {
                System.Array.Copy(bytes, 0, output, (offset + (j * 8)), 8);
            }
            else
            {
                System.Array.Copy(bytes, 0, output, (offset + (j * 8)), digestLength - (j * 8));
            }
        }
        System.Array.Clear(chainValue, 0, chainValue.Length);
        Flush();
        return digestLength;
    }

    /// <summary>
    /// Resets counters, flag and buffer, then reloads the key block if one was given. This returns
    /// the state to what the constructor produced.
    /// </summary>
    public void Flush()
    {
        bufferPosition = 0;
        finalFlag = 0ul;
        counterLow = 0ul;
        counterHigh = 0ul;
        // Must be nulled, or Init would keep the finished chain value instead of rebuilding the
        // starting one.
        chainValue = null;
        System.Array.Clear(buffer, 0, buffer.Length);
        if (key != null)
        {
            System.Array.Copy(key, 0, buffer, 0, key.Length);
            bufferPosition = 128;
        }
        Init();
    }

    /// <summary>
    /// Reads 16 little-word message values at offset and runs 12 rounds. Each round mixes the four
    /// columns of the 4x4 working state, then its four diagonals, with sigma choosing which message
    /// words each mix takes.
    /// </summary>
    private void Compress(byte[] message, int offset)
    {
        InitializeInternalState();
        ulong[] words = new ulong[16];
        int i;
        for (i = 0; i < 16; ++i)
        {
            words[i] = ArrayUtil.ReadUInt64(message, offset + (i * 8));
        }
        i = 0;
        while (i < 12)
        {
            Mix(words[sigma[i, 0]], words[sigma[i, 1]], 0, 4, 8, 12);
            Mix(words[sigma[i, 2]], words[sigma[i, 3]], 1, 5, 9, 13);
            Mix(words[sigma[i, 4]], words[sigma[i, 5]], 2, 6, 10, 14);
            Mix(words[sigma[i, 6]], words[sigma[i, 7]], 3, 7, 11, 15);
            Mix(words[sigma[i, 8]], words[sigma[i, 9]], 0, 5, 10, 15);
            Mix(words[sigma[i, 10]], words[sigma[i, 11]], 1, 6, 11, 12);
            Mix(words[sigma[i, 12]], words[sigma[i, 13]], 2, 7, 8, 13);
            Mix(words[sigma[i, 14]], words[sigma[i, 15]], 3, 4, 9, 14);
            ++i;
        }
        // Folds both halves of the working state back into the chain value; this is the only way
        // block output persists.
        for (int j = 0; j < chainValue.Length; ++j)
        {
            chainValue[j] = chainValue[j] ^ internalState[j] ^ internalState[j + 8];
        }
    }

    /// <summary>
    /// Mixes four working words in place using two message words, with rotations of 32, 24, 16 and
    /// 63. Additions wrap modulo 2^64.
    /// </summary>
    private void Mix(ulong first, ulong second, int posA, int posB, int posC, int posD)
    {
        internalState[posA] = internalState[posA] + internalState[posB] + first;
        internalState[posD] = RotateRight(internalState[posD] ^ internalState[posA], 32);
        internalState[posC] = internalState[posC] + internalState[posD];
        internalState[posB] = RotateRight(internalState[posB] ^ internalState[posC], 24);
        internalState[posA] = internalState[posA] + internalState[posB] + second;
        internalState[posD] = RotateRight(internalState[posD] ^ internalState[posA], 16);
        internalState[posC] = internalState[posC] + internalState[posD];
        internalState[posB] = RotateRight(internalState[posB] ^ internalState[posC], 63);
    }

    /// <summary>
    /// C# masks ulong shift counts to 6 bits, so value &lt;&lt; -count shifts left by 64 - count.
    /// For count 24 that is 40, giving a true rotation.
    /// </summary>
    private static ulong RotateRight(ulong value, int count)
    {
        return value >> count | value << -count;
    }

    public string Description => StringPool.Lookup(-188385181);

    public int Length() => digestLength;

    /// <summary>
    /// Reports the 128-byte block size; it is a constant, not the buffer fill level.
    /// </summary>
    public int Position() => 128;

    /// <summary>
    /// Zeroes the stored key and the buffer, which may hold the key block. Chain value and counters
    /// are left as they are.
    /// </summary>
    public void ClearKey()
    {
        if (key != null)
        {
            System.Array.Clear(key, 0, key.Length);
            System.Array.Clear(buffer, 0, buffer.Length);
        }
    }

    public void ClearSalt()
    {
        if (salt != null)
        {
            System.Array.Clear(salt, 0, salt.Length);
        }
    }
}

/// <summary>
/// A token whose selector code and sub-kind both come from a single byte given at construction, and
/// which always reports itself as flagged.
/// </summary>
internal sealed class PtgAreaSame : SelectorBase
{
    private readonly byte code;
    public PtgAreaSame(CellFlags flags, byte value) : base(flags)
    {
        code = value;
    }

    public PtgAreaSame(CellFlags flags, CellFlags first, CellFlags second, byte value) : base(flags, first, second)
    {
        code = value;
    }

    public PtgAreaSame(CellFlags flags, CellFlags[] first, CellFlags[] second, byte value) : base(flags, first, second)
    {
        code = value;
    }

    /// <summary>
    /// The byte widens to int, so masking with 255 keeps the result in 0–255.
    /// </summary>
    public override int SelectorCode => code & 255;
    public override int SubKind => code & 255;
    public override bool IsFlagged => true;
}

/// <summary>
/// A record with kind 2174 and a 60-byte payload, followed on write by child records for each
/// filter value, an optional blank entry and each format item.
/// </summary>
internal sealed class CompositeNode2 : PayloadRecord
{
    private PayloadRecord[] records;

    internal CompositeNode2()
    {
        SetKind((short)2174);
    }

    /// <summary>
    /// Writes its own header and payload first, then the children in the order Build stored them.
    /// </summary>
    internal override void Write(ByteSink2 sink)
    {
        base.Write(sink);
        if (records != null)
        {
            foreach (PayloadRecord record in records)
            {
                record.Write(sink);
            }
        }
    }

    /// <summary>
    /// Fills the payload: a 12-byte range header, the column index at 12, the hidden flag at 14,
    /// value and item counts at 26 and 30, an owner flag at 34 and a table position at 40. It then
    /// builds the child records to match those counts.
    /// </summary>
    internal void Build(CodeEmitter2 emitter)
    {
        // Cleared first, so if Build throws partway, Write emits no stale children from a previous
        // build.
        records = null;
        FilterValues values = (FilterValues)emitter.FilterValue;
        SetSize((short)60);
        payload = new byte[GetSize()];
        int offset = WriteRangeHeader(emitter);
        payload[offset] = (byte)emitter.GetColumnIndex();
        offset += 2;
        if (emitter.IsButtonHidden())
        {
            payload[offset] = 1;
        }
        offset += 4;
        offset += 8;
        // Example: values {"A", "B", item} with blanks included gives Count 3 and itemCount 1, so
        // valueCount is 3 - 1 + 1 = 3 and the records array has room for 4.
        int valueCount = values.Count;
        int itemCount = 0;
        foreach (object value in values)
        {
            if (value is FilterItem)
            {
                itemCount++;
            }
        }
        valueCount -= itemCount;
        if (values.GetIncludeBlanks())
        {
            valueCount++;
        }
        // Counts are written as 4-byte ints in BitConverter's platform byte order.
        System.Array.Copy(System.BitConverter.GetBytes(valueCount), 0, payload, offset, 4);
        offset += 4;
        System.Array.Copy(System.BitConverter.GetBytes(itemCount), 0, payload, offset, 4);
        offset += 4;
        AutoFilter autoFilter = emitter.GetSheet().GetAutoFilter();
        // The flag byte is set when the filter has no owner or a Worksheet3 owner. A Table owner
        // leaves it 0 and supplies a position below instead.
        if (autoFilter.Owner == null || autoFilter.Owner is Worksheet3)
        {
            payload[offset] = 8;
        }
        offset++;
        offset += 5;
        int index = -1;
        if (autoFilter.Owner != null && autoFilter.Owner is Table)
        {
            index = ((Table)autoFilter.Owner).GetPosition();
        }
        System.Array.Copy(System.BitConverter.GetBytes(index), 0, payload, offset, 4);
        // Children are ordered plain values first, then the blank entry, then format items. The
        // array size relies on the counts computed above matching these three loops exactly.
        records = new PayloadRecord[valueCount + itemCount];
        index = 0;
        foreach (object value in values)
        {
            if (!(value is FilterItem))
            {
                RecordBuilder2 builder = new RecordBuilder2();
                builder.AddStringRecord(emitter, value);
                records[index++] = builder;
            }
        }
        if (values.GetIncludeBlanks())
        {
            RecordBuilder2 builder = new RecordBuilder2();
            builder.AddEmptyRecord(emitter);
            records[index++] = builder;
        }
        foreach (object value in values)
        {
            FilterItem item = value as FilterItem;
            if (item != null)
            {
                RecordBuilder2 builder = new RecordBuilder2();
                builder.AddFormatRecord(emitter, item);
                records[index++] = builder;
            }
        }
    }

    /// <summary>
    /// Writes three fixed leading bytes and the filter range's first/last row and column as 2-byte
    /// values at 4, 6, 8 and 10. It returns 12, the first free offset.
    /// </summary>
    private int WriteRangeHeader(CodeEmitter2 emitter)
    {
        payload[0] = 126;
        payload[1] = 8;
        payload[2] = 1;
        CellRange6 range = emitter.GetSheet().GetAutoFilter().GetRange();
        System.Array.Copy(System.BitConverter.GetBytes(range.FirstRow), 0, payload, 4, 2);
        System.Array.Copy(System.BitConverter.GetBytes(range.LastRow), 0, payload, 6, 2);
        System.Array.Copy(System.BitConverter.GetBytes(range.FirstColumn), 0, payload, 8, 2);
        System.Array.Copy(System.BitConverter.GetBytes(range.LastColumn), 0, payload, 10, 2);
        return 12;
    }
}

/// <summary>
/// Loader options with HTML format and UTF-8 encoding by default. Most settings are plain get/set
/// pairs over private fields.
/// </summary>
internal class ParserSettings : BaseOptions
{
    private string folderPath;
    private bool keepComments = true;
    private bool autoRefresh;
    private bool strict;

    public ParserSettings()
    {
        Format = FileFormat.Html;
        Encoding = System.Text.Encoding.UTF8;
    }

    public ParserSettings(FileFormat format)
    {
        Format = format;
        Encoding = System.Text.Encoding.UTF8;
    }

    /// <summary>
    /// True for either of the two HTML formats, so code that checks only Format == Html misses
    /// HtmlDocument.
    /// </summary>
    internal bool IsHtml() => Format == FileFormat.Html || Format == FileFormat.HtmlDocument;
    internal bool IsPlainText() => Format == FileFormat.PlainText;

    [System.Obsolete("Use HtmlLoadOptions.StreamProvider property instead.")]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [ExtraMarker]
    public string FolderPath
    {
        get => folderPath;
        // Appends a pooled separator unless the value already ends with one of two pooled
        // suffixes, so stored paths end with a separator.
        set
        {
            if (!value.EndsWith(StringPool.Lookup(-187744852)) && !value.EndsWith(StringPool.Lookup(-187800408)))
            {
                value += StringPool.Lookup(-187800408);
            }
            folderPath = value;
        }
    }

    public bool KeepComments() => keepComments;

    public void SetKeepComments(bool value)
    {
        keepComments = value;
    }

    public bool CacheResources() => cacheResources;

    public void SetCacheResources(bool value)
    {
        cacheResources = value;
    }

    private bool IsStrict() => strict;

    private void SetStrict(bool value)
    {
        strict = value;
    }

    public bool AutoRefresh() => autoRefresh;

    public void SetAutoRefresh(bool value)
    {
        autoRefresh = value;
    }

    public bool IgnoreErrors() => ignoreErrors;

    public void SetIgnoreErrors(bool value)
    {
        ignoreErrors = value;
    }

    /// <summary>
    /// Shares its field with IsFormulaEnabled/SetFormulaEnabled; setting either one changes both.
    /// </summary>
    [System.Obsolete("Use HtmlLoadOptions.HasFormula property instead.")]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [InternalUse]
    public bool FormulaEnabled
    {
        get => formulaEnabled;
        set
        {
            formulaEnabled = value;
        }
    }

    public bool IsFormulaEnabled() => formulaEnabled;

    public void SetFormulaEnabled(bool value)
    {
        formulaEnabled = value;
    }

    public ColorProfile Resolver() => resolver;

    public void SetResolver(ColorProfile value)
    {
        resolver = value;
    }

    public string StyleSheet() => styleSheet;

    /// <summary>
    /// Creates the collection on first request and returns the same instance afterwards, so callers
    /// may add to it directly.
    /// </summary>
    public RecordCollection Settings()
    {
        if (settings == null)
        {
            settings = new RecordCollection();
        }
        return settings;
    }

    private ColorProfile resolver = new DefaultStreamResolver();
    internal string styleSheet;
    internal RecordCollection settings;
    private bool cacheResources;
    private bool ignoreErrors;
    private bool formulaEnabled;
}

/// <summary>
/// Holds source and target names, an optional prefix and suffix, a node and a merged flag for one
/// shape entry. It is visible unless set otherwise.
/// </summary>
internal class ExistingShape
{
    internal string sourceName;
    internal string targetName;
    internal string prefix;
    internal string suffix;
    internal bool isVisible = true;
    internal Node2 node;
    internal bool isMerged;
    internal ExistingShape(bool merged)
    {
        isMerged = merged;
    }
}
