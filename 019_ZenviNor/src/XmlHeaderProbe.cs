/*
 * Reads a block of at most 128 bytes from a stream source, decodes it to text and matches it
 * case-insensitively against a resource-string regular expression. A TerminalStep is registered
 * with the operation before any check. After a successful decode, a ScanStep sized to the match
 * length is registered, or, without a match, a TextureMapReference sized to the block. The method
 * returns true only when the length query, the block read and the decode all succeed, and IsReady
 * reports false regardless.
 */
using System.Text.RegularExpressions;

internal sealed class XmlHeaderProbe : IReadinessCheck
{
    private int defaultReadBlockSize = 128;
    private IBinaryStringParser reader;
    private IStreamDecoder source;
    internal XmlHeaderProbe(IStreamDecoder source, IBinaryStringParser reader)
    {
        SetSource(source);
        SetReader(reader);
    }
    public bool IsReady()
    {
        return false;
    }
    internal IBinaryStringParser GetReader()
    {
        return reader;
    }
    private void SetReader(IBinaryStringParser reader)
    {
        this.reader = reader;
    }
    internal IStreamDecoder GetSource()
    {
        return source;
    }
    private void SetSource(IStreamDecoder source)
    {
        this.source = source;
    }
    public bool __ncaa1600ee46adce7961e10b7(ContentProcessor operation, out string outputString)
    {
        outputString = string.Empty;
        if (operation == null)
        {
            return false;
        }
        // This step is registered before the null checks, so the operation receives it even when
        // the method then returns false for a missing source or reader.
        operation.__n81fc1134dd7cb76ead50ab3f(new TerminalStep(GetSource(), GetReader()));
        if (GetSource() == null)
        {
            return false;
        }
        if (GetReader() == null)
        {
            return false;
        }
        long size;
        if (!GetSource().TryReadLength(out size))
        {
            return false;
        }
        // A stream shorter than the block size shrinks it, so a 40-byte stream reads 40 bytes; the
        // field keeps the smaller value for later calls on this instance.
        if (size < defaultReadBlockSize)
        {
            defaultReadBlockSize = (int)size;
        }
        byte[] buffer;
        if (GetSource().__n003810c85e413eedabd15f35(0, defaultReadBlockSize, out buffer) == -1)
        {
            return false;
        }
        if (!GetReader().TryDecode(buffer, out outputString))
        {
            return false;
        }
        Match clrAssemblyMetadataMatch = Regex.Match(outputString, ResourceStrings2.GetString(-923434634), RegexOptions.IgnoreCase);
        if (clrAssemblyMetadataMatch.Success)
        {
            outputString = clrAssemblyMetadataMatch.Value;
            operation.__n81fc1134dd7cb76ead50ab3f(new ScanStep(GetSource(), GetReader(), clrAssemblyMetadataMatch.Length));
        }
        else
        {
            operation.__n81fc1134dd7cb76ead50ab3f(new TextureMapReference(GetSource(), GetReader(), defaultReadBlockSize));
        }
        return true;
    }
}
