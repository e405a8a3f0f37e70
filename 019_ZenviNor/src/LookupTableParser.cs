/*
 * Checks whether a four-byte tag can be read at a set offset of a decoder's stream and, depending
 * on that tag, hands the next step to a ContentProcessor. The decoder, string parser and offset
 * are fixed by the constructor and are exposed only through getters. IsReady always reports false.
 */
using System;

internal sealed class LookupTableParser : IReadinessCheck
{
    private int offset;

    private IBinaryStringParser table;

    private IStreamDecoder source;

    internal LookupTableParser(IStreamDecoder streamDecoder, IBinaryStringParser parser, int startOffset)
    {
        SetSource(streamDecoder);
        SetTable(parser);
        SetOffset(startOffset);
    }

    internal int GetOffset()
    {
        return offset;
    }

    private void SetOffset(int value)
    {
        offset = value;
    }

    internal IBinaryStringParser GetTable()
    {
        return table;
    }

    private void SetTable(IBinaryStringParser value)
    {
        table = value;
    }

    internal IStreamDecoder GetSource()
    {
        return source;
    }

    private void SetSource(IStreamDecoder value)
    {
        source = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReady()
    {
        return false;
    }

    public bool __ncaa1600ee46adce7961e10b7(ContentProcessor processor, out string tag)
    {
        tag = string.Empty;
        if (processor == null)
        {
            return false;
        }
        // A TerminalStep is handed over before any check, so even a false result leaves that step
        // with the processor.
        processor.__n81fc1134dd7cb76ead50ab3f(new TerminalStep(GetSource(), GetTable()));
        if (GetSource() == null)
        {
            return false;
        }
        if (GetTable() == null)
        {
            return false;
        }
        if (!GetSource().TryReadLength(out var length))
        {
            return false;
        }
        if (length <= 5)
        {
            return false;
        }
        if (length < GetOffset())
        {
            return false;
        }
        // Too few bytes for a tag still counts as success. For example, length 10 with offset 8
        // returns true here, and only the earlier TerminalStep has been handed over.
        if (length < GetOffset() + 4)
        {
            return true;
        }
        byte[] tagBytes;
        if (GetSource().__n003810c85e413eedabd15f35(GetOffset(), 4, out tagBytes) == -1)
        {
            return false;
        }
        if (!GetTable().TryDecode(tagBytes, out tag))
        {
            return false;
        }
        // The tag is lower-cased before the comparison, so a difference in letter case in the
        // stream does not matter. A match hands over a second TerminalStep.
        if (tag.ToLower() == ResourceStrings2.GetString(-923434655))
        {
            processor.__n81fc1134dd7cb76ead50ab3f(new TerminalStep(GetSource(), GetTable()));
        }
        else
        {
            // Any other tag continues with a ScanStep just past the four tag bytes, for example at
            // 8 when the offset is 4.
            processor.__n81fc1134dd7cb76ead50ab3f(new ScanStep(GetSource(), GetTable(), GetOffset() + 4));
        }
        return true;
    }
}
