/*
 * Presents one color morph value per MorphTargetSource as a read-only list of Vector4: element i
 * is the color that source i gives for the fixed morph and channel indices. Nothing is cached, so
 * each indexer read or enumeration step calls into the source again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Numerics;

internal readonly struct ColorView : System.Collections.Generic.IReadOnlyList<System.Numerics.Vector4>, System.Collections.Generic.IReadOnlyCollection<System.Numerics.Vector4>, System.Collections.Generic.IEnumerable<System.Numerics.Vector4>, System.Collections.IEnumerable
{
    /// <summary>
    /// Only the list reference is kept, so later changes to that list show through the view.
    /// </summary>
    private readonly System.Collections.Generic.IReadOnlyList<MorphTargetSource> sources;
    private readonly int morphIndex;
    private readonly int channelIndex;

    public ColorView(System.Collections.Generic.IReadOnlyList<MorphTargetSource> a, int b, int c) 
    {
        sources = a;
        morphIndex = b;
        channelIndex = c;
    }

    public System.Numerics.Vector4 this[int a]
    {
        get
        {
            MorphTargetSource source = sources[a];
            return source.GetColorMorph(morphIndex, channelIndex);
        }
    }

    public int Count
    {
        get
        {
            return sources.Count;
        }
    }

    public System.Collections.Generic.IEnumerator<System.Numerics.Vector4> GetEnumerator() 
    {
        // Count is read again on every step, so the loop follows the source list's current length.
        for (int i = 0; i < Count; i++)
        {
            yield return this[i];
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
    {
        return GetEnumerator();
    }
}
