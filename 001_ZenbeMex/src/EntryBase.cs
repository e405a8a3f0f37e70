/*
 * Base for a source-backed entry: subclasses supply file reading, verification, legacy detection,
 * key parsing and an alternate byte form. The base memoizes each result, so the source file is
 * read once through GetSourceBytes and each derived value is computed on first request, with
 * nullable fields left null until then. Create reads document properties into a header, rejects
 * unexpected font names, and picks a subclass by header flags, giving key text only to flags 2, 3
 * and 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal abstract class EntryBase
{
    private readonly string source;
    private byte[] sourceBytes;
    private bool? cachedIsValid;
    private bool? cachedIsLegacy;
    private byte[] altBytes;
    private ega parsedKey;

    private readonly FontDescriptor2 header;

    private readonly byte[] keyBytes;

    protected EntryBase(FontDescriptor2 headerOperator, BomString keyText, string sourceText)
    {
        // A null keyText yields empty key bytes, which is also what flags 2 to 4 in Create get
        // when no usable first item exists.
        keyBytes = EncodeChars(keyText?.GetText() ?? string.Empty);
        header = headerOperator;
        source = sourceText ?? string.Empty;
        sourceBytes = null;
        cachedIsValid = null;
        cachedIsLegacy = null;
        altBytes = null;
        parsedKey = null;
    }

    protected static readonly byte[] seedBytes = new byte[32];

    internal bool IsValid()
    {
        // If VerifyData throws, the cache stays null and the next call retries.
        return (cachedIsValid
                ?? (cachedIsValid = VerifyData(GetSourceBytes()))).Value;
    }

    internal bool IsLegacy()
    {
        return (cachedIsLegacy ?? (cachedIsLegacy = CheckLegacy(GetSourceBytes()))).Value;
    }

    internal bool IsOldVersion()
    {
        // True for no header, a size below 4 (e.g. 3), or IsEmbedded; the null test must come
        // first so the later calls never run on null.
        return GetHeader() == null || GetHeader().GetSize() < 4 || GetHeader().IsEmbedded();
    }

    internal abstract byte[] ReadRange(byte[] data, long offset, long length);

    internal abstract byte[] ReadRangeFromFile(string path, long offset, long length);

    protected abstract bool VerifyData(byte[] data);

    protected abstract bool CheckLegacy(byte[] data);

    protected abstract ega ParseKey(byte[] data);

    protected abstract byte[] BuildAltBytes();

    protected abstract byte[] ReadFile(string path);

    protected byte[] GetSourceBytes()
    {
        return sourceBytes ?? (sourceBytes = ReadFile(source));
    }

    protected FontDescriptor2 GetHeader()
    {
        return header;
    }

    protected byte[] GetKeyBytes()
    {
        return keyBytes;
    }

    protected byte[] GetAltBytes()
    {
        return altBytes ?? (altBytes = BuildAltBytes());
    }

    protected ega GetParsedKey()
    {
        return parsedKey ?? (parsedKey = ParseKey(GetSourceBytes()));
    }

    internal static byte[] EncodeChars(IEnumerable<char> chars)
    {
        // Keeps only the low 8 bits of each char, so 'A' (0x41) and U+0141 both become 0x41.
        return chars.Select(c => (byte)c).ToArray();
    }

    /// <summary>
    /// Little-endian <see cref="byte"/> array representation of an Int64.
    /// </summary>
    internal static byte[] LongToBytes(long value)
    {
        var b = BitConverter.GetBytes(value);

        // Example: 258 gives 02 01 00 00 00 00 00 00 whatever the host byte order.
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(b);
        }

        return b;
    }

    internal static EntryBase Create(NamedItemCollection document, DocumentLoader loader, string sourceText)
    {
        FontDescriptor2 header = DocumentPropertiesReader.ReadProperties(document);
        string name = header.GetFontName();

        if (name != StringTable2.Lookup(-2077113310))
        {
            // One specific other name gets its own tve exception; any other mismatch raises fqg
            // with the name placed in the message.
            if (name == StringTable2.Lookup(-2077004856))
                throw new tve(StringTable2.Lookup(-2077004802));

            throw new fqg(StringTable2.Lookup(-2077005249) + name + StringTable2.Lookup(-2076928212));
        }

        switch (header.GetFlags())
        {
            case 2:
                // If FirstNode() is null the whole ?. chain, indexer included, yields null, and as
                // yields null for a non-BomString item.
                return new xoc(header, loader.FirstNode()?.GetCollection()[0] as BomString, sourceText);
            case 3:
                return new ata(header, loader.FirstNode()?.GetCollection()[0] as BomString, sourceText);
            case 4:
                return new oxe(header, loader.FirstNode()?.GetCollection()[0] as BomString, sourceText);
            case 5:
                return new hta(header, sourceText);
            case 6:
                return new ljy(header, sourceText);
            default:
                // Unhandled flags, such as 1 or 7, raise fqg with size and flags formatted into
                // the message.
                throw new fqg(string.Format(StringTable2.Lookup(-2077005189), header.GetSize(), header.GetFlags()));
        }
    }
}
