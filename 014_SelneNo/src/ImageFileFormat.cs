/*
 * Holds several small internal types that share no state. A generic wrapper keeps a pixel buffer
 * strongly and its raster image weakly, and serves loaders from them. An extruded-surface CAD
 * entity builds its typed fields in its constructor and writes them in a fixed order. A token
 * classifier sorts text tokens into a few kinds. Two packed-pixel readers turn 16-bit TIFF samples
 * into packed integers, either by scaling or through a palette. The file ends with a two-byte
 * struct.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

/// <summary>
/// Serves pixel and raw-data loaders from one buffer and a weakly held image. GetPixelSource and
/// GetLookup return the same buffer object. The wrapper disposes that buffer when it is released,
/// so it owns the buffer it was given.
/// </summary>
internal abstract class RasterImageWrapper<T> : DisposableObject, IImageLoader2, IPixelWriter, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, ICacheProvider<T>, IMemoryUsage
{
    /// <summary>
    /// Subclasses share this buffer, and ReleaseManagedResources disposes it.
    /// </summary>
    protected readonly PixelBuffer3<T> pixelSource;
    /// <summary>
    /// The weak reference does not keep the image alive. LoadRawData and LoadPartialArgb32Pixels
    /// read Target only when they are called, so the image must still exist at that point.
    /// </summary>
    private readonly WeakReference m_rasterImage;
    /// <summary>
    /// Set once by m_LoaderInit and never lower than 32.
    /// </summary>
    private int m_loaderBitsPerPixel;
    private TypedWeakReference<RasterImage> m_rasterImageHolder;

    /// <summary>
    /// The buffer and the weak reference are stored before m_LoaderInit runs. The image may be
    /// null, and in that case the bit depth becomes 32.
    /// </summary>
    internal RasterImageWrapper(PixelBuffer3<T> a, RasterImage b)
    {
        this.pixelSource = a;
        this.m_rasterImage = new WeakReference(b);
        this.m_LoaderInit(b);
    }

    public int GetBitsPerPixel()
    {
        return this.m_loaderBitsPerPixel;
    }

    #region IRasterImageArgb32PixelLoader Members

    public bool IsRawDataAvailable
    {
        get
        {
            PixelBuffer3<T> a = this.pixelSource;
            // Returns true only when the buffer is empty, uses 4-byte pixels and has the default
            // fill colour. Any non-empty buffer gives false.
            if (a.IsEmpty())
                return a.PixelSize == 4 && a.IsFillColorDefault();

            return false;
        }
    }

    [Newtonsoft.Json.JsonIgnore]
    public RawDataSettings RawDataSettings
    {
        get
        {
            // The format is always Rgb32Bpp with 4 bytes per pixel, so a buffer 100 pixels wide
            // gives a LineSize of 400.
            RawDataSettings a = new RawDataSettings() { PixelDataFormat = PixelDataFormat.Rgb32Bpp };

            a.LineSize = this.pixelSource.GetWidth() * 4;

            return a;
        }
    }

    public abstract void SaveArgb32Pixels(Rectangle a, int[] b);

    #endregion

    #region For internal usage only

    public PixelBuffer3<T> GetPixelSource()
    {
        return this.pixelSource;
    }

    public WeakReference GetImageReference()
    {
        return this.m_rasterImage;
    }
    #endregion

    protected abstract ChunkedRasterLoader<T> CreatePixelAccessor(bool hasAlpha, PixelBuffer3<T> source);

    #region ICacheProvider Members
    public PixelBuffer3<T> GetLookup()
    {
        RasterImageWrapper<T> a = this;

        return a.pixelSource;
    }

    #endregion

    public void LoadRawData(Rectangle a, RawDataSettings b, IPartialRawDataLoader c)
    {
        RasterImageWrapper<T> d = this;

        ((RasterImage)d.m_rasterImage.Target).GetDefaultRawData(a, c, b);
    }

    public void LoadPartialArgb32Pixels(Rectangle a, IPartialArgb32PixelLoader b)
    {
        // Builds an ARGB32 loader over this buffer with alpha enabled and pairs it with the
        // caller's loader. TileProcessor then walks the rectangle and reports progress through the
        // image.
        PartialPixelLoader2 c = new PartialPixelLoader2(this.CreatePixelAccessor(true, this.GetPixelSource()).CreateArgb32Loader(), b);
        TileProcessor.Process(a, c, (IProgressSource2)this.m_rasterImage.Target);
    }

    public void ApplyLoaderSettings(PixelLoaderBase3 palette)
    {
        RasterImageWrapper<T> a = this;

        // The palette changes the shared buffer, so it affects every later load from this wrapper.
        a.pixelSource.ApplyPalette(palette);
    }

    protected override void ReleaseManagedResources()
    {
        // The buffer is disposed before the base class releases its own resources.
        this.pixelSource.Dispose();

        base.ReleaseManagedResources();
    }

    #region Private methods

    private void m_LoaderInit(RasterImage b)
    {
        // The holder is assigned before the try block, so it is set even if reading the bit depth
        // throws.
        this.m_rasterImageHolder = new TypedWeakReference<RasterImage>(b);
        try
        {
            if (b == null)
            {
                this.m_loaderBitsPerPixel = 32;
                return;
            }

            // Depths below 32 are raised to 32: 8 becomes 32 and 48 stays 48. Any exception while
            // reading the depth also gives 32.
            this.m_loaderBitsPerPixel = b.BitsPerPixel;
            if (this.m_loaderBitsPerPixel < 32)
                this.m_loaderBitsPerPixel = 32;
        }
        catch
        {
            this.m_loaderBitsPerPixel = 32;
        }
    }
    #endregion
}

[TagAttribute]
internal sealed partial class ExtrudedSurfaceEntity : PlaneSurfaceEntity
{
    /// <summary>
    /// Keeps each field of an extruded-surface entity as a typed property. The constructor creates
    /// these properties and binds each to a group code, and WriteContent emits them in a fixed
    /// order.
    /// </summary>
    private Vector3D m_primaryVector;
    private List<double> m_lengthValues;
    private List<double> m_toleranceValues;
    private List<double> m_weightValues;
    private Vector3D m_secondaryVector;

    public ExtrudedSurfaceEntity()
    {
        // The entity type is set before any property is created or registered.
        SetMode(DxfEntityType.EXTRUDEDSURFACE);
        m_startBlock = new IntProperty(CadGroupCode.Cad090);
        m_headerBlock = new IntProperty(CadGroupCode.Cad090);
        m_dataBlock = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.Optional);
        // Starts as an empty array, so WriteContent can read Data even when no binary data was
        // loaded.
        m_dataBlock.Data = new byte[0];
        // The primary vector's three components use group codes 10, 20 and 30, and SaveTo
        // registers the vector with this entity.
        m_primaryVector = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        m_primaryVector.SaveTo(StringDecoder.DecodeString(312963277), this);
        // The three repeated-value lists start empty and use DefaultCapacity as their initial
        // capacity.
        m_lengthValues = new List<double>(DefaultCapacity);
        // ColumnFactory creates each scalar property for its group code and registers it with this
        // entity. The result is cast to the property type that the field expects.
        m_controlPointA = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312963277));
        m_controlPointB = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, StringDecoder.DecodeString(312963277));
        m_controlPointC = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, this, StringDecoder.DecodeString(312963277));
        m_controlPointD = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad045, this, StringDecoder.DecodeString(312963277));
        m_controlPointE = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad048, this, StringDecoder.DecodeString(312963277));
        m_controlPointF = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad049, this, StringDecoder.DecodeString(312963277));
        m_toleranceValues = new List<double>(DefaultCapacity);
        m_weightValues = new List<double>(DefaultCapacity);
        m_topReference = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312963277));
        m_styleReference = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312963277));
        m_secondaryStyleReference = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312963277));
        m_leftReference = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, this, StringDecoder.DecodeString(312963277));
        m_rightReference = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad293, this, StringDecoder.DecodeString(312963277));
        m_frontReference = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad294, this, StringDecoder.DecodeString(312963277));
        m_backReference = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad295, this, StringDecoder.DecodeString(312963277));
        m_bottomReference = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad296, this, StringDecoder.DecodeString(312963277));
        // The secondary vector uses group codes 11, 21 and 31.
        m_secondaryVector = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        m_secondaryVector.SaveTo(StringDecoder.DecodeString(312963277), this);
    }

    /// <summary>
    /// The field is static and writable, so a change affects only instances created after it.
    /// </summary>
    internal static int DefaultCapacity = 16;

    public ShortProperty GetStyleReference()
    {
        return m_styleReference;
    }
    /// <summary>
    /// Each setter replaces the stored object, and WriteContent reads everything through the
    /// getters, so the replacement is what gets written.
    /// </summary>
    public void SetStyleReference(ShortProperty value)
    {
        m_styleReference = value;
    }
    public ShortProperty GetSecondaryStyleReference()
    {
        return m_secondaryStyleReference;
    }
    public void SetSecondaryStyleReference(ShortProperty value)
    {
        m_secondaryStyleReference = value;
    }
    public BoolProperty GetLeftReference()
    {
        return m_leftReference;
    }
    public void SetLeftReference(BoolProperty value)
    {
        m_leftReference = value;
    }
    public BoolProperty GetRightReference()
    {
        return m_rightReference;
    }
    public void SetRightReference(BoolProperty value)
    {
        m_rightReference = value;
    }
    public BoolProperty GetFrontReference()
    {
        return m_frontReference;
    }
    public void SetFrontReference(BoolProperty value)
    {
        m_frontReference = value;
    }
    public BoolProperty GetBackReference()
    {
        return m_backReference;
    }
    public void SetBackReference(BoolProperty value)
    {
        m_backReference = value;
    }
    public BoolProperty GetBottomReference()
    {
        return m_bottomReference;
    }
    public void SetBottomReference(BoolProperty value)
    {
        m_bottomReference = value;
    }
    public DoubleProperty GetControlPointF()
    {
        return m_controlPointF;
    }
    public void SetControlPointF(DoubleProperty value)
    {
        m_controlPointF = value;
    }
    public DoubleProperty GetControlPointE()
    {
        return m_controlPointE;
    }
    public void SetControlPointE(DoubleProperty value)
    {
        m_controlPointE = value;
    }
    public BinaryAttribute GetDataBlock()
    {
        return m_dataBlock;
    }
    public void SetDataBlock(BinaryAttribute value)
    {
        m_dataBlock = value;
    }
    public IntProperty GetHeaderBlock()
    {
        return m_headerBlock;
    }
    public void SetHeaderBlock(IntProperty value)
    {
        m_headerBlock = value;
    }
    public IntProperty GetStartBlock()
    {
        return m_startBlock;
    }
    public void SetStartBlock(IntProperty value)
    {
        m_startBlock = value;
    }
    public Vector3D GetPrimaryVector()
    {
        return m_primaryVector;
    }
    public void SetPrimaryVector(Vector3D value)
    {
        m_primaryVector = value;
    }
    public Vector3D GetSecondaryVector()
    {
        return m_secondaryVector;
    }
    public void SetSecondaryVector(Vector3D value)
    {
        m_secondaryVector = value;
    }
    public DoubleProperty GetControlPointA()
    {
        return m_controlPointA;
    }
    public void SetControlPointA(DoubleProperty value)
    {
        m_controlPointA = value;
    }
    public DoubleProperty GetControlPointC()
    {
        return m_controlPointC;
    }
    public void SetControlPointC(DoubleProperty value)
    {
        m_controlPointC = value;
    }
    public BoolProperty GetTopReference()
    {
        return m_topReference;
    }
    public void SetTopReference(BoolProperty value)
    {
        m_topReference = value;
    }
    public DoubleProperty GetControlPointB()
    {
        return m_controlPointB;
    }
    public void SetControlPointB(DoubleProperty value)
    {
        m_controlPointB = value;
    }
    public List<double> GetLengthValues()
    {
        return m_lengthValues;
    }
    /// <summary>
    /// Stores the caller's list itself, so later changes to that list show up in the written
    /// output.
    /// </summary>
    public void SetLengthValues(List<double> value)
    {
        m_lengthValues = value;
    }
    public List<double> GetToleranceValues()
    {
        return m_toleranceValues;
    }
    public void SetToleranceValues(List<double> value)
    {
        m_toleranceValues = value;
    }
    public List<double> GetWeightValues()
    {
        return m_weightValues;
    }
    public void SetWeightValues(List<double> value)
    {
        m_weightValues = value;
    }
    public DoubleProperty GetControlPointD()
    {
        return m_controlPointD;
    }
    public void SetControlPointD(DoubleProperty value)
    {
        m_controlPointD = value;
    }
    public override DwgObjectKind2 DwgObjectType => DwgObjectKind2.ExtrudedSurface;
    /// <summary>
    /// Sends this entity to the walker through VisitRecord18.
    /// </summary>
    internal override void m_AcceptCadWalkerVisitor(RecordVisitor cadWalker)
    {
        cadWalker.VisitRecord18(this);
    }
    internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
    {
        // Base fields are written first, then the properties, then one marker field, then this
        // entity's own fields. The order of the calls below is the order in the output.
        SaveFields(writer, stream, string.Empty, false);
        WriteProperties(writer, stream);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963277), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(stream, GetStartBlock());
        writer.WriteOptional(stream, GetHeaderBlock());
        // The data block is written in chunks under group code 310.
        writer.WriteBinaryChunks(GetDataBlock().Data, stream, CadGroupCode.Cad310, 254);
        writer.WriteOptional(stream, GetPrimaryVector().GetXBinding());
        writer.WriteOptional(stream, GetPrimaryVector().GetYBinding());
        writer.WriteOptional(stream, GetPrimaryVector().GetBackingValue());
        // Writes one code-40 field per element: a list of [1.0, 2.5] gives two fields, and an
        // empty list gives none.
        foreach (double x in GetLengthValues())
        {
            writer.WriteField(stream, "40", x, AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteOptional(stream, GetControlPointA());
        writer.WriteOptional(stream, GetControlPointB());
        writer.WriteOptional(stream, GetControlPointC());
        writer.WriteOptional(stream, GetControlPointD());
        writer.WriteOptional(stream, GetControlPointE());
        writer.WriteOptional(stream, GetControlPointF());
        // Tolerance values use code 46 and weight values use code 47, one field per element, in
        // list order.
        foreach (double y in GetToleranceValues())
        {
            writer.WriteField(stream, "46", y, AutoCadVersion.NONE, 3, 1);
        }
        foreach (double z in GetWeightValues())
        {
            writer.WriteField(stream, "47", z, AutoCadVersion.NONE, 3, 1);
        }
        writer.WriteOptional(stream, GetTopReference());
        writer.WriteOptional(stream, GetStyleReference());
        writer.WriteOptional(stream, GetSecondaryStyleReference());
        writer.WriteOptional(stream, GetLeftReference());
        writer.WriteOptional(stream, GetRightReference());
        writer.WriteOptional(stream, GetFrontReference());
        writer.WriteOptional(stream, GetBackReference());
        writer.WriteOptional(stream, GetBottomReference());
        // The secondary vector is written last, and the extended data follows it.
        writer.WriteOptional(stream, GetSecondaryVector().GetXBinding());
        writer.WriteOptional(stream, GetSecondaryVector().GetYBinding());
        writer.WriteOptional(stream, GetSecondaryVector().GetBackingValue());
        writer.WriteXdata(stream, XdataContainer);
    }
}

internal static class TokenClassifier
{
    /// <summary>
    /// The tests run in this order: string, number, radix number, procedure. The first one that
    /// matches decides the kind, and a token that matches none of them is a Name, for example
    /// "moveto".
    /// </summary>
    public static ObjectType ClassifyToken(string value)
    {
        string value1 = value;
        // A null or empty token throws ArgumentException, so the later checks can safely index the
        // first character.
        if (string.IsNullOrEmpty(value1))
            throw new ArgumentException(StringDecoder.DecodeString(312694503));

        string value2 = value;
        if (IsStringObj(value2))
            return ObjectType.String;

        string value3 = value;
        if (IsNumberObj(value3))
            return ObjectType.Number;

        if (IsRadixNumber(value))
            return ObjectType.RadixNumber;

        if (IsProcedureObj(value))
            return ObjectType.Procedure;

        return ObjectType.Name;
    }

    private static bool IsStringObj(string value)
    {
        if (value == "{}")
            return false;

        // A token is a string when its first character is '(' or '<', for example "(abc)" or
        // "<48>".
        return value[0] == '(' || value[0] == '<';
    }

    private static bool IsNumberObj(string value)
    {
        string value1 = value;
        double val;
        // NumberStyles.Any with the invariant culture accepts signs, exponents and thousands
        // separators, so "-1.5e3" and "1,000" both parse. Because this test runs before the radix
        // test, "16" is a Number.
        return double.TryParse(value1, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out val);
    }

    private static bool IsRadixNumber(string value)
    {
        string input = value;
        // Matches optional digits, a '#', then letters or digits. "16#FF" and "#FF" match, and
        // "16#" does not.
        return System.Text.RegularExpressions.Regex.IsMatch(input, @"^[0-9]*[#][0-9a-zA-Z]+$");
    }

    private static bool IsProcedureObj(string value)
    {
        string value1 = value;
        // Only reached after the other tests fail, so any remaining token that starts with '{' is
        // a Procedure.
        return value1[0] == '{';
    }
}

/// <summary>
/// Reads each pixel as four 16-bit samples and divides the first three by the fourth. The four
/// values are packed into one long, with the fourth sample in the top 16 bits.
/// </summary>
internal sealed class TiffRgba64Decoder : PackedPixelReader
{
    private readonly int m_delta;
    private readonly bool m_littleEndian;

    public TiffRgba64Decoder(int a, int b, int c, Rectangle d, TiffByteOrder e)
        : base(a, b, c, d)
    {
        // The byte step between pixels is the first argument divided by 8, so a value of 64 gives
        // 8, which matches the eight bytes read per pixel.
        this.m_delta = a / 8;
        this.m_littleEndian = e == TiffByteOrder.LittleEndian;
    }

    protected override void CopyPixels(object pixels, ref int i, byte[] bits, int offset, int height, int width)
    {
        long[] c = (long[])pixels;
        int nh, nl, nn, j, ov, oh, ol, on;
        bool le = this.m_littleEndian;
        for (j = 0; j < width; j++)
        {
            // In little-endian order the low byte comes first, so the bytes 0x34, 0x12 give
            // 0x1234. Big-endian order reads the same bytes as 0x3412.
            if (le)
            {
                ov = (bits[offset + 1] << 8) | bits[offset + 0];
                oh = (bits[offset + 3] << 8) | bits[offset + 2];
                ol = (bits[offset + 5] << 8) | bits[offset + 4];
                on = (bits[offset + 7] << 8) | bits[offset + 6];
            }
            else
            {
                ov = (bits[offset + 0] << 8) | bits[offset + 1];
                oh = (bits[offset + 2] << 8) | bits[offset + 3];
                ol = (bits[offset + 4] << 8) | bits[offset + 5];
                on = (bits[offset + 6] << 8) | bits[offset + 7];
            }
            if (on != 0)
            {
                // Each of the first three samples is multiplied by 65535 divided by the fourth.
                // With a fourth sample of 21845 the factor is 3, so 1000 becomes 3000. A fourth
                // sample of zero leaves the values unchanged and avoids dividing by zero.
                float k = (float)ushort.MaxValue / (float)on;
                nn = (int)((float)ov * k + 0.5);
                nh = (int)((float)oh * k + 0.5);
                nl = (int)((float)ol * k + 0.5);
            }
            else
            {
                nn = ov;
                nh = oh;
                nl = ol;
            }
            // Scaled values are clamped to 16 bits: 30000 times 3 gives 90000, which is stored as
            // 65535.
            if (nn > ushort.MaxValue)
                nn = ushort.MaxValue;
            if (nh > ushort.MaxValue)
                nh = ushort.MaxValue;
            if (nl > ushort.MaxValue)
                nl = ushort.MaxValue;
            // The bit layout from high to low is the fourth sample, then the scaled first, second
            // and third samples.
            long result = ((long)on << 48) | ((long)nn << 32) | ((long)nh << 16) | (long)nl;
            c[i++] = result;
            // The output index i is passed by ref, so it carries over between calls. The input
            // offset advances by m_delta for each pixel.
            offset += this.m_delta;
        }
    }
}

/// <summary>
/// Looks up a 16-bit index for each pixel in a palette table. A constructor flag chooses between
/// two modes: widened 64-bit values, or 32-bit entries with an optional per-pixel override of the
/// top byte.
/// </summary>
internal sealed class TiffPaletteDecoder : PackedPixelReader
{
    private readonly int[][] m_htable;
    private readonly bool m_littleEndian;
    private readonly bool m_isascii;

    public TiffPaletteDecoder(int a, int b, int c, int[][] d, Rectangle e, TiffByteOrder f, bool g)
        : base(a, b, c, e)
    {
        this.m_htable = d;
        this.m_littleEndian = f == TiffByteOrder.LittleEndian;
        this.m_isascii = g;
    }

    protected override void CopyPixels(object pixels, ref int i, byte[] bits, int offset, int height, int width)
    {
        int h, p, j, csamples, k, m;
        int[][] htable = this.m_htable;
        bool le = this.m_littleEndian;
        ushort index;
        if (this.m_isascii)
        {
            // In this mode the output array holds longs.
            long[] c = (long[])pixels;
            for (j = 0; j < width; j++)
            {
                if (le)
                {
                    // The palette index always comes from the first two bytes of the pixel, in the
                    // configured byte order.
                    index = (ushort)(bits[offset + 0] | (bits[offset + 1] << 8));
                }
                else
                {
                    index = (ushort)((bits[offset + 0] << 8) | bits[offset + 1]);
                }
                int t = GetPaletteEntry(htable, index);
                // The palette entry is split into its four bytes, starting with the highest.
                h = (t >> 24) & 0xff;
                p = (t >> 16) & 0xff;
                m = (t >> 8) & 0xff;
                k = (t >> 0) & 0xff;
                // Each byte is widened to 16 bits by repeating it, so 0xAB becomes 0xABAB and 0xFF
                // becomes 0xFFFF.
                long nm = (h << 8) | h;
                long np = (p << 8) | p;
                long nk = (m << 8) | m;
                long nb = (k << 8) | k;
                long result = (nm << 48) | (np << 32) | (nk << 16) | nb;
                c[i++] = result;
                // The step is a fixed 2 bytes per pixel in this mode.
                offset += 2;
            }
        }
        else
        {
            int[] c = (int[])pixels;
            // The bytes per pixel come from the bit depth: 24 bits gives 3.
            csamples = this.BitsPerPixel() / 8;
            // When a pixel has more than two bytes, its last byte is read as an extra value, for
            // example the byte at offset+2 when there are 3 bytes.
            bool alpha = csamples > 2;
            for (k = 0; k < width; k++)
            {
                if (le)
                {
                    index = (ushort)(bits[offset + 0] | (bits[offset + 1] << 8));
                }
                else
                {
                    index = (ushort)((bits[offset + 0] << 8) | bits[offset + 1]);
                }
                p = GetPaletteEntry(htable, index);
                if (alpha)
                {
                    byte a = bits[offset + (csamples - 1)];
                    // Only an extra value below 0xff replaces the entry's top byte. A value of
                    // 0xff keeps the palette entry exactly as it is, top byte included.
                    if (a < 0xff)
                    {
                        h = (p >> 16) & 0xff;
                        m = (p >> 8) & 0xff;
                        j = (p >> 0) & 0xff;
                        p = (a << 24) | (h << 16) | (m << 8) | (j << 0);
                    }
                }
                c[i++] = p;
                // The step is csamples bytes per pixel, so any bytes between the index and the
                // last byte are skipped.
                offset += csamples;
            }
        }
    }

    /// <summary>
    /// Returns 0 for a null table, an out-of-range index, or a null or empty entry. Only the first
    /// element of an entry is used, and the index comes from a ushort, so it is never negative.
    /// </summary>
    private static int GetPaletteEntry(int[][] table, int index)
    {
        if (table == null || index < 0 || index >= table.Length)
            return 0;

        int[] entry = table[index];
        return entry != null && entry.Length > 0 ? entry[0] : 0;
    }
}

/// <summary>
/// Holds two bytes: the constructor stores its index argument in FirstByte and its value argument
/// in SecondByte.
/// </summary>
internal struct BytePair
{
    public byte FirstByte;

    public byte SecondByte;

    public BytePair(byte index, byte value)
    {
        FirstByte = index;
        SecondByte = value;
    }
}
