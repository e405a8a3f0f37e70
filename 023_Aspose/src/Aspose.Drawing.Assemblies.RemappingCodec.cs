/*
 * Abstract base for codecs that work on a width by height area with an IntRect layout and a parent
 * copy step, and may swap one palette index for another. The constructor settles a ColorTable,
 * either the one supplied or a default chosen by bits per pixel, and wraps it in a CodecAdapter.
 * Create chooses SimpleShape or ComplexShape from a ShapeKind. Subclasses implement Execute and
 * can pass each index through RemapIndex. A BufferFactory3 is attached later through the NEiFd
 * setter.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;

internal abstract class RemappingCodec : DisposableBase, BufferProvider, CopyStepBase
{
    protected readonly bool remapEnabled;
    protected readonly IntRect layout;
    protected readonly int firstRemapSource;
    protected readonly int secondRemapSource;
    protected readonly int firstRemapTarget;
    protected readonly int secondRemapTarget;
    protected readonly CopyStepBase parent;
    protected readonly ColorTable codec;
    protected readonly CodecAdapter codecAdapter;
    private readonly int width;
    private readonly int height;
    private BufferFactory3 bufferFactory;
    public abstract void Execute(IntRect area, int[] values, PackedPoint source, PackedPoint target);

    protected RemappingCodec(int width, int height, int bitsPerPixel, IntRect layout, CopyStepBase parent, ColorTable colorTable)
    {
        this.parent = parent;
        this.width = width;
        this.height = height;
        this.layout = layout;
        // With no supplied table, a default comes from BufferFactory for 1, 4 or 8 bits per pixel.
        // Any other depth throws ArgumentOutOfRangeException, so a 24 bpp codec needs an explicit
        // colorTable.
        if (colorTable == null)
        {switch (bitsPerPixel)
        {
            case 1:
                codec = BufferFactory.d();
                break;
            case 4:
                codec = BufferFactory.d(false);
                break;
            case 8:
                codec = BufferFactory.v(false);
                break;
            default:
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596716105));
        }
        }
        else
        {
            codec = colorTable;
        }
        // The adapter is built only after codec is settled, so it wraps either the supplied table
        // or the default one.
        codecAdapter = new CodecAdapter(codec);
    }

    protected RemappingCodec(int width, int height, int bitsPerPixel, IntRect layout, CopyStepBase parent, bool remap, int remapSource, int remapTarget, ColorTable colorTable) :
        this(width, height, bitsPerPixel, layout, parent, colorTable)
    {
        // These run after the chained constructor, so codec and the adapter already exist. Both
        // source fields get the same value, and so do both target fields.
        remapEnabled = remap;
        firstRemapSource = remapSource;
        secondRemapSource = remapSource;
        firstRemapTarget = remapTarget;
        secondRemapTarget = remapTarget;
    }

    public int IsDisposed()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }

    public BufferFactory3 NEiFd()
    {
        return this.bufferFactory;
    }

    public void NEiFd(BufferFactory3 value)
    {
        // A null value throws ArgumentNullException and leaves any factory already stored
        // unchanged.
        if (value != null)
        {
            this.bufferFactory = value;
            return;
        }
        throw new System.ArgumentNullException(ResourceCache.Lookup(596716988));
    }

    /// <summary>
    /// Only ComplexShape receives colorTable; SimpleShape gets the default for its bit depth. Any
    /// other ShapeKind throws ArgumentOutOfRangeException.
    /// </summary>
    public static RemappingCodec Create(ShapeKind kind, int bitsPerPixel, ColorTable colorTable, int width, int height, IntRect layout, CopyStepBase parent, bool remap, int remapSource, int remapTarget)
    {
        RemappingCodec result;
        switch (kind)
        {
            case ShapeKind.Simple:
                result = new SimpleShape(width, height, layout, bitsPerPixel, parent, remap, remapSource, remapTarget);
                break;
            case ShapeKind.Complex:
                result = new ComplexShape(width, height, layout, bitsPerPixel, colorTable, parent, remap, remapSource, remapTarget);
                break;
            default:
                throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596716963));
        }
        return result;
    }

    /// <summary>
    /// Same as Create with remapping off and both source and target set to zero.
    /// </summary>
    public static RemappingCodec CreateDefault(ShapeKind kind, int bitsPerPixel, ColorTable colorTable, int width, int height, IntRect layout, CopyStepBase parent)
    {
        return RemappingCodec.Create(kind, bitsPerPixel, colorTable, width, height, layout, parent, false, 0, 0);
    }

    /// <summary>
    /// With remap on, source 3 and target 7, RemapIndex(3) gives 7 and RemapIndex(5) gives 5. With
    /// remap off, every index comes back unchanged.
    /// </summary>
    protected int RemapIndex(int index)
    {
        int result = index;
        if (remapEnabled && index == secondRemapSource)
        {
            result = secondRemapTarget;
        }
        return result;
    }
}
