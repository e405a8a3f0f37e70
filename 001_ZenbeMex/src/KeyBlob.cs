/*
 * Holds key material in one of two layouts and reads or writes it on a stream; flags derived from
 * the chunk store's parent type choose the layout. In the first layout, a byte key is written,
 * followed by one keyed dictionary built from a required primary list, an optional secondary list
 * and optional entries. In the second layout, a short array, an optional primary list and a
 * length-prefixed block of encoded entries are written in sequence. Read builds an instance
 * through the constructor that matches the layout, and Write rejects an instance whose populated
 * fields disagree with the layout flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;

internal sealed class KeyBlob
{
    private readonly byte[] salthash;
    private readonly short[] salt;
    private readonly IList<BlockHeader> cryptographicProviderName;
    private readonly IList<BlockHeader> secondaryNames;
    private readonly IList<ExpressionNode> provNames;

    /// <summary>
    /// Second-layout constructor: it takes no byte key and no secondary list.
    /// </summary>
    public KeyBlob(short[] salt, IList<BlockHeader> cryptographicProviderName, IList<ExpressionNode> provNames)
        : this(null, salt, cryptographicProviderName, null, provNames)
    {
    }

    /// <summary>
    /// First-layout constructor: the primary list is required, and a null list throws
    /// ErrorCodeException with code 80 before the shared constructor runs.
    /// </summary>
    public KeyBlob(byte[] salthash, IList<BlockHeader> cryptographicProviderName, IList<BlockHeader> secondaryNames, IList<ExpressionNode> provNames) : this(salthash, null,
        RequireList(cryptographicProviderName, 80), secondaryNames, provNames)
    {
    }

    /// <summary>
    /// Universal constructor, validates and assigns parameters to the corresponding fields.
    /// </summary>
    private KeyBlob(byte[] salthash, short[] salt, IList<BlockHeader> cryptographicProviderName, IList<BlockHeader> secondaryNames, IList<ExpressionNode> provNames)
    {
        // A byte key, when given, must have a length accepted by eoqz. A short array must also be
        // non-empty, so a zero-length array throws ArgumentException, while null skips the check
        // entirely.
        if (salthash != null && !BigEndianWriter.eoqz(salthash.Length))
            throw new ArgumentException(StringTable.cgza(1246222157), StringTable.cgza(1246221958));

        if (salt != null)
        {
            if (salt.Length < 1 || !BigEndianWriter.eoqz(salt.Length))
                throw new ArgumentException(StringTable.cgza(1246221939), StringTable.cgza(1246221908));
        }

        this.salthash = BigEndianWriter.eorb(salthash);
        this.salt = salt;
        this.cryptographicProviderName = cryptographicProviderName;
        this.secondaryNames = secondaryNames;
        this.provNames = provNames;
    }

    /// <summary>
    /// Validates a list and returns a reference to it.
    /// </summary>
    private static IList<BlockHeader> RequireList(IList<BlockHeader> cryptographicProviderName,
        short errorCode)
    {
        // Read passes code 109 and the public constructor passes code 80, so the code shows which
        // path found the list missing.
        if (cryptographicProviderName == null)
            throw new ErrorCodeException(errorCode, StringTable.cgza(1246221889));
        return cryptographicProviderName;
    }

    public byte[] GetKey()
    {
        return BigEndianWriter.eorb(this.salthash);
    }

    public short[] GetShortKeys()
    {
        return this.salt;
    }

    public IList<BlockHeader> GetPrimaryList()
    {
        return this.cryptographicProviderName;
    }

    public IList<BlockHeader> GetSecondaryList()
    {
        return this.secondaryNames;
    }

    public IList<ExpressionNode> GetEntries()
    {
        return this.provNames;
    }

    /// <summary>
    /// Determines whether the specified key equals to a value stored in this instance.
    /// </summary>
    /// <param name="salthash">Key to test.</param>
    /// <returns>True if the specified key equals to a value stored in this instance.</returns>
    public bool MatchesKey(byte[] salthash)
    {
        return ByteUtil.bxfu(this.salthash, salthash);
    }

    /// <summary>
    /// Writes the contents of this instance into the specified stream.
    /// </summary>
    /// <param name="vmlDrawing">Chunk store.</param>
    /// <param name="stream">Stream.</param>
    public void Write(IChunkStore vmlDrawing, Stream stream)
    {
        CharacterClass vmlType = vmlDrawing.GetParent();

        bool generateBinaryData = BigEndianWriter.eoqy(vmlType);
        bool useOldCryptography = BigEndianWriter.eoqz(vmlType);

        // The instance must fit the layout. In the first layout the byte key is set and the short
        // array is null; in the second it is the reverse and there is no secondary list. In both,
        // the primary list is present exactly when generateBinaryData holds. Any mismatch throws
        // InvalidOperationException before anything is written.
        if (useOldCryptography != (this.salthash != null) ||
            useOldCryptography != (this.salt == null) ||
            generateBinaryData != (this.cryptographicProviderName != null) ||
            (!useOldCryptography && this.secondaryNames != null))
        {
            throw new InvalidOperationException();
        }

        if (useOldCryptography)
        {
            BigEndianWriter.eoqw(this.salthash, stream);

            // The primary list, the optional secondary list and the optional entries are merged
            // into one int-keyed dictionary, which is written as a single block.
            var mappedCryptographicProviderName = new Dictionary<int, byte[]>();
            DictionaryBuilder.eokf(mappedCryptographicProviderName, this.cryptographicProviderName);

            if (this.secondaryNames != null)
            {
                DictionaryBuilder.eokg(mappedCryptographicProviderName, this.secondaryNames);
            }

            if (this.provNames != null)
            {
                DictionaryBuilder.eokf(mappedCryptographicProviderName, this.provNames);
            }

            BigEndianWriter.eoqx(DictionaryFactory.cspz(mappedCryptographicProviderName), stream);
        }
        else
        {
            BigEndianWriter.eoqx(this.salt, stream);
            if (generateBinaryData)
                BigEndianWriter.eoqw(this.cryptographicProviderName, stream);

            // A null or empty entry list writes 0 in place of the block length.
            if (this.provNames == null || this.provNames.Count < 1)
            {
                BigEndianWriter.eoqx(0, stream);
            }
            else
            {
                var tmpList = new List<byte[]>(this.provNames.Count);
                int length = 0;
                foreach (ExpressionNode provName in this.provNames)
                {
                    byte[] provNameBytes = provName.ToByteArray(StringTable.cgza(1246006018));
                    tmpList.Add(provNameBytes);
                    // Each entry adds its encoded length plus 2 to the total; for example, entries
                    // of 3 and 5 bytes give 5 + 7 = 12.
                    length += provNameBytes.Length + 2;
                }
                BigEndianWriter.eoqx(length);
                BigEndianWriter.eoqx(length, stream);
                foreach (byte[] provNameBytes in tmpList)
                    BigEndianWriter.eoqx(provNameBytes, stream);
            }
        }
    }

    /// <summary>
    /// Reads a new instance of the <see cref="KeyBlob"/> class from the specified stream.
    /// </summary>
    /// <param name="vmlDrawing">Chunk store.</param>
    /// <param name="stream">Stream.</param>
    public static KeyBlob Read(IChunkStore vmlDrawing, Stream stream)
    {
        // Read uses the same parent-type flags as Write to choose the layout, so a stream is read
        // back with a store of the same type it was written with.
        CharacterClass vmlType = vmlDrawing.GetParent();

        bool useKeyDictionary = BigEndianWriter.eoqz(vmlType);
        if (useKeyDictionary)
        {
            byte[] salthash = BigEndianWriter.eorb(stream);

            byte[] thirtyTwoBytes = BigEndianWriter.eorc(stream);
            IDictionary<int, byte[]> values = DictionaryFactory.cspz(13, thirtyTwoBytes);

            // The primary list must be present in the decoded dictionary, or ErrorCodeException
            // with code 109 is thrown; the secondary list and the entries are taken as returned.
            IList<BlockHeader> cryptographicProviderName = RequireList(DictionaryBuilder.eoll(values), 109);
            IList<BlockHeader> secondaryNames = DictionaryBuilder.eolm(values);
            IList<ExpressionNode> entries = DictionaryBuilder.eokq(values);

            return new KeyBlob(salthash, cryptographicProviderName, secondaryNames, entries);
        }
        else
        {
            bool generateBinaryData = BigEndianWriter.eoqy(vmlType);
            short[] salt = BigEndianWriter.eoqz(stream, 1);

            IList<BlockHeader> cryptographicProviderName = null;
            if (generateBinaryData)
                cryptographicProviderName = BigEndianWriter.eorf(stream);

            IList<ExpressionNode> provNames = null;
            byte[] provNamesSize = BigEndianWriter.eorc(stream);
            // An empty block leaves provNames null. Otherwise entries are parsed one after another
            // from a read-only MemoryStream over the block until its position reaches the end, so
            // a non-empty block yields at least one entry.
            if (provNamesSize.Length != 0)
            {
                provNames = new List<ExpressionNode>();
                MemoryStream interm = new MemoryStream(provNamesSize, false);
                do
                {
                    byte[] tmp = BigEndianWriter.eoqx(interm, 1);
                    ExpressionNode provName = ExpressionNode.apbw(BigEndianWriter.eorh(tmp));
                    BigEndianWriter.eoqw(provName, tmp);
                    provNames.Add(provName);
                } while (interm.Position < interm.Length);
            }

            return new KeyBlob(salt, cryptographicProviderName, provNames);
        }
    }
}
