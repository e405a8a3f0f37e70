/*
 * MarkerWriter packs typed arrays into a byte buffer in big-endian order. ShapeRenderer adds the
 * BitsPerSample, Photometric and SamplesPerPixel entries to its tag collection. It takes each
 * value from the source returned by mbt() when that source has one, and otherwise uses 8,8,8 or
 * Rgb. ImageFrame3 pairs a fixed source and format with a replaceable tag object.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Aspose.Drawing.Imaging;
using Aspose.Drawing.Imaging.Internal;

/// <summary>
/// Element i goes to ByteWriter.d at byte offset i times the element width, so v must hold at least
/// d.Length times that width. For example, int[3] writes at offsets 0, 4 and 8 and needs 12 bytes.
/// </summary>
internal class MarkerWriter : FieldWriterBase
{
    public MarkerWriter(DataSource d)
      : base(d)
    {
    }

    /// <summary>
    /// Every call returns BigEndian, whatever the input.
    /// </summary>
    [SpecialName]
    protected internal override ByteOrder GetByteOrder()
    {
        return ByteOrder.BigEndian;
    }

    protected override void WriteArray(int[] d, byte[] v)
    {
        for (int ar = 0; ar < d.Length; ++ar)
            ByteWriter.d(d[ar], (IList<byte>)v, ar * 4);
    }

    protected override void WriteArray(uint[] d, byte[] v)
    {
        for (int ar = 0; ar < d.Length; ++ar)
            ByteWriter.d(d[ar], v, ar * 4);
    }

    protected override void WriteArray(short[] d, byte[] v)
    {
        for (int ar = 0; ar < d.Length; ++ar)
            ByteWriter.d(d[ar], v, ar * 2);
    }

    protected override void WriteArray(ushort[] d, byte[] v)
    {
        for (int ar = 0; ar < d.Length; ++ar)
            ByteWriter.d(d[ar], v, ar * 2);
    }

    protected override void WriteArray(float[] d, byte[] v)
    {
        for (int ar = 0; ar < d.Length; ++ar)
            ByteWriter.d(d[ar], v, ar * 4);
    }

    protected override void WriteArray(double[] d, byte[] v)
    {
        for (int ar = 0; ar < d.Length; ++ar)
            ByteWriter.d(d[ar], v, ar * 8);
    }

    protected override void WriteArray(long[] d, byte[] v)
    {
        for (int ar = 0; ar < d.Length; ++ar)
            ByteWriter.d(d[ar], v, ar * 8);
    }

    protected override void WriteArray(ulong[] d, byte[] v)
    {
        for (int ar = 0; ar < d.Length; ++ar)
            ByteWriter.d(d[ar], v, ar * 8);
    }
}

internal sealed class ShapeRenderer : ImageRenderer
{
    /// <summary>
    /// This is the fallback for CreateBitsPerSampleSource when the mbt() source has no
    /// BitsPerSample entry: three samples of 8 bits each.
    /// </summary>
    private static ushort[] DefaultBitsPerSample = new ushort[] { 8, 8, 8 };

    public ShapeRenderer(RasterImageBase d, ImageSource v, BlockRegion c)
      : base(d, v, c)
    {
        base.d(new ImageSource((TagValueKind)17));
    }

    public override void AddBitsPerSampleTag()
    {
        ImageSource ar = this.mbt();
        // Only the first matching Glyph is added. If nothing matches, dr[0] throws
        // IndexOutOfRangeException.
        Glyph[] dr = Enumerables.v<Glyph>(this.CreateBitsPerSampleSource(ar).mkw(), g => g.jyx() == TagId2.BitsPerSample);
        ((ITagCollection) this).itiFd().Add(dr[0]);
    }

    public override void AddPhotometricTag()
    {
        ImageSource ar = this.mbt();
        // Rgb stays unless the mbt() source carries a Photometric entry.
        Photometric dr = Photometric.Rgb;
        if (ar.d(TagId2.Photometric))
            dr = ar.mkj();
        ImageSource mn = this.d();
        mn.d(dr);
        Glyph[] fr = Enumerables.v<Glyph>(mn.mkw(), g => g.jyx() == TagId2.Photometric);
        ((ITagCollection) this).itiFd().Add(fr[0]);
    }

    public override void AddSamplesPerPixelTag()
    {
        ImageSource ar = this.mbt();
        // This uses the same source built for BitsPerSample, and dr[0] throws if it has no
        // SamplesPerPixel entry.
        Glyph[] dr = Enumerables.v<Glyph>(this.CreateBitsPerSampleSource(ar).mkw(), g => g.jyx() == TagId2.SamplesPerPixel);
        ((ITagCollection) this).itiFd().Add(dr[0]);
    }

    /// <summary>
    /// The BitsPerSample array comes from d when present, else the shared default, and is set on
    /// the source returned by this.d().
    /// </summary>
    private ImageSource CreateBitsPerSampleSource(ImageSource d)
    {
        ushort[] ar = DefaultBitsPerSample;
        if (d.d(TagId2.BitsPerSample))
            ar = d.mld();
        ImageSource dr = this.d();
        dr.v(ar);
        return dr;
    }
}

/// <summary>
/// The source and format are fixed at construction. The tag is null until SetTag is called and can
/// be replaced at any time.
/// </summary>
internal sealed class ImageFrame3
{
    private readonly ImageSource2 _source;
    private readonly ImageFormat _format;
    private object _tag;

    public ImageFrame3(ImageSource2 d, ImageFormat v)
    {
        this._source = d;
        this._format = v;
    }

    public ImageSource2 GetSource() => this._source;

    public ImageFormat GetFormat() => this._format;

    public object GetTag() => this._tag;

    public void SetTag(object d) => this._tag = d;
}
