using System.Drawing;

/// <summary>
/// Holds image data together with its bounds and a flag.
/// </summary>
internal sealed class ImageFragment 
{
    private readonly byte[] data;
    private readonly RectangleF bounds;
    private readonly bool closed;

    internal ImageFragment(byte[] buffer, RectangleF bounds, bool stretched)
    {
        data = buffer;
        this.bounds = bounds;
        // The stretched argument is stored as it is and returned by IsClosed.
        closed = stretched;
    }

    /// <summary>
    /// Gets the image byte array.
    /// </summary>
    /// <returns>The image bytes</returns>
    internal byte[] GetData()
    {
        // The stored array itself is returned, so changes by the caller are visible to every
        // holder.
        return data;
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>float rectangle</returns>
    internal RectangleF GetBounds()
    {
        return bounds;
    }

    ///<summary>
    ///Gets the flag passed at construction.
    ///</summary>
    internal bool IsClosed()
    {
        return closed;
    }
}
