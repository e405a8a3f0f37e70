/*
 * Reads one search result record of six 16-bit fields. The first two fields select a text
 * encoding, and a fragment is decoded from a separate section. The stream position is restored so
 * the next record can be read. A record without readable text yields null.
 */
using System;

internal sealed class SearchResultItem
{
    private int index;

    private int count;

    private int whitespaceCount;

    private NameIdKind fragmentItem;

    private string fragment;

    public static SearchResultItem Read(BinaryStreamReader2 stream, long textStart, int fragmentSectionPosition)
    {
        string fragment;
        // The six fields take 12 bytes. The first value is exposed by Id, the second by Code and
        // the third by Length.
        int lineIndex = stream.ReadUInt16Reversed();
        int index = stream.ReadUInt16Reversed();
        int whitespaceCount = stream.ReadUInt16Reversed();
        NameIdKind fragmentItem = (NameIdKind)stream.ReadUInt16Reversed();
        int fragmentSize = stream.ReadUInt16Reversed();
        int fragmentOffset = stream.ReadUInt16Reversed();
        // A null encoding leaves the fragment null, so the record is dropped below.
        StringEncoder encoding = StringEncoder.SelectEncoding(lineIndex, index);
        fragment = null;
        if (encoding != null)
        {
            int savedPosition = (int)stream.BaseStream.Position;
            // The fragment sits at textStart + section position + offset, e.g. 1000 + 200 + 16 =
            // 1216.
            stream.BaseStream.Position = textStart + fragmentSectionPosition + fragmentOffset;
            byte[] buffer = stream.ReadBytes(fragmentSize);
            fragment = encoding.DecodeBytes(buffer);
            stream.BaseStream.Position = savedPosition;
        }
        // Also rejects decoded text for which HasText is false, so callers must handle a null
        // result.
        if (!TextUtilities.HasText(fragment))
        {
            return null;
        }
        return new SearchResultItem
        {
            index = lineIndex,
            count = index,
            whitespaceCount = whitespaceCount,
            fragmentItem = fragmentItem,
            fragment = fragment
        };
    }

    public int Id()
    {
        return this.index;
    }

    public int Code()
    {
        return this.count;
    }

    public int Length()
    {
        return this.whitespaceCount;
    }

    public NameIdKind Flags()
    {
        return this.fragmentItem;
    }

    public string Value()
    {
        return this.fragment;
    }
}
