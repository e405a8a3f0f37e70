/*
 * Plain mutable holder for an image's size, depth and channel count, an unsigned offset and
 * length, flags, a dpb palette array and two dbh values. No property validates or derives
 * anything, and the empty constructor leaves numbers at 0 and references null until they are set.
 */
using System;

internal sealed class ImageMetadata
{
    private int width;

    private int height;

    private int depth;

    private int channels;

    private uint offset;

    private uint length;

    private dpb[] palettes;

    private uint flags;

    private dbh primary;

    private dbh secondary;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageMetadata"/> class.
    /// </summary>
    public ImageMetadata()
    {
    }

    public int Width
    {
        get { return this.width; }
        set { this.width = value; }
    }

    public int Height
    {
        get { return this.height; }
        set { this.height = value; }
    }

    public int Depth
    {
        get { return this.depth; }
        set { this.depth = value; }
    }

    public int Channels
    {
        get { return this.channels; }
        set { this.channels = value; }
    }

    public uint Offset
    {
        get { return this.offset; }
        set { this.offset = value; }
    }

    public uint Length
    {
        get { return this.length; }
        set { this.length = value; }
    }

    /// <summary>
    /// The getter returns the stored array itself, so changes made through it are also seen by this
    /// instance.
    /// </summary>
    public dpb[] Palettes
    {
        get { return this.palettes; }
        set { this.palettes = value; }
    }

    public uint Flags
    {
        get { return this.flags; }
        set { this.flags = value; }
    }

    public dbh Primary
    {
        get { return this.primary; }
        set { this.primary = value; }
    }

    public dbh Secondary
    {
        get { return this.secondary; }
        set { this.secondary = value; }
    }
}
