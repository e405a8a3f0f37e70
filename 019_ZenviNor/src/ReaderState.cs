/*
 * Holds a reader's mutable state as public fields: a 100-slot BitSet2 buffer, three indexes
 * starting at -1, and the other numeric fields starting at 0.
 */
using System.Collections;

internal sealed class ReaderState
{
    public BitSet2[] buffer = new BitSet2[100];
    public int bufferIndex = -1;
    public bool isEndOfStream;
    public int lastIndex = -1;
    public bool isClosed;
    public int position;
    public int length;
    public IDictionary[] dictionaries;
    public int tagIndex = -1;
    public IIdentityProperties frame;
    public int depth;
    public int count;
    public int index;
    public int marker;
    public string text;
}
