/*
 * Holds per-channel data for an image region: two integer sets, two integer arrays and a bounding
 * rectangle. Each is read and written through a same-named getter/setter pair, and Clone builds a
 * snapshot from the current values.
 */
using System.Drawing;

internal sealed class ChannelSnapshot
{
    private UniqueSet<int> red;
    private UniqueSet<int> green;
    private int[] alpha;
    private int[] samples;
    private Rectangle bounds;

    internal UniqueSet<int> Red()
    {
        return red;
    }

    internal void Red(UniqueSet<int> value)
    {
        red = value;
    }

    internal UniqueSet<int> Green()
    {
        return green;
    }

    internal void Green(UniqueSet<int> value)
    {
        green = value;
    }

    internal int[] Alpha()
    {
        return alpha;
    }

    internal void Alpha(int[] value)
    {
        alpha = value;
    }

    internal int[] Samples()
    {
        return samples;
    }

    internal void Samples(int[] value)
    {
        samples = value;
    }

    internal Rectangle Bounds()
    {
        return bounds;
    }

    internal void Bounds(Rectangle value)
    {
        bounds = value;
    }

    internal ChannelSnapshot Clone()
    {
        // The copy gets the same Samples and Alpha array instances, since arrays are references,
        // so a write to one snapshot's array shows in the other. The two sets are new objects, and
        // Bounds, a struct, is copied by value.
        ChannelSnapshot copy = new ChannelSnapshot();
        copy.Samples(Samples());
        copy.Green(new UniqueSet<int>(Samples()));
        copy.Alpha(Alpha());
        copy.Red(new UniqueSet<int>(Alpha()));
        copy.Bounds(Bounds());
        return copy;
    }
}
