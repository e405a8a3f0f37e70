/*
 * Decodes and encodes several binary and geometric structures that sit side by side here. There is
 * a byte reader for compact integers, nibble-coded reals and text codes at the inherited source
 * position, and a drawing layer over an entity collection. Small providers each return a new IFC
 * entity or type, an IGES outline is drawn as a closed polyline, and cache nodes are built. A
 * thumbnail record can encode its pixels as JPEG, a six-value matrix is rotated and flipped, and a
 * header and rectangle-list serializer pair must write fields in the order they read them. The
 * byte readers leave position on the last byte they consumed.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.FileFormats.Psd.Resources;
using ZenviNor.Primitives;

internal sealed class CompactValueReader : SequenceCursor
{
    /// <summary>
    /// Classifies the byte at position without moving it: 28, 29 and 32 to 254 are operands, 30
    /// alone is a byte operator code, and everything else (0 to 27, 31 and 255) falls to the escape
    /// kind.
    /// </summary>
    public ValueKind2 PeekValueKind()
    {
        byte a = source[position];
        if (a >= 28 && a <= 29 || a >= 32 && a <= 254)
        {
            return ValueKind2.KOperand;
        }
        if (a == 30)
        {
            return ValueKind2.KByteOperatorCode;
        }
        return ValueKind2.KEscapeOperatorCode;
    }

    public int ReadInteger()
    {
        int b;
        byte a = source[position];
        // Prefix 28: the next two bytes form a big-endian value cast to short, so 28, 0xFF, 0x38
        // gives -200. Without two more bytes it returns 0 and leaves position unchanged.
        if (a == 28)
        {
            if (position + 2 < source.GetCurrentLength())
            {
                return (short)((source[b = ++position] << 8) | (source[b = ++position] & 0xFF));
            }
            return 0;
        }
        // Prefix 29: the four following bytes are packed big-endian into an int. The top byte
        // shifted by 24 sets the sign, so a first byte of 0x80 or more gives a negative number.
        if (a == 29)
        {
            if (position + 4 < source.GetCurrentLength())
            {
                return (source[b = ++position] << 24) | (source[b = ++position] << 16) | (source[b = ++position] << 8) | source[b = ++position];
            }
            return 0;
        }
        // A single byte from 32 to 246 maps to -107 to 107; for example, 139 gives 0. Bytes below
        // 28, and 30 or 31, also land here, so 0 gives -139.
        if (a <= 246)
        {
            return a - 139;
        }
        // For 247 to 250 with one extra byte the result is (a - 247) * 256 + next + 108, covering
        // 108 to 1131. For example, 250 followed by 0xFF gives 768 + 255 + 108 = 1131.
        if (a <= 250)
        {
            if (position + 1 < source.GetCurrentLength())
            {
                return (a - 247) * 256 + source[b = ++position] + 108;
            }
            return 0;
        }
        // 251 to 254 mirror the previous range negatively, giving -108 to -1131; 251 followed by 0
        // gives -108. A byte of 255, or a missing extra byte, yields 0.
        if (a <= 254 && position + 1 < source.GetCurrentLength())
        {
            return -((a - 251) * 256) - source[b = ++position] - 108;
        }
        return 0;
    }

    public double ReadReal()
    {
        int b;
        // Skips the current prefix byte, then reads nibbles high first. A new byte is fetched only
        // after both nibbles of the previous one are used, and reading stops at nibble 15, leaving
        // position on the byte that held it. For example, 0x1A, 0x5F after the prefix builds
        // "1.5".
        byte b2 = source[b = ++position];
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        int num = 0;
        bool flag = true;
        byte b4;
        while (num == 0)
        {
            if (flag)
            {
                b4 = (byte)(b2 >> 4);
            }
            else
            {
                b4 = (byte)(b2 & 0xF);
            }
            if (b4 >= 0 && b4 <= 9)
            {
                stringBuilder.Append(b4);
            }
            else
            {
                // Nibble 13 has no case and appends nothing. Nibble 12 appends a resource string
                // instead of a single character.
                switch (b4)
                {
                    case 10:
                        stringBuilder.Append(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                        break;
                    case 11:
                        stringBuilder.Append('E');
                        break;
                    case 12:
                        stringBuilder.Append(ResourceStrings2.GetString(-923320028));
                        break;
                    case 14:
                        stringBuilder.Append('-');
                        break;
                    case 15:
                        num = 1;
                        break;
                }
            }
            if (num == 0)
            {
                flag = !flag;
                if (flag)
                {
                    b2 = source[b = ++position];
                }
            }
        }
        // Parsing uses the invariant culture to match the separator appended for nibble 10. A
        // terminator as the very first nibble leaves the text empty, and double.Parse then throws
        // FormatException.
        return double.Parse(stringBuilder.ToString(), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Maps the code byte at position to a resource string. Codes above 31 throw DecodeException,
    /// and every code without a case shares one fallback string.
    /// </summary>
    public string ReadText()
    {
        byte b = source[position];
        if (b > 31)
        {
            throw new DecodeException(ResourceStrings2.GetString(-923717750));
        }
        switch (b)
        {
            case 6:
                return ResourceStrings2.GetString(-923721601);
            case 7:
                return ResourceStrings2.GetString(-923721650);
            case 8:
                return ResourceStrings2.GetString(-923721635);
            case 9:
                return ResourceStrings2.GetString(-923721685);
            case 10:
                return ResourceStrings2.GetString(-923721724);
            case 11:
                return ResourceStrings2.GetString(-923721720);
            case 19:
                return ResourceStrings2.GetString(-923721700);
            case 20:
                return ResourceStrings2.GetString(-923531759);
            case 21:
                return ResourceStrings2.GetString(-923531283);
            // Code 12 is a two-byte form: position moves onto the second byte, which selects the
            // string. Unknown second bytes give the fallback, and so does a 12 at the end of the
            // data, which leaves position on the 12.
            case 12:
                if (position + 1 < source.GetCurrentLength())
                {
                    position++;
                    switch (source[position])
                    {
                        case 9:
                            return ResourceStrings2.GetString(-923721248);
                        case 10:
                            return ResourceStrings2.GetString(-923721232);
                        case 11:
                            return ResourceStrings2.GetString(-923721280);
                        case 12:
                            return ResourceStrings2.GetString(-923721263);
                        case 13:
                            return ResourceStrings2.GetString(-923721311);
                        case 14:
                            return ResourceStrings2.GetString(-923721295);
                        case 17:
                            return ResourceStrings2.GetString(-923721343);
                        case 18:
                            return ResourceStrings2.GetString(-923721315);
                        case 19:
                            return ResourceStrings2.GetString(-923721353);
                        case 15:
                        case 16:
                            return ResourceStrings2.GetString(-923717765);
                        default:
                            return ResourceStrings2.GetString(-923717765);
                    }
                }
                return ResourceStrings2.GetString(-923717765);
            default:
                return ResourceStrings2.GetString(-923717765);
        }
    }
}
internal sealed class EntityLayer<T0> : ZenviNor.IDrawingLayout<T0> where T0 : ZenviNor.IDrawingEntity
{
    private readonly string layoutName;

    private readonly System.Collections.Generic.ICollection<ZenviNor.IDrawingEntity> entities;

    private readonly DrawingEntityFilter entityFilter;

    /// <summary>
    /// Copies a into a new list, so later changes to the passed sequence do not show here.
    /// entityFilter stays null on this path.
    /// </summary>
    internal EntityLayer(System.Collections.Generic.IEnumerable<ZenviNor.IDrawingEntity> a, string b)
    {
        layoutName = b;
        entities = new System.Collections.Generic.List<ZenviNor.IDrawingEntity>(a);
    }

    /// <summary>
    /// Takes the shapes and name from the host's scene. The host must also be a ZenviNor.Image,
    /// otherwise the cast throws InvalidCastException.
    /// </summary>
    public EntityLayer(ISceneHost a)
    {
        DrawingGroup scene = a.Scene;
        entityFilter = ((ZenviNor.Image)a).GetEntityFilter();
        entities = new DrawingEntityCollection(scene.GetShapes());
        layoutName = scene.GetName();
    }

    public string LayoutName => layoutName;

    /// <summary>
    /// Add and Remove pass straight to whichever collection the constructor chose, so duplicate or
    /// missing items are handled however that collection handles them.
    /// </summary>
    public void Add(T0 a)
    {
        entities.Add(a);
    }

    public void Remove(T0 a)
    {
        entities.Remove(a);
    }
}
/// <summary>
/// Each provider here creates a new object on every call, so no two callers share an entity
/// instance.
/// </summary>
internal sealed class IfcServiceLifeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcServiceLife2X3();
    }
}
internal sealed class IfcEdgeCurveFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcEdgeCurve2X3();
    }
}
internal sealed class IfcRelDefinesByPropertiesFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelDefinesByProperties2X3();
    }
}
internal sealed class IfcStructuralPlanarActionVaryingFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralPlanarActionVarying2X3();
    }
}
internal sealed class OblongOutline : ArcBasedCurveBase
{
    /// <summary>
    /// The radius reported to the base class is EndParameter, the same value that GetKnotValues
    /// returns as its only knot.
    /// </summary>
    protected override double ComputeRadius()
    {
        return EndParameter;
    }

    protected override double[] GetKnotValues()
    {
        double[] ret = new double[1];
        ret[0] = EndParameter;
        return ret;
    }

    /// <summary>
    /// Uses only a[0] and a[1], so a needs at least two points. From start it steps StartParameter
    /// along the angle, then offsets half of EndParameter to each side along (-sin, cos), since
    /// sin(num + PI) equals -sin(num). With num = 0, StartParameter = 10 and EndParameter = 4 from
    /// (0,0), the corners are (10, 2) and (10, -2).
    /// </summary>
    protected override IIgesDrawable[] CreateDrawables(Point3D[] a, IDrawableProperties b)
    {
        Point3D start = a[0];
        Point3D end = a[1];
        double num = PointMath2.GetAngle(start, end);
        double X = start.X + StartParameter * Math.Cos(num) + EndParameter * Math.Sin(num + Math.PI) / 2.0;
        double X2 = start.X + StartParameter * Math.Cos(num) - EndParameter * Math.Sin(num + Math.PI) / 2.0;
        double Y = start.Y + StartParameter * Math.Sin(num) + EndParameter * Math.Cos(num) / 2.0;
        double Y2 = start.Y + StartParameter * Math.Sin(num) - EndParameter * Math.Cos(num) / 2.0;
        Point3D first = new Point3D(X, Y, start.Z);
        Point3D second = new Point3D(X2, Y2, start.Z);
        // Repeating start as the last point closes the outline into a triangle. All points keep
        // the Z of start.
        Point3D[] array = new Point3D[4] { start, first, second, start };
        IIgesDrawable drawable = new Polyline(b, array);
        return new IIgesDrawable[1] { drawable };
    }
}
internal sealed class IfcOffsetCurve2DFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcOffsetCurve2D4();
    }
}
internal sealed class IfcFireSuppressionTerminalFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFireSuppressionTerminal4();
    }
}
internal sealed class IfcElectricGeneratorTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcElectricGeneratorType4();
    }
}
/// <summary>
/// Type providers follow the same pattern through IIfcTypeProvider, returning an IIfcType rather
/// than an IIfcEntity.
/// </summary>
internal sealed class IfcNumericMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcNumericMeasure4();
    }
}
internal sealed class IfcCurveStyleFontFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCurveStyleFont4();
    }
}
internal sealed class IfcThermalExpansionCoefficientMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcThermalExpansionCoefficientMeasure4();
    }
}
internal sealed class IfcStructuralSurfaceActionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralSurfaceAction4X3();
    }
}
internal sealed class IfcFlowFittingFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFlowFitting4X3();
    }
}
internal sealed class IfcRailingTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRailingType4X3();
    }
}
internal static class OptionsFactory
{
    /// <summary>
    /// Every call makes a new child of the shared root. A null image leaves the child without a
    /// limit; otherwise the image's page index becomes the limit.
    /// </summary>
    public static CacheNode CreateOptions(ImageBase image)
    {
        CacheNode node = CacheNode.Root.CreateChild();
        if (image != null)
        {
            node.SetLimit(image.GetPageIndex());
        }
        return node;
    }

    /// <summary>
    /// Same rule as the image overload, with the appearance's order used as the limit.
    /// </summary>
    public static CacheNode CreateOptions(EntityAppearance appearance)
    {
        CacheNode node = CacheNode.Root.CreateChild();
        if (appearance != null)
        {
            node.SetLimit(appearance.GetOrder());
        }
        return node;
    }
}
internal sealed class UnsupportedTypeVisitor : ProcessorBase2
{
    /// <summary>
    /// Accepts only IndexedSource2 elements and does nothing with them; anything else throws
    /// ArgumentException naming this visitor and the element type. A null element fails the type
    /// test and then throws NullReferenceException at a.GetType() while the message is built.
    /// </summary>
    public override void Process(Element5 a, bool b, IRenderState c)
    {
        if (!(a is IndexedSource2))
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + a.GetType().Name);
        }
    }
}
[StringValue]
internal class ThumbnailResource : BinaryRecord
{
    private int[] colorTable;

    private ThumbnailFormat format;

    private int width;

    private int height;

    private short bitsPerPixel;

    private short planeCount;

    private byte[] cachedData;

    private JpegSettings metadata = new JpegSettings();

    /// <summary>
    /// New records default to 24 bits per pixel and one plane, the only values BeforeWrite accepts.
    /// </summary>
    public ThumbnailResource()
    {
        bitsPerPixel = 24;
        planeCount = 1;
        set_Level(1036);
    }

    public JpegSettings GetMetadata()
    {
        return metadata;
    }

    public void SetMetadata(JpegSettings a)
    {
        metadata = a;
    }

    public ThumbnailFormat GetThumbnailFormat()
    {
        return format;
    }

    public void SetThumbnailFormat(ThumbnailFormat a)
    {
        format = a;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int a)
    {
        width = a;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int a)
    {
        height = a;
    }

    /// <summary>
    /// Rounds each row up to whole 32-bit words and returns bytes: width 10 at 24 bits gives (240 +
    /// 31) / 32 * 4 = 32.
    /// </summary>
    public int GetRowStride()
    {
        return (width * bitsPerPixel + 31) / 32 * 4;
    }

    /// <summary>
    /// With a stride of 32, height 5 and one plane, this gives 160 bytes.
    /// </summary>
    public int GetDataSize()
    {
        return GetRowStride() * height * planeCount;
    }

    /// <summary>
    /// Raw RGB reports the padded data size. Every other format reports the JPEG byte count, which
    /// encodes the pixels when no cached copy exists.
    /// </summary>
    public int GetRawSize()
    {
        int result;
        if (format == ThumbnailFormat.KRawRgb)
        {
            result = GetDataSize();
        }
        else
        {
            byte[] array = GetJpegData();
            result = array.Length;
        }
        return result;
    }

    public short GetBitsPerPixel()
    {
        return bitsPerPixel;
    }

    public void SetBitsPerPixel(short a)
    {
        bitsPerPixel = a;
    }

    public short GetPlaneCount()
    {
        return planeCount;
    }

    public void SetPlaneCount(short a)
    {
        planeCount = a;
    }

    public int[] GetColorTable()
    {
        return colorTable;
    }

    public void SetColorTable(int[] a)
    {
        colorTable = a;
    }

    public Color[] GetColors()
    {
        return ColorUtilities.ToColorArray(colorTable);
    }

    public void SetColors(Color[] a)
    {
        colorTable = ColorUtilities.ToArgbArray(a);
    }

    public override int GetBodyLength()
    {
        // 28 covers the fixed fields that WriteData emits: six Int32 and two Int16 values. JPEG
        // adds the encoded length, while other formats add three bytes per pixel without the row
        // padding that GetRowStride applies.
        int num = 28;
        if (format == ThumbnailFormat.KJpegRgb)
        {
            byte[] array = GetJpegData();
            num += array.Length;
        }
        else
        {
            num += width * height * 3;
        }
        return num;
    }

    public override int GetFlags()
    {
        return 5;
    }

    public override void BeforeWrite()
    {
        // Requires one colorTable entry per pixel, so a null table passes only when width * height
        // is 0. It also requires exactly one plane and 24 bits per pixel.
        int num = ((colorTable != null) ? colorTable.Length : 0);
        if (width * height != num)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923430949), this);
        }
        if (planeCount != 1)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923431099), this);
        }
        if (bitsPerPixel != 24)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923431121), this);
        }
    }

    protected override void OnActivated()
    {
        // This is the only place cachedData is filled, so GetJpegData encodes once while the
        // record is active and on every call otherwise. OnDeactivated drops the cache.
        if (format == ThumbnailFormat.KJpegRgb)
        {
            cachedData = GetJpegData();
        }
        base.OnActivated();
    }

    protected override void OnDeactivated()
    {
        cachedData = null;
        base.OnDeactivated();
    }

    protected void WriteData(StreamContainer stream)
    {
        // Writes the 28-byte header in big-endian order: format, width, height, stride, data size,
        // raw size, bits per pixel and planes. Writing the raw size can trigger a JPEG encode.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes((int)format));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(width));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(height));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetRowStride()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetDataSize()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetRawSize()));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(bitsPerPixel));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(planeCount));
    }

    private byte[] GetJpegData()
    {
        // When nothing is cached, encodes colorTable as the pixels of a width by height JPEG with
        // the current metadata. The result is not stored here, so each call outside activation
        // encodes again.
        byte[] result = cachedData;
        if (result == null)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (JpegImage image = new JpegImage(metadata, width, height))
                {
                    image.IgnoreAfterSave = true;
                    image.WritePixels(image.GetBounds(), colorTable);
                    image.Save(memoryStream);
                }
                result = memoryStream.ToArray();
            }
        }
        return result;
    }
}
[StringValue]
internal sealed class RotatedTransform : ImageOperation2
{
    /// <summary>
    /// Holds six values: indices 4 and 5 are the offset that UpdateOffset and Crop move, and 0 to 3
    /// are what the Apply methods rotate or flip.
    /// </summary>
    private double[] matrix;

    private double[] transformedMatrix;

    private PointTransform pointTransform;

    private int width;

    private int height;

    public RotatedTransform(int a, int b)
    {
        matrix = new double[6];
        width = a;
        height = b;
        pointTransform = new PointTransform(a, b);
    }

    public double[] GetMatrix()
    {
        return matrix;
    }

    public void SetMatrix(double[] a)
    {
        // Both fields are set to the same array, so any later write to the transformed values also
        // changes what GetMatrix returns. Until this runs, transformedMatrix is null, and Rotate,
        // Resize and Crop throw NullReferenceException.
        if (a == null || a.Length != 6)
        {
            throw new FormatException(ResourceStrings2.GetString(-923777422));
        }
        transformedMatrix = (matrix = a);
    }

    public double[] GetTransformedMatrix()
    {
        return transformedMatrix;
    }

    public void Rotate(RotateFlipType a)
    {
        // The two labels in each case get the same handling. An unknown value throws
        // ImageException before UpdateOffset runs, leaving the offset as it was.
        switch (a)
        {
            case RotateFlipType.Rotate180FlipNone:
            case RotateFlipType.RotateNoneFlipXY:
                ApplyRotate180(GetMatrix());
                break;
            case RotateFlipType.Rotate180FlipX:
            case RotateFlipType.RotateNoneFlipY:
                ApplyFlipY(GetMatrix());
                break;
            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipY:
                ApplyFlipX(GetMatrix());
                break;
            case RotateFlipType.Rotate270FlipNone:
            case RotateFlipType.Rotate90FlipXY:
                ApplyRotate270(GetMatrix());
                break;
            case RotateFlipType.Rotate270FlipX:
            case RotateFlipType.Rotate90FlipY:
                ApplyRotate270FlipX(GetMatrix());
                break;
            case RotateFlipType.Rotate90FlipNone:
            case RotateFlipType.Rotate270FlipXY:
                ApplyRotate90(GetMatrix());
                break;
            case RotateFlipType.Rotate90FlipX:
            case RotateFlipType.Rotate270FlipY:
                ApplyRotate90FlipX(GetMatrix());
                break;
            default:
                throw new ZenviNor.CadExceptions.ImageException(ResourceStrings2.GetString(-923416678));
        }
        UpdateOffset(a);
    }

    public void Resize(int a, int b, ImageTransform c)
    {
        // Converts the target size into factors against twice the stored size. Width 100 with a =
        // 100 gives 0.5, so the horizontal values are doubled.
        double num = (double)a / (double)(width * 2);
        double num2 = (double)b / (double)(height * 2);
        Resize(num, num2, c);
    }

    /// <summary>
    /// The even-indexed values are divided by the horizontal factor and the odd-indexed ones by the
    /// vertical one, so a zero factor yields infinities.
    /// </summary>
    public void Resize(double a, double b, ImageTransform c)
    {
        for (int i = 0; i < 3; i++)
        {
            GetTransformedMatrix()[i * 2] = matrix[i * 2] / a;
            GetTransformedMatrix()[i * 2 + 1] = matrix[i * 2 + 1] / b;
        }
    }

    public void Fill(float a, bool b, Color c)
    {
    }

    public void Crop(Rectangle a)
    {
        // Only shifts the offset by the crop origin; the crop width and height play no part.
        transformedMatrix[4] -= a.Left;
        transformedMatrix[5] -= a.Top;
    }

    private void UpdateOffset(RotateFlipType a)
    {
        // Rotates the current offset point with the same flip type through pointTransform, which
        // was built from the constructor's width and height, and stores the result as the new
        // offset.
        pointTransform.SetBasePoint(new PointF((float)GetMatrix()[4], (float)GetMatrix()[5]));
        pointTransform.Rotate(a);
        transformedMatrix[4] = pointTransform.GetResultPoint().X;
        transformedMatrix[5] = pointTransform.GetResultPoint().Y;
    }

    private void ApplyRotate90FlipX(double[] a)
    {
        // Performs the rotate-by-90 steps and then negates indices 0 and 2, so identity (1,0,0,1)
        // becomes (0,1,1,0).
        double num = a[0];
        transformedMatrix[0] = 0.0 - a[1];
        transformedMatrix[1] = num;
        num = a[2];
        transformedMatrix[2] = 0.0 - a[3];
        transformedMatrix[3] = num;
        transformedMatrix[0] = 0.0 - transformedMatrix[0];
        transformedMatrix[2] = 0.0 - transformedMatrix[2];
    }

    private void ApplyRotate90(double[] a)
    {
        // Maps each pair at 0-1 and 2-3 from (x, y) to (-y, x). num keeps x because the target may
        // be the same array as a, and identity becomes (0,1,-1,0).
        double num = a[0];
        transformedMatrix[0] = 0.0 - a[1];
        transformedMatrix[1] = num;
        num = a[2];
        transformedMatrix[2] = 0.0 - a[3];
        transformedMatrix[3] = num;
    }

    private void ApplyRotate270FlipX(double[] a)
    {
        // Reads a again after writing transformedMatrix, so when both are one array, as SetMatrix
        // makes them, the later reads see already rotated values. In that case identity ends as
        // (0,-1,-1,0).
        double num = a[0];
        transformedMatrix[0] = 0.0 - a[1];
        transformedMatrix[1] = num;
        num = a[2];
        transformedMatrix[2] = 0.0 - a[3];
        transformedMatrix[3] = num;
        transformedMatrix[1] = 0.0 - a[1];
        transformedMatrix[3] = 0.0 - a[3];
    }

    private void ApplyRotate270(double[] a)
    {
        // Relies on the same aliasing as the method above: identity becomes (0,1,-1,0) after the
        // first steps and ends at (0,-1,1,0).
        double num = a[0];
        transformedMatrix[0] = 0.0 - a[1];
        transformedMatrix[1] = num;
        num = a[2];
        transformedMatrix[2] = 0.0 - a[3];
        transformedMatrix[3] = num;
        transformedMatrix[1] = 0.0 - a[1];
        transformedMatrix[3] = 0.0 - a[3];
        transformedMatrix[0] = 0.0 - a[0];
        transformedMatrix[2] = 0.0 - a[2];
    }

    private void ApplyFlipX(double[] a)
    {
        // Negates the first value of each pair at 0-1 and 2-3. ApplyFlipY negates the second value
        // of each pair, and ApplyRotate180 negates all four.
        transformedMatrix[0] = 0.0 - a[0];
        transformedMatrix[2] = 0.0 - a[2];
    }

    private void ApplyRotate180(double[] a)
    {
        transformedMatrix[0] = 0.0 - a[0];
        transformedMatrix[1] = 0.0 - a[1];
        transformedMatrix[2] = 0.0 - a[2];
        transformedMatrix[3] = 0.0 - a[3];
    }

    private void ApplyFlipY(double[] a)
    {
        transformedMatrix[1] = 0.0 - a[1];
        transformedMatrix[3] = 0.0 - a[3];
    }
}
internal static class HeaderSerializer4
{
    public static ImageSettings ReadHeader(BinaryReader r)
    {
        // Fields come in a fixed order: color type and palette as Int32, gamma as a single, then
        // properties whose layout ArrayIo picks by color type, which is why color type must be
        // read first.
        ImageSettings settings = new ImageSettings();
        settings.SetColorType((RecordKind)r.ReadInt32());
        settings.SetPalette((RecordKind4)r.ReadInt32());
        settings.SetGamma(r.ReadSingle());
        settings.SetTransform(ArrayIo.ReadProperties(settings.GetColorType(), r));
        return settings;
    }

    public static void WriteHeader(ImageSettings a, BinaryWriter r)
    {
        // Writes in exactly the order ReadHeader expects, so a change on one side needs the same
        // change on the other.
        r.Write((int)a.GetColorType());
        r.Write((int)a.GetPalette());
        r.Write(a.GetGamma());
        ArrayIo.WriteProperties(a.GetTransform(), a.GetColorType(), r);
    }
}
internal sealed class RectangleListSerializer
{
    public static LayoutWriter ReadRectangles(BinaryReader r, int a)
    {
        // a is the block length in bytes. When it is positive, the bytes consumed must equal a, or
        // BlockFormatException is thrown; for example, a = 40 with 36 bytes consumed throws. Zero
        // or a negative value reads nothing and returns priority 0 with no rectangles.
        LayoutWriter writer = new LayoutWriter();
        if (a > 0)
        {
            long position = r.BaseStream.Position;
            writer.SetLayout(HeaderSerializer3.ReadHeader(r));
            // The header's priority is passed to ReadRects. WriteRectangles mirrors this by
            // writing rectangles only when the priority is above 0.
            writer.SetBounds(RectangleIO.ReadRects(writer.GetLayout().GetPriority(), r));
            if ((int)(r.BaseStream.Position - position) != a)
            {
                throw new BlockFormatException(ResourceStrings2.GetString(-923691139));
            }
        }
        else
        {
            ViewSettings2 settings = new ViewSettings2();
            settings.SetPriority(0);
            writer.SetLayout(settings);
            writer.SetBounds(new ZenviNor.Rectangle[0]);
        }
        return writer;
    }

    public static void WriteRectangles(BinaryWriter r, LayoutWriter a)
    {
        // WriteLayout runs on the LayoutWriter before its layout is read for the header.
        a.WriteLayout();
        HeaderSerializer3.WriteHeader(r, a.GetLayout());
        if (a.GetLayout().GetPriority() > 0)
        {
            RectangleIO.WriteRects(r, a.GetBounds());
        }
    }
}
