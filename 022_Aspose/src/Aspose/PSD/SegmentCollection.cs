/*
 * Keeps a list of segment tokens together with a cache size and an XMP flag. Construction moves to
 * the start position, advances over the next item read, and then moves to the end position.
 * ToString joins every token's text in list order and returns an empty string for an empty list.
 */
using System.Collections.Generic;

namespace Aspose.PSD
{
    internal sealed partial class SegmentCollection
    {
        private int cacheSize;

        private List<SegmentToken> tokenList;

        private bool maintainXmp;

        private float scale;

        private int index;

        private int count;

        public SegmentCollection(List<SegmentToken> tokens, int differencesCacheSize, bool maintainXMP)
        {
            tokenList = tokens;
            cacheSize = differencesCacheSize;
            maintainXmp = maintainXMP;
            MoveTo(GetStartPosition());
            Advance(ReadNext());
            MoveTo(GetEndPosition());
        }

        public override string ToString()
        {
            string result = string.Empty;
            for (int i = 0; i < tokenList.Count; i++)
            {
                result += tokenList[i].GetText();
            }
            return result;
        }
    }
}
