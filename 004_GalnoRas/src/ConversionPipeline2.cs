/*
 * Holds five unrelated internal types: a conversion pipeline setup, a Huffman tree node, an AES
 * block cipher engine, a store that writes annotation versions into workbook custom properties,
 * and a caption element node. The AES engine is the largest: `Initialize` expands a key into
 * per-round words, and `Process` then loads one 16-byte block into four fields, runs the rounds
 * and writes the block back. `DocumentVersionStore` serializes annotation data, splits it into
 * numbered chunks and can remove earlier chunks before writing new ones. The other types share no
 * state with each other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Pipeline whose conversions all produce `Svg`, with primary processing steps only and empty
/// secondary and item stages.
/// </summary>
internal sealed class ConversionPipeline2 : ConversionPipeline3
{
    /// <summary>
    /// Built once when the class is initialized, by pairing the five page-description source types
    /// with the single `Svg` target through `CreatePrimaryPairs`.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new FileType[]
    {
        PageDescriptionLanguageFileType.Xps,
        PageDescriptionLanguageFileType.Oxps,
        PageDescriptionLanguageFileType.Pcl,
        PageDescriptionLanguageFileType.Ps,
        PageDescriptionLanguageFileType.Tex
    }, new FileType[] { PageDescriptionLanguageFileType.Svg });

    /// <summary>
    /// Lazy iterator: each enumeration builds fresh processor instances in this order, and the two
    /// that take settings each call `GetConverterSettings` separately.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new PdfConversionPreprocessor();
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterContext(GetConverterSettings());
        yield return new ConverterStepFour();
        yield return new PageDescriptionSizer();
    }

    protected override IEnumerable<IConvertProcessor> GetSecondaryTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}

/// <summary>
/// Node of a Huffman tree, ordered by frequency so nodes can be sorted or queued by weight. Leaves
/// carry a non-negative symbol, and internal nodes use -1.
/// </summary>
internal sealed class HuffmanNode2 : IComparable<HuffmanNode2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly HuffmanNode2 Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly HuffmanNode2 Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int Symbol;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int Frequency;

    /// <summary>
    /// Builds an internal node whose weight is the sum of its children's weights. For example,
    /// children of 5 and 3 give 8. Both children must be non-null, because their frequencies are
    /// read here.
    /// </summary>
    public HuffmanNode2(HuffmanNode2 left, HuffmanNode2 right)
    {
        Left = left;
        Right = right;
        Symbol = -1;
        Frequency = left.Frequency + right.Frequency;
    }

    /// <summary>
    /// Builds a leaf node. The symbol must be non-negative, or `WriteTo` would treat it as internal
    /// and follow its null children.
    /// </summary>
    public HuffmanNode2(int symbol, int frequency)
    {
        Symbol = symbol;
        Frequency = frequency;
        Left = null;
        Right = null;
    }

    /// <summary>
    /// Writes the tree in pre-order: a leaf is a 1 bit followed by its symbol in 24 bits, and an
    /// internal node is a 0 bit followed by its left and then its right subtree. A root with leaves
    /// A and B takes 1 + (1+24) + (1+24) = 51 bits.
    /// </summary>
    public void WriteTo(BitWriter writer)
    {
        if (Symbol >= 0)
        {
            writer.WriteBit(true);
            writer.WriteUnaligned24(Symbol);
        }
        else
        {
            writer.WriteBit(false);
            Left.WriteTo(writer);
            Right.WriteTo(writer);
        }
    }

    /// <summary>
    /// Compares by frequency alone, so two nodes with equal weight compare as equal whatever their
    /// symbols.
    /// </summary>
    public int CompareTo(HuffmanNode2 other)
    {
        return Frequency.CompareTo(other.Frequency);
    }

    /// <summary>
    /// Internal nodes display as -1.
    /// </summary>
    public override string ToString()
    {
        return Symbol.ToString();
    }
}

/// <summary>
/// Table-driven AES block cipher with a 16-byte block and 128, 192 or 256-bit keys. `Initialize`
/// must be called before `Process`.
/// </summary>
internal sealed class AesEngine3 : ICipher
{
    private static readonly byte[] SBox;
    private static readonly byte[] InverseSBox;
    private static readonly byte[] RoundConstants;
    private static readonly uint[] EncryptionTable;
    private static readonly uint[] DecryptionTable;
    /// <summary>
    /// Round count, set to key words + 6: 10, 12 or 14.
    /// </summary>
    private int rounds;
    /// <summary>
    /// Expanded key with rounds+1 rows of four words. Decryption rows 1..rounds-1 are already
    /// passed through `InvMixColumn`.
    /// </summary>
    private uint[,] workingKey;
    /// <summary>
    /// c0 to c3 hold the current block as four little-endian words between `UnpackBlock` and
    /// `PackBlock`. This makes an instance unsuitable for concurrent use.
    /// </summary>
    private uint c0;
    private uint c1;
    private uint c2;
    private uint c3;
    private bool forEncryption;

    /// <summary>
    /// Rotates right by `shift` bits. With the little-endian word layout, a rotation by 8 moves
    /// byte 1 into byte 0.
    /// </summary>
    private uint Shift(uint value, int shift)
    {
        uint result = value >> shift | value << (32 - shift);
        return result;
    }

    /// <summary>
    /// Multiplies each of the four bytes by x in GF(2^8) at once. The 0x7f mask keeps the shifted
    /// bits inside their byte, and each byte whose top bit was set is reduced with 0x1b. For
    /// example, 0x57 becomes 0xae and 0x80 becomes 0x1b.
    /// </summary>
    private uint FFmulX(uint value)
    {
        unchecked
        {
            uint result = (uint)((value & 0x7f7f7f7fu) << 1) ^ ((uint)((value & 0x80808080u) >> 7) * 0x1bu);
            return result;
        }
    }

    /// <summary>
    /// Builds 2, 4 and 8 times the value by repeated doubling, then 9 times as v^8v. It combines
    /// 14v (2^4^8) with 11v, 13v and 9v rotated into place, which gives the inverse MixColumns of
    /// one column.
    /// </summary>
    private uint InvMixColumn(uint value)
    {
        uint f2 = FFmulX(value);
        uint f4 = FFmulX(f2);
        uint f8 = FFmulX(f4);
        uint f9 = value ^ f8;
        return f2 ^ f4 ^ f8 ^ Shift(f2 ^ f9, 8) ^ Shift(f4 ^ f9, 16) ^ Shift(f9, 24);
    }

    /// <summary>
    /// Passes each of the four bytes of the word through `SBox` independently.
    /// </summary>
    private uint SubWord(uint value)
    {
        return (uint)(SBox[value & 0xFFu] | SBox[(value >> 8) & 0xFFu] << 8 | SBox[(value >> 16) & 0xFFu] << 16 | SBox[(value >> 24) & 0xFFu] << 24);
    }

    /// <summary>
    /// Expands the key into (rounds+1)*4 words. For a 16-byte key that is 4 words giving 10 rounds
    /// and 44 words.
    /// </summary>
    private uint[,] GenerateWorkingKey(byte[] key, bool forEncryption)
    {
        int keyWords = key.Length / 4;

        if (keyWords != 4)
        {
            if ((keyWords != 6) && (keyWords != 8))
            {
                throw new System.ArgumentException("Key length not 128/192/256 bits.");
            }
        }
        rounds = keyWords + 6;
        uint[,] keys = new uint[rounds + 1, 4];
        uint temp;
        int word, index, offset;

        // Copies the raw key words into the first rows, four words per row (`word>>2` selects the
        // row and `word&3` the column).
        for (word = 0, offset = 0; offset < key.Length; word++, offset += 4)
        {
            keys[word >> 2, word & 3] = ByteOrderConverter.ReadUInt32LittleEndian(key, offset);
        }

        // `+` binds tighter than `<<`, so this is (rounds+1)*4.
        var keyCount = rounds + 1 << 2;
        for (index = keyWords; index < keyCount; ++index)
        {
            temp = keys[(index - 1) >> 2, (index - 1) & 3];
            // At the start of each key-length period, the previous word is rotated by one byte,
            // substituted, and XORed with the next round constant. For a 128-bit key, index 4 uses
            // `RoundConstants[0]`.
            if (index % keyWords == 0)
            {
                temp = SubWord(Shift(temp, 8)) ^ RoundConstants[index / keyWords - 1];
            }
            else if ((keyWords > 6) && (index % keyWords == 4))
            {
                // Only 256-bit keys (8 words) add this extra substitution halfway through each
                // period, at index 12, 20 and so on.
                temp = SubWord(temp);
            }
            keys[index >> 2, index & 3] = keys[(index - keyWords) >> 2, (index - keyWords) & 3] ^ temp;
        }

        // Decryption uses the equivalent inverse cipher, so the middle round keys are pre-mixed.
        // Rows 0 and `rounds` stay raw because they are used in plain key additions.
        if (!forEncryption)
        {
            for (int round = 1; round < rounds; ++round)
            {
                for (int column = 0; column < 4; ++column)
                {
                    keys[round, column] = InvMixColumn(keys[round, column]);
                }
            }
        }

        return keys;
    }

    /// <summary>
    /// Any parameter that is not a `KeyParameter` is rejected. Calling this again replaces the key
    /// and the direction.
    /// </summary>
    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        KeyParameter keyParameter = parameters as KeyParameter;
        if (keyParameter == null)
        {
            throw new ArgumentException("invalid parameter passed to AES init - " + parameters.GetType().Name);
        }

        workingKey = GenerateWorkingKey(keyParameter.GetKeyCopy(), forEncryption);
        this.forEncryption = forEncryption;
    }

    public string Algorithm
    {
        get
        {
            return "AES";
        }
    }

    public bool IsReusable
    {
        get
        {
            return false;
        }
    }

    public int BlockSize()
    {
        return 16;
    }

    /// <summary>
    /// Handles exactly one 16-byte block from `inOff` to `outOff` and always returns 16. It throws
    /// before touching any data if the cipher has no key or either buffer lacks 16 bytes from its
    /// offset.
    /// </summary>
    public int Process(byte[] input, int inOff, byte[] output, int outOff)
    {
        if (workingKey == null)
        {
            throw new System.InvalidOperationException("AES engine not initialised");
        }
        if ((inOff + 16) > input.Length)
        {
            throw new DataLengthException("input buffer too short");
        }
        if ((outOff + 16) > output.Length)
        {
            throw new DataLengthException("output buffer too short");
        }

        UnpackBlock(input, inOff);
        if (forEncryption)
        {
            EncryptBlock(workingKey);
        }
        else
        {
            DecryptBlock(workingKey);
        }
        PackBlock(output, outOff);

        return 16;
    }

    public void Reset()
    {
    }

    private void UnpackBlock(byte[] data, int fromIndex)
    {
        c0 = ByteOrderConverter.ReadUInt32LittleEndian(data, fromIndex + 0);
        c1 = ByteOrderConverter.ReadUInt32LittleEndian(data, fromIndex + 4);
        c2 = ByteOrderConverter.ReadUInt32LittleEndian(data, fromIndex + 8);
        c3 = ByteOrderConverter.ReadUInt32LittleEndian(data, fromIndex + 12);
    }

    private void PackBlock(byte[] data, int fromIndex)
    {
        ByteOrderConverter.WriteUInt32LittleEndian(c0, data, fromIndex);
        ByteOrderConverter.WriteUInt32LittleEndian(c1, data, fromIndex + 4);
        ByteOrderConverter.WriteUInt32LittleEndian(c2, data, fromIndex + 8);
        ByteOrderConverter.WriteUInt32LittleEndian(c3, data, fromIndex + 12);
    }

    /// <summary>
    /// Adds round key 0, runs the full table rounds, and finishes with an S-box-only round that has
    /// no MixColumns.
    /// </summary>
    private void EncryptBlock(uint[,] keys)
    {
        c0 ^= keys[0, 0];
        c1 ^= keys[0, 1];
        c2 ^= keys[0, 2];
        c3 ^= keys[0, 3];
        uint round = 1;
        uint r0, r1, r2, r3;
        // Each pass does two rounds. With 10 rounds, `round` goes 1, 3, 5, 7, 9 and the loop
        // stops, leaving round 9 for the code below.
        while (round < rounds - 1)
        {
            r0 = EncryptionTable[c0 & 0xFF] ^ Shift(EncryptionTable[(c1 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(c2 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(c3 >> 24) & 0xFF], 8) ^ keys[round, 0];
            r1 = EncryptionTable[c1 & 0xFF] ^ Shift(EncryptionTable[(c2 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(c3 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(c0 >> 24) & 0xFF], 8) ^ keys[round, 1];
            r2 = EncryptionTable[c2 & 0xFF] ^ Shift(EncryptionTable[(c3 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(c0 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(c1 >> 24) & 0xFF], 8) ^ keys[round, 2];
            r3 = EncryptionTable[c3 & 0xFF] ^ Shift(EncryptionTable[(c0 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(c1 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(c2 >> 24) & 0xFF], 8) ^ keys[round++, 3];
            c0 = EncryptionTable[r0 & 0xFF] ^ Shift(EncryptionTable[(r1 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(r2 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(r3 >> 24) & 0xFF], 8) ^ keys[round, 0];
            c1 = EncryptionTable[r1 & 0xFF] ^ Shift(EncryptionTable[(r2 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(r3 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(r0 >> 24) & 0xFF], 8) ^ keys[round, 1];
            c2 = EncryptionTable[r2 & 0xFF] ^ Shift(EncryptionTable[(r3 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(r0 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(r1 >> 24) & 0xFF], 8) ^ keys[round, 2];
            c3 = EncryptionTable[r3 & 0xFF] ^ Shift(EncryptionTable[(r0 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(r1 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(r2 >> 24) & 0xFF], 8) ^ keys[round++, 3];
        }
        // The last full round. `round++` then points at the final key row.
        r0 = EncryptionTable[c0 & 0xFF] ^ Shift(EncryptionTable[(c1 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(c2 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(c3 >> 24) & 0xFF], 8) ^ keys[round, 0];
        r1 = EncryptionTable[c1 & 0xFF] ^ Shift(EncryptionTable[(c2 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(c3 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(c0 >> 24) & 0xFF], 8) ^ keys[round, 1];
        r2 = EncryptionTable[c2 & 0xFF] ^ Shift(EncryptionTable[(c3 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(c0 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(c1 >> 24) & 0xFF], 8) ^ keys[round, 2];
        r3 = EncryptionTable[c3 & 0xFF] ^ Shift(EncryptionTable[(c0 >> 8) & 0xFF], 24) ^ Shift(EncryptionTable[(c1 >> 16) & 0xFF], 16) ^ Shift(EncryptionTable[(c2 >> 24) & 0xFF], 8) ^ keys[round++, 3];
        // The final round uses `SBox` bytes directly instead of `EncryptionTable`, because the
        // last AES round skips MixColumns.
        c0 = SBox[r0 & 0xFF] ^ ((uint)SBox[(r1 >> 8) & 0xFF] << 8) ^ ((uint)SBox[(r2 >> 16) & 0xFF] << 16) ^ ((uint)SBox[(r3 >> 24) & 0xFF] << 24) ^ keys[round, 0];
        c1 = SBox[r1 & 0xFF] ^ ((uint)SBox[(r2 >> 8) & 0xFF] << 8) ^ ((uint)SBox[(r3 >> 16) & 0xFF] << 16) ^ ((uint)SBox[(r0 >> 24) & 0xFF] << 24) ^ keys[round, 1];
        c2 = SBox[r2 & 0xFF] ^ ((uint)SBox[(r3 >> 8) & 0xFF] << 8) ^ ((uint)SBox[(r0 >> 16) & 0xFF] << 16) ^ ((uint)SBox[(r1 >> 24) & 0xFF] << 24) ^ keys[round, 2];
        c3 = SBox[r3 & 0xFF] ^ ((uint)SBox[(r0 >> 8) & 0xFF] << 8) ^ ((uint)SBox[(r1 >> 16) & 0xFF] << 16) ^ ((uint)SBox[(r2 >> 24) & 0xFF] << 24) ^ keys[round, 3];
    }

    /// <summary>
    /// Mirrors encryption: it starts from the last key row and walks the rows down to 0, taking
    /// bytes from the opposite neighbouring words.
    /// </summary>
    private void DecryptBlock(uint[,] keys)
    {
        c0 ^= keys[rounds, 0];
        c1 ^= keys[rounds, 1];
        c2 ^= keys[rounds, 2];
        c3 ^= keys[rounds, 3];
        int round = rounds - 1;
        uint r0, r1, r2, r3;

        // With 10 rounds, `round` goes 9, 7, 5, 3, 1, so round 1 is done after the loop and key
        // row 0 is added last.
        while (round > 1)
        {
            r0 = DecryptionTable[c0 & 0xFF] ^ Shift(DecryptionTable[(c3 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(c2 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(c1 >> 24) & 0xFF], 8) ^ keys[round, 0];
            r1 = DecryptionTable[c1 & 0xFF] ^ Shift(DecryptionTable[(c0 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(c3 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(c2 >> 24) & 0xFF], 8) ^ keys[round, 1];
            r2 = DecryptionTable[c2 & 0xFF] ^ Shift(DecryptionTable[(c1 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(c0 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(c3 >> 24) & 0xFF], 8) ^ keys[round, 2];
            r3 = DecryptionTable[c3 & 0xFF] ^ Shift(DecryptionTable[(c2 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(c1 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(c0 >> 24) & 0xFF], 8) ^ keys[round--, 3];
            c0 = DecryptionTable[r0 & 0xFF] ^ Shift(DecryptionTable[(r3 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(r2 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(r1 >> 24) & 0xFF], 8) ^ keys[round, 0];
            c1 = DecryptionTable[r1 & 0xFF] ^ Shift(DecryptionTable[(r0 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(r3 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(r2 >> 24) & 0xFF], 8) ^ keys[round, 1];
            c2 = DecryptionTable[r2 & 0xFF] ^ Shift(DecryptionTable[(r1 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(r0 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(r3 >> 24) & 0xFF], 8) ^ keys[round, 2];
            c3 = DecryptionTable[r3 & 0xFF] ^ Shift(DecryptionTable[(r2 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(r1 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(r0 >> 24) & 0xFF], 8) ^ keys[round--, 3];
        }
        r0 = DecryptionTable[c0 & 0xFF] ^ Shift(DecryptionTable[(c3 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(c2 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(c1 >> 24) & 0xFF], 8) ^ keys[round, 0];
        r1 = DecryptionTable[c1 & 0xFF] ^ Shift(DecryptionTable[(c0 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(c3 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(c2 >> 24) & 0xFF], 8) ^ keys[round, 1];
        r2 = DecryptionTable[c2 & 0xFF] ^ Shift(DecryptionTable[(c1 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(c0 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(c3 >> 24) & 0xFF], 8) ^ keys[round, 2];
        r3 = DecryptionTable[c3 & 0xFF] ^ Shift(DecryptionTable[(c2 >> 8) & 0xFF], 24) ^ Shift(DecryptionTable[(c1 >> 16) & 0xFF], 16) ^ Shift(DecryptionTable[(c0 >> 24) & 0xFF], 8) ^ keys[round, 3];
        // The final inverse round uses `InverseSBox` bytes directly and adds the raw first round
        // key.
        c0 = InverseSBox[r0 & 0xFF] ^ ((uint)InverseSBox[(r3 >> 8) & 0xFF] << 8) ^ ((uint)InverseSBox[(r2 >> 16) & 0xFF] << 16) ^ ((uint)InverseSBox[(r1 >> 24) & 0xFF] << 24) ^ keys[0, 0];
        c1 = InverseSBox[r1 & 0xFF] ^ ((uint)InverseSBox[(r0 >> 8) & 0xFF] << 8) ^ ((uint)InverseSBox[(r3 >> 16) & 0xFF] << 16) ^ ((uint)InverseSBox[(r2 >> 24) & 0xFF] << 24) ^ keys[0, 1];
        c2 = InverseSBox[r2 & 0xFF] ^ ((uint)InverseSBox[(r1 >> 8) & 0xFF] << 8) ^ ((uint)InverseSBox[(r0 >> 16) & 0xFF] << 16) ^ ((uint)InverseSBox[(r3 >> 24) & 0xFF] << 24) ^ keys[0, 2];
        c3 = InverseSBox[r3 & 0xFF] ^ ((uint)InverseSBox[(r2 >> 8) & 0xFF] << 8) ^ ((uint)InverseSBox[(r1 >> 16) & 0xFF] << 16) ^ ((uint)InverseSBox[(r0 >> 24) & 0xFF] << 24) ^ keys[0, 3];
    }
}

/// <summary>
/// Single shared instance, created once by the static constructor and returned by `GetInstance`.
/// </summary>
internal sealed class DocumentVersionStore
{
    private static readonly DocumentVersionStore Instance;

    static DocumentVersionStore()
    {
        Instance = new DocumentVersionStore();
    }

    public static DocumentVersionStore GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Removes earlier chunks before writing, so that a shorter new save leaves no higher-numbered
    /// leftovers. Removal stops at the first missing index, so only a run numbered from 0 is
    /// cleared.
    /// </summary>
    internal void ClearStoredVersions(Aspose.Cells.Workbook workbook, GalnoRas.Annotation.Models.VersionsList versions)
    {
        int index = 0;
        while (workbook.CustomDocumentProperties.Contains("GalnoRas.Annotation_" + index.ToString()))
        {
            workbook.CustomDocumentProperties.Remove("GalnoRas.Annotation_" + index++.ToString());
        }
        index = 0;
        // The versions keys still differ from the annotation keys, because "Versions" follows the
        // underscore in place of a digit.
        while (workbook.CustomDocumentProperties.Contains("GalnoRas.Annotation_Versions" + index.ToString()))
        {
            workbook.CustomDocumentProperties.Remove("GalnoRas.Annotation_Versions" + index++.ToString());
        }

        this.StoreVersions(workbook, versions);
    }

    /// <summary>
    /// Writes the current version's annotations and the whole versions object as two separate
    /// series of numbered properties.
    /// </summary>
    internal void StoreVersions(Aspose.Cells.Workbook workbook, GalnoRas.Annotation.Models.VersionsList versions)
    {
        // Writes nothing when there are no versions, so clearing followed by storing an empty list
        // leaves no properties.
        if (versions.VersionsDictionary.Count == 0)
        {
            return;
        }
        int index = 0;
        int chunkLength = 255;
        string annotations = MetadataSerializer.Serialize<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase[]>(versions.GetVersion(versions.Version).ToArray());
        string versionData = MetadataSerializer.Serialize(versions);
        // Cuts the text into 255-character chunks. A 600-character string gives chunks 0 and 1 of
        // 255 characters and chunk 2 of 90. An exactly 510-character string gives two full chunks.
        for (; annotations.Length > chunkLength; annotations = annotations.Substring(chunkLength))
        {
            workbook.CustomDocumentProperties.Add("GalnoRas.Annotation_" + index++.ToString(), annotations.Substring(0, chunkLength));
        }
        // An empty remainder adds no property, so an empty serialization writes no key at all.
        if (annotations.Length > 0)
        {
            workbook.CustomDocumentProperties.Add("GalnoRas.Annotation_" + index.ToString(), annotations);
        }
        // Numbering restarts at 0 for the versions series.
        index = 0;
        for (; versionData.Length > chunkLength; versionData = versionData.Substring(chunkLength))
        {
            workbook.CustomDocumentProperties.Add("GalnoRas.Annotation_Versions" + index++.ToString(), versionData.Substring(0, chunkLength));
        }
        if (versionData.Length > 0)
        {
            workbook.CustomDocumentProperties.Add("GalnoRas.Annotation_Versions" + index.ToString(), versionData);
        }
    }
}

/// <summary>
/// `caption` element node that reports the flow content category.
/// </summary>
internal sealed class CaptionElement : ElementNode4
{
    public const string TagName = "caption";

    public override string GetName2()
    {
        return CaptionElement.TagName;
    }

    public override ContentCategories CreateWriter()
    {
        return ContentCategories.None;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Flow;
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    /// <summary>
    /// Builds a new caption and copies the named items from this node's context into the clone's
    /// context.
    /// </summary>
    public override DocumentNode CloneNode()
    {
        CaptionElement clone = new CaptionElement();
        NamedItemCollection2.CopyItems(this.GetContext(), clone.GetContext(), (string[])null);
        return clone;
    }
}
