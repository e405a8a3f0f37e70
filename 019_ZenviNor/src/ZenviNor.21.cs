/*
 * Small helpers that share no state. Parameterless factories each return a new IFC entity or type
 * instance, and a converter flattens the primary items resolved for each attribute of a block. A
 * page-layout adapter reads its origin, bounds and flags from the wrapped document on first use
 * and caches them. The rest are a big-endian stream writer, an ARGB delta accumulator, a code page
 * settings holder, and a static render helper that runs every encoder call under one shared lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3CrewResourceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCrewResource4X3();
    }
}

/// <summary>
/// Gathers the primary items of every attribute of a block into one ItemCollections.
/// </summary>
internal sealed class EntityPartCollector : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        // Throws InvalidCastException unless the owner is an IBlockEntity, and the foreach cast
        // also throws if any attribute isn't an IGeometryEntity.
        IBlockEntity block = (IBlockEntity)owner;
        List<IRelatedItems> results = new List<IRelatedItems>();
        foreach (IGeometryEntity entity in block.GetAttributes())
        {
            ItemCollections items = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)entity);
            // Attributes that the registry can't resolve are skipped, so a block with no
            // resolvable attributes yields an empty collection rather than null.
            if (items == null)
            {
                continue;
            }
            results.AddRange(items.GetPrimaryItems());
        }
        return new ItemCollections(results);
    }
}

internal sealed class Ifc2X3TextLiteralWithExtentFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTextLiteralWithExtent2X3();
    }
}

internal sealed class Ifc2X3TextLiteralFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTextLiteral2X3();
    }
}

internal sealed class Ifc2X3ElectricConductanceMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcElectricConductanceMeasure2X3();
    }
}

internal sealed class SlotIndexer : ContentBlock, IIndexedContent, IChildProvider
{
    private int slotIndex;
    private IMeshElement[] children;

    public IMeshElement[] GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Stores the index read from lookup key 1 and returns the position one past it, for example a
    /// stored 4 returns 5.
    /// </summary>
    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        slotIndex = lookup.GetIntValue(scope, 1);
        return slotIndex + 1;
    }
}

/// <summary>
/// Wraps a DocumentAdapter and lazily derives origin, bounds and flags from the document's extents
/// and transform. A FontStyledText document gets default values instead, and the setters overwrite
/// whatever is cached.
/// </summary>
internal sealed class SourceAdapter2 : ScaledPageLayout
{
    private DocumentAdapter document;
    private uint flags;
    private Vector42 origin;
    private AffineMatrix bounds;
    private string title;
    private string subtitle;
    private string footer;
    private double offsetX;
    private double offsetY;
    private double scaleX;
    private double scaleY;
    private double rotation;
    private double skew;
    private double opacity;
    private object originLock = new object();
    private object boundsLock = new object();
    /// <summary>
    /// double.MinValue marks "not yet read"; GetEnd caches origin W in cachedMinimumBound and
    /// GetStart caches origin Y in cachedMaximumBound. Neither is reset by SetOrigin, so both keep
    /// the values from their first read.
    /// </summary>
    internal double cachedMinimumBound = double.MinValue;
    internal double cachedMaximumBound = double.MinValue;

    internal SourceAdapter2(DocumentAdapter document)
    {
        this.document = document;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetSubtitle()
    {
        return subtitle;
    }

    public void SetSubtitle(string value)
    {
        subtitle = value;
    }

    public string GetFooter()
    {
        return footer;
    }

    public void SetFooter(string value)
    {
        footer = value;
    }

    public double GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(double value)
    {
        offsetX = value;
    }

    public double GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(double value)
    {
        offsetY = value;
    }

    public double GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(double value)
    {
        scaleX = value;
    }

    public double GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(double value)
    {
        scaleY = value;
    }

    public double GetRotation()
    {
        return rotation;
    }

    public void SetRotation(double value)
    {
        rotation = value;
    }

    /// <summary>
    /// The first call reads W from GetOrigin and later calls return the cached value; a W that is
    /// itself double.MinValue is re-read on every call.
    /// </summary>
    public override double GetEnd()
    {
        if (cachedMinimumBound == double.MinValue)
        {
            cachedMinimumBound = GetOrigin().W;
        }
        return cachedMinimumBound;
    }

    public override double GetStart()
    {
        if (cachedMaximumBound == double.MinValue)
        {
            cachedMaximumBound = GetOrigin().Y;
        }
        return cachedMaximumBound;
    }

    public double GetSkew()
    {
        return skew;
    }

    public void SetSkew(double value)
    {
        skew = value;
    }

    public double GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(double value)
    {
        opacity = value;
    }

    /// <summary>
    /// Double-checked locking on originLock builds the origin once, and the second null test stops
    /// two threads that passed the first test from both building it.
    /// </summary>
    public override Vector42 GetOrigin()
    {
        if (origin == null)
        {
            lock (originLock)
            {
                if (origin == null)
                {
                    if (document is FontStyledText)
                    {
                        origin = new Vector42();
                    }
                    else
                    {
                        // The four components come from extent values 0 to 3, fetched through a
                        // fresh GetValues call each time, so the extents must hold at least four
                        // values.
                        origin = new Vector42(
                            document.GetDocument().GetExtents().GetValues()[0],
                            document.GetDocument().GetExtents().GetValues()[1],
                            document.GetDocument().GetExtents().GetValues()[2],
                            document.GetDocument().GetExtents().GetValues()[3]);
                    }
                }
            }
        }
        return origin;
    }

    public override void SetOrigin(Vector42 value)
    {
        origin = value;
    }

    /// <summary>
    /// Follows the same double-checked pattern as GetOrigin but guards with its own boundsLock, and
    /// copies the document transform's elements into a new matrix.
    /// </summary>
    public override AffineMatrix GetBounds()
    {
        if (bounds == null)
        {
            lock (boundsLock)
            {
                if (bounds == null)
                {
                    if (document is FontStyledText)
                    {
                        bounds = new AffineMatrix();
                    }
                    else
                    {
                        bounds = new AffineMatrix(document.GetDocument().GetTransform().GetElements());
                    }
                }
            }
        }
        return bounds;
    }

    public override void SetLayout(AffineMatrix value)
    {
        bounds = value;
    }

    /// <summary>
    /// 0 means not computed. The value is the reciprocal of the first transform element truncated
    /// to uint: 0.5 gives 2 and 0.25 gives 4, while an element of 2 gives 0.5, truncated to 0, so
    /// the computation repeats on every call.
    /// </summary>
    public override uint GetFlags()
    {
        if (flags == 0u)
        {
            // Shares originLock with GetOrigin, so flag and origin initialisation can't run at the
            // same time.
            lock (originLock)
            {
                if (flags == 0u)
                {
                    if (document is FontStyledText)
                    {
                        flags = 1000u;
                    }
                    else
                    {
                        flags = (uint)(1d / document.GetDocument().GetTransform().GetElements()[0]);
                    }
                }
            }
        }
        return flags;
    }

    public override void SetFlags(uint value)
    {
        flags = value;
    }

    /// <summary>
    /// StringTokens hash by their text, so two tokens with equal strings get the same key; any
    /// other key uses its own hash code.
    /// </summary>
    internal override int GetKey(EquatableKey key)
    {
        StringToken token = key as StringToken;
        if (token != null)
        {
            return token.GetValue().GetHashCode();
        }
        return key.GetHashCode();
    }

    /// <summary>
    /// Falls back to rendering only when the base projection is exactly 0 and the document isn't
    /// FontStyledText; a null model leaves the result at 0.
    /// </summary>
    public override double Project(EquatableKey key, TransformSettings settings)
    {
        double result = base.Project(key, settings);
        if (result == 0d)
        {
            if (!(document is FontStyledText))
            {
                DrawingModel model = document.Render(key, settings);
                if (model != null)
                {
                    return model.GetOffsetX();
                }
            }
        }
        return result;
    }
}

/// <summary>
/// Writes to a caller-owned stream, and Dispose closes that stream only when closeStream was true.
/// Dispose is implemented explicitly, so it runs through a using block or an IDisposable cast.
/// </summary>
internal sealed class BinaryStreamWriter3 : IDisposable
{
    private Stream stream;
    private bool closeStream;

    public BinaryStreamWriter3(Stream stream, bool closeStream)
    {
        this.stream = stream;
        this.closeStream = closeStream;
    }

    public long GetPosition()
    {
        return stream.Position;
    }

    public long GetLength()
    {
        return stream.Length;
    }

    /// <summary>
    /// True once Position is at or past Length; an empty stream at position 0 gives 0 &gt; -1,
    /// which is true.
    /// </summary>
    public bool IsAtEnd()
    {
        return GetPosition() > GetLength() - 1L;
    }

    public void SetPosition(long position)
    {
        stream.Seek(position, SeekOrigin.Begin);
    }

    public void WriteByte(byte value)
    {
        stream.WriteByte(value);
    }

    /// <summary>
    /// Writes the high byte first, so 0x1234 produces 0x12 then 0x34; the checked variant below
    /// writes the same bytes.
    /// </summary>
    public void WriteUInt16BigEndian(ushort value)
    {
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
    }

    public void WriteUInt16BigEndianChecked(ushort value)
    {
        stream.WriteByte((byte)(value >> 8));
        stream.WriteByte((byte)value);
    }

    public void WriteSingleByte(byte value)
    {
        stream.WriteByte(value);
    }

    /// <summary>
    /// Writes the low count bytes of value, most significant first: count 3 with 0x0A0B0C writes
    /// 0x0A, 0x0B, 0x0C, and count 0 writes nothing.
    /// </summary>
    public void WriteBytesBigEndian(int count, int value)
    {
        int index = count;
        while (index-- > 0)
        {
            stream.WriteByte((byte)(value >> 8 * index));
        }
    }

    public void WriteBytes(byte[] data)
    {
        stream.Write(data, 0, data.Length);
    }

    void IDisposable.Dispose()
    {
        if (closeStream)
        {
            stream.Close();
        }
    }
}

internal class ArgbDeltaHelper
{
    /// <summary>
    /// deltas holds four ints per index in A, R, G, B order starting at index*4, and it must have
    /// at least 4*(index+1) entries. For example, previous 0xFF102030 and current 0xFF112233 add 0,
    /// 1, 2 and 3, and equal colours add nothing.
    /// </summary>
    protected static void AccumulateArgbDelta(int previous, int current, int[] deltas, int index)
    {
        if (current == previous)
        {
            return;
        }
        deltas[index << 2] += (current >> 24 & 255) - (previous >> 24 & 255);
        deltas[1 + (index << 2)] += (current >> 16 & 255) - (previous >> 16 & 255);
        deltas[2 + (index << 2)] += (current >> 8 & 255) - (previous >> 8 & 255);
        deltas[3 + (index << 2)] += (current & 255) - (previous & 255);
    }
}

/// <summary>
/// A plain settings holder in which automatic detection starts enabled and every code page starts
/// at its enum's zero value.
/// </summary>
internal sealed class CodePageSettings
{
    private CodePages defaultCodePage;
    private CodePages codePage;
    private MifCodePages mifCodePage;
    private bool autoDetect = true;

    public CodePages GetCodePage()
    {
        return codePage;
    }

    public void SetCodePage(CodePages value)
    {
        codePage = value;
    }

    public MifCodePages GetMifCodePage()
    {
        return mifCodePage;
    }

    public void SetMifCodePage(MifCodePages value)
    {
        mifCodePage = value;
    }

    public CodePages GetDefaultCodePage()
    {
        return defaultCodePage;
    }

    public void SetDefaultCodePage(CodePages value)
    {
        defaultCodePage = value;
    }

    public bool GetAutoDetect()
    {
        return autoDetect;
    }

    public void SetAutoDetect(bool value)
    {
        autoDetect = value;
    }
}

internal static partial class ImageRenderHelper
{
    /// <summary>
    /// Created on first use inside syncRoot and then reused by all three Render overloads, which is
    /// why every overload takes the same lock.
    /// </summary>
    private static ImageEncoder encoder;
    private static NodePair2 cachedNodePair;
    private static object syncRoot = new object();

    internal static void Render(IObjectWithBounds target, Rectangle area, int[] pixels, IColorPalette palette, DirtyRegionTracker tracker)
    {
        lock (syncRoot)
        {
            // Nothing is encoded unless SizeCalculator2 reports the target as default; otherwise
            // the call returns without touching pixels.
            if (SizeCalculator2.GetInstance().IsDefault(target))
            {
                if (encoder == null)
                {
                    encoder = new ImageEncoder();
                }
                encoder.EncodeArgb(pixels, area, target, palette, tracker);
            }
        }
    }

    internal static void Render(IObjectWithBounds target, Rectangle area, byte[] data, RawDataSettings settings, DirtyRegionTracker tracker)
    {
        lock (syncRoot)
        {
            if (SizeCalculator2.GetInstance().IsDefault(target))
            {
                if (encoder == null)
                {
                    encoder = new ImageEncoder();
                }
                // The encoder receives the internal data of the outermost containing image, or
                // null when the target isn't an Image.
                Image image = FindRootImage(target);
                object imageData = null;
                if (image != null)
                {
                    imageData = image.GetInternalData();
                }
                encoder.EncodeRaw(data, settings, area, target, tracker, imageData);
            }
        }
    }

    internal static void Render(RasterImage3 image, IColorPalette palette, DirtyRegionTracker tracker)
    {
        lock (syncRoot)
        {
            // Encoding runs only when the license state reported by XmlNameMapper is something
            // other than Evaluation.
            if (XmlNameMapper.GetLicenseState() != CompressionType4.Evaluation)
            {
                if (encoder == null)
                {
                    encoder = new ImageEncoder();
                }
                encoder.EncodeImage(image, palette, tracker);
            }
        }
    }

    /// <summary>
    /// Returns default flags when source isn't an Image. Otherwise the root image's internal data
    /// goes to ResolveFlags, and it arrives as null if that data isn't a NodePair2.
    /// </summary>
    internal static ByteFlags ResolveImageInfo(object source)
    {
        ByteFlags flags = default(ByteFlags);
        Image image = FindRootImage(source);
        if (image != null)
        {
            flags = ResolveFlags(image.GetInternalData() as NodePair2);
        }
        return flags;
    }

    /// <summary>
    /// Packs one bit per pixel, least significant bit first, setting a bit wherever the pixel isn't
    /// -1. Bits run on across rows without row padding, so output needs ceil(width*height/8) bytes:
    /// a 3x3 mask fills one byte and only bit 0 of a second.
    /// </summary>
    private static unsafe void PackMaskBits(IndexRecord2 record, int width, int height, byte[] output)
    {
        int outputIndex = 0;
        int bitIndex = 0;
        byte current = 0;
        int* basePointer = (int*)((IntPtr)record.Handle()).ToPointer();
        for (int y = 0; y < height; y++)
        {
            // Rows are addressed through the record's byte stride rather than width*4, so padded
            // rows are read correctly.
            int* row = (int*)((byte*)basePointer + record.ThirdIndex() * y);
            for (int x = 0; x < width; x++)
            {
                int pixel = *row;
                row++;
                if (pixel != -1)
                {
                    current |= (byte)(1 << bitIndex);
                }
                bool isLast = x == width - 1 && y == height - 1;
                // The non-short-circuit | still advances bitIndex on the last pixel, and isLast
                // flushes a partly filled final byte; zero width or height writes nothing.
                if ((bitIndex = bitIndex + 1) > 7 | isLast)
                {
                    output[outputIndex++] = current;
                    bitIndex = 0;
                    current = 0;
                }
            }
        }
    }

    /// <summary>
    /// Climbs Container links to the topmost image and returns null for anything that isn't an
    /// Image.
    /// </summary>
    private static Image FindRootImage(object source)
    {
        Image image = source as Image;
        if (image != null)
        {
            while (image.Container != null)
            {
                image = image.Container;
            }
        }
        return image;
    }
}
