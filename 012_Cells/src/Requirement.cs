/*
 * A typed list of Rgb16Color values over CollectionBase. The indexer casts stored items back, and
 * AddItem appends without checks.
 */
using System.Collections;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Diagnostics;
internal sealed class Requirement : CollectionBase
{
    [IndexerName("cdpw")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Rgb16Color this[int index] => (Rgb16Color)InnerList[index];

    internal void AddItem(Rgb16Color item)
    {
        InnerList.Add(item);
    }
}
