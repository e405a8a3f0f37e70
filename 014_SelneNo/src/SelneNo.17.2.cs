/*
 * Holds small helpers for format readers and writers: point conversion from CMX path points, an
 * OpenDocument visitor that turns fill off, a block coder that moves rows of fixed-size units, WMF
 * StretchBlt record reading and writing, GIF graphic control block detection and parsing, a PSD
 * RLE layer factory, Garmenix button and page serializers, a surrogate registry, a root finder and
 * a big-endian byte writer. The types share no state with one another. ScanlineCopier and
 * BigEndianWriter2 each keep a position that moves forward on every call, so their calls must come
 * in row or byte order.
 */
using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Builds a point from a CMX path point's X and Y. The two methods differ only in the point type
/// they return.
/// </summary>
internal static class CmxPathPointConverter
{
    public static PointF ToImagingPoint(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathPointSpec point) => new PointF(point.X, point.Y);

    public static System.Drawing.PointF ToDrawingPoint(SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathPointSpec point) => new System.Drawing.PointF(point.X, point.Y);
}

/// <summary>
/// Visitor whose content step only clears the filled flag on the rasterization context. It reads
/// nothing from the object.
/// </summary>
internal sealed class OdObjectFinisher : OdObjectVisitor
{
    public OdObjectFinisher()
        : base()
    {
    }

    protected override void WriteContent(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject) => context.SetFilled(false);
}

/// <summary>
/// Moves rows of fixed-size units between a shared byte list and a caller's buffer. The row
/// argument is ignored, and position comes only from the running offset, so blocks must be handled
/// one per row, in order.
/// </summary>
internal sealed class ScanlineCopier : IBlockCoder
{
    private readonly IList<byte> data;
    private readonly int unitSize;
    private readonly int stride;
    /// <summary>
    /// Current byte position in data. It starts at the constructor value and grows by stride on
    /// each call, whatever count is.
    /// </summary>
    private int offset;

    public ScanlineCopier(IList<byte> data, int offset, int unitSize, int stride)
    {
        this.data = data;
        this.offset = offset;
        this.unitSize = unitSize;
        this.stride = stride;
    }

    /// <summary>
    /// Copies count units from the shared list into the buffer, starting at unit index as in
    /// DecodeBlock. The source offset then advances by one stride per row.
    /// </summary>
    public void EncodeBlock(byte[] buffer, int index, int count, int row)
    {
        ArrayCopier.CopyList(this.data, (long)this.offset, (IList<byte>)buffer, (long)(index * this.unitSize), (long)(count * this.unitSize));
        this.offset += this.stride;
    }

    /// <summary>
    /// Reverse of EncodeBlock: copies from the buffer into the shared list at offset. Example: with
    /// unitSize 3, index 2 and count 4, 12 bytes go from buffer byte 6 to data from offset onward,
    /// and then offset moves by stride.
    /// </summary>
    public void DecodeBlock(byte[] buffer, int index, int count, int row)
    {
        int start = index * this.unitSize;
        int length = count * this.unitSize;
        ArrayCopier.CopyList((IList<byte>)buffer, (long)start, this.data, (long)this.offset, (long)length);
        this.offset += this.stride;
    }
}

internal sealed class WmfStretchBltHandler : WmfRecordHandler
{
    public WmfStretchBltHandler()
        : base()
    {
    }

    public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfStretchBlt wmfStretchBlt = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfStretchBlt;
        if (wmfStretchBlt == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        // The record has no bitmap only when its size equals the high byte of the record type plus
        // 3; any other size means a bitmap follows the fields. Example: a type whose high byte is
        // 10 marks size 13 as the bitmap-less form.
        bool hasBitmap = record.Size != ((short)record.RecordType >> 8) + 3;
        wmfStretchBlt.RasterOperation = (SelneNo.FileFormats.Wmf.Consts.WmfTernaryRasterOperation)reader.ReadInt32();
        wmfStretchBlt.SrcHeight = reader.ReadInt16();
        wmfStretchBlt.SrcWidth = reader.ReadInt16();
        wmfStretchBlt.SrcPosition = reader.ReadPointYX();
        // The Reserved word exists only in the bitmap-less layout, between the source position and
        // the destination height.
        if (!hasBitmap)
        {
            wmfStretchBlt.Reserved = reader.ReadInt16();
        }

        wmfStretchBlt.DestHeight = reader.ReadInt16();
        wmfStretchBlt.DestWidth = reader.ReadInt16();
        wmfStretchBlt.DstPosition = reader.ReadPointYX();
        // The bitmap, when present, comes after every other field.
        if (hasBitmap)
        {
            wmfStretchBlt.Bitmap = new SelneNo.FileFormats.Wmf.Objects.WmfBitmap16();
            WmfBitmap16Serializer.Read(wmfStretchBlt.Bitmap, reader, false);
        }
    }

    /// <summary>
    /// Writes the same fields as ProcessRecord reads. Here the layout is chosen by whether Bitmap
    /// is null, not by a record size.
    /// </summary>
    public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfStretchBlt wmfStretchBlt = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfStretchBlt;
        if (wmfStretchBlt == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }

        // The raster operation is written as 32 bits, as ProcessRecord reads it, followed by the
        // other fields in the same order as ProcessRecord reads them.
        writer.WriteInt32((int)wmfStretchBlt.RasterOperation);
        writer.WriteInt16(wmfStretchBlt.SrcHeight);
        writer.WriteInt16(wmfStretchBlt.SrcWidth);
        writer.WritePointYX(wmfStretchBlt.SrcPosition);
        // A null Bitmap selects the bitmap-less layout, the only one that carries Reserved.
        if (wmfStretchBlt.Bitmap == null)
        {
            writer.WriteInt16(wmfStretchBlt.Reserved);
        }

        writer.WriteInt16(wmfStretchBlt.DestHeight);
        writer.WriteInt16(wmfStretchBlt.DestWidth);
        writer.WritePointYX(wmfStretchBlt.DstPosition);
        if (wmfStretchBlt.Bitmap != null)
        {
            WmfBitmap16Serializer.Write(wmfStretchBlt.Bitmap, writer);
        }
    }
}

internal sealed class GifGraphicsControlLoader : GifBlockLoaderBase
{
    public GifGraphicsControlLoader()
        : base()
    {
    }

    /// <summary>
    /// Reads two bytes and returns true only for the GIF extension introducer 33 (0x21) followed by
    /// the graphic control label 249 (0xF9). A short read gives false.
    /// </summary>
    public override bool CanLoad(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522698729));
        }

        bool result = false;
        byte[] array = new byte[2];
        if (stream.Read(array) == array.Length)
        {
            result = array[0] == 33 && array[1] == 249;
        }

        return result;
    }

    public override SelneNo.FileFormats.Gif.IGifBlock Load(StreamContainer stream, IColorPalette palette)
    {
        // Reads the eight-byte block in one go: introducer, label, data size, packed byte, two
        // delay bytes, transparent index and terminator.
        byte[] array = GifStreamHelpers.ReadBlock(stream, 8);
        if (array[0] != 33)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringTable.GetString(1522698706));
        }

        if (array[1] != 249)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringTable.GetString(1522698649));
        }

        // The data size byte must be 4, the fixed length of this extension's data.
        if (array[2] != 4)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringTable.GetString(1522698329));
        }

        // The terminator after the data must be zero.
        if (array[7] != 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringTable.GetString(1522698244));
        }

        // The fourth byte, which the GIF layout defines as the packed flags field, is passed on as
        // blockSize.
        byte blockSize = array[3];
        // Bytes 4 and 5 form the delay time, which GIF stores low byte first.
        ushort delayTime = BitConverter.ToUInt16(array, 4);
        byte transparentColorIndex = array[6];
        return new SelneNo.FileFormats.Gif.Blocks.GifGraphicsControlBlock(blockSize, delayTime, transparentColorIndex);
    }
}

/// <summary>
/// Reports RLE as its compression method. Decode builds a PsdRasterLayer from the stream, header,
/// transform and both sources and does no decoding itself.
/// </summary>
[Label]
internal sealed class PsdRleImageFactory : IBlockDecoder
{
    public PsdRleImageFactory()
        : base()
    {
    }

    public SelneNo.FileFormats.Psd.CompressionMethod GetMethod() => SelneNo.FileFormats.Psd.CompressionMethod.RLE;

    public PsdImage Decode(StreamContainer stream, long position, PsdHeader header, IPixelTransform transform, SelneNo.Sources.StreamSource source, SelneNo.Sources.StreamSource maskSource, LoadOptions loadOptions) => new PsdRasterLayer(stream, position, header, transform, source, maskSource, loadOptions);
}

/// <summary>
/// Writes a button's text as an attribute and its size and font as elements. ReadFieldExtras reads
/// all three back, and each is optional.
/// </summary>
internal sealed class GarmenixButtonSerializer : FormFieldSerializerBase
{
    public GarmenixButtonSerializer()
        : base()
    {
    }

    protected override string GetElementName() => StringTable.GetString(1522549980);

    public override bool CanWrite(Aspose.Rendering.GarmenixNode node) => node is Aspose.Rendering.GarmenixButton;

    protected override void WriteFieldOptions(Aspose.Rendering.GarmenixFormField field, LazyStreamReader output) => output.Reader().WriteAttribute(StringTable.GetString(1522549955), ((Aspose.Rendering.GarmenixButton)(object)field).GetText());

    protected override void WriteFieldExtras(Aspose.Rendering.GarmenixFormField field, LazyStreamReader output)
    {
        Aspose.Rendering.GarmenixButton garmenixButton = (Aspose.Rendering.GarmenixButton)(object)field;
        output.Reader().WriteElement(StringTable.GetString(1522694524), garmenixButton.GetSize());
        output.Reader().WriteElement(StringTable.GetString(1522549937), garmenixButton.GetFont());
    }

    protected override void ReadFieldExtras(Aspose.Rendering.GarmenixFormField field, GarmenixNodeReader reader)
    {
        Aspose.Rendering.GarmenixButton garmenixButton = field as Aspose.Rendering.GarmenixButton;
        // The text attribute that WriteFieldOptions writes is read back here, in the extras step,
        // under the same key.
        if (reader.TryReadString(StringTable.GetString(1522549955), out string text))
        {
            garmenixButton.SetText(text);
        }

        // A missing key leaves the button's own value for that setting unchanged.
        if (reader.TryReadSize(StringTable.GetString(1522694524), out System.Drawing.SizeF size))
        {
            garmenixButton.SetSize(size);
        }

        if (reader.TryReadFont(StringTable.GetString(1522549937), out TextFont font))
        {
            garmenixButton.SetFont(font);
        }
    }

    protected override Aspose.Rendering.GarmenixFormField CreateField() => new Aspose.Rendering.GarmenixButton();
}

/// <summary>
/// Stores page width, height and page number as attributes.
/// </summary>
internal sealed class GarmenixPageSerializer : NodeSerializerBase
{
    public GarmenixPageSerializer()
        : base()
    {
    }

    protected override string GetElementName() => StringTable.GetString(1522989163);

    public override bool CanWrite(Aspose.Rendering.GarmenixNode node) => node is Aspose.Rendering.GarmenixPage;

    protected override void WriteContent(Aspose.Rendering.GarmenixNode node, LazyStreamReader output)
    {
        Aspose.Rendering.GarmenixPage garmenixPage = node as Aspose.Rendering.GarmenixPage;
        output.Reader().WriteAttribute(StringTable.GetString(1522692843), garmenixPage.GetSize().Width);
        output.Reader().WriteAttribute(StringTable.GetString(1522692831), garmenixPage.GetSize().Height);
        output.Reader().WriteAttribute(StringTable.GetString(1522549141), garmenixPage.GetPageNumber());
    }

    protected override Aspose.Rendering.GarmenixNode CreateNode(GarmenixNodeReader reader)
    {
        // Width and height are both required, and the method returns null without either one. The
        // page number is optional; when it is absent, the width and height constructor is used.
        if (reader.TryReadSingle(StringTable.GetString(1522692843), out float width) && reader.TryReadSingle(StringTable.GetString(1522692831), out float height))
        {
            if (reader.TryReadInt32(StringTable.GetString(1522549141), out int pageNumber))
            {
                return new Aspose.Rendering.GarmenixPage(new System.Drawing.SizeF(width, height), pageNumber);
            }

            return new Aspose.Rendering.GarmenixPage(width, height);
        }

        return null;
    }
}

/// <summary>
/// Plain field holder. The two signed tables are allocated with fixed lengths 2 and 8, while
/// PixelData stays null until it is assigned.
/// </summary>
internal sealed class DecoderState10
{
    public bool IsProgressive;
    public bool IsHuffman;
    public byte[] PixelData;
    public sbyte[] SmallTable = new sbyte[2];
    public byte Precision;
    public sbyte[] LargeTable = new sbyte[8];
    public bool IsLast;
    public bool IsSigned;

    public DecoderState10()
    {
    }
}

/// <summary>
/// Keeps an ordered list of type and surrogate pairs, plus a selector.
/// </summary>
internal sealed class SerializationSurrogateRegistry
{
    private readonly IList<KeyValuePair<Type, System.Runtime.Serialization.ISerializationSurrogate>> surrogates;
    private ISurrogateSelector2 selector;

    public SerializationSurrogateRegistry() => this.surrogates = new List<KeyValuePair<Type, System.Runtime.Serialization.ISerializationSurrogate>>();

    /// <summary>
    /// Only CreateDefault sets a selector; the plain constructor leaves it null.
    /// </summary>
    public static SerializationSurrogateRegistry CreateDefault()
    {
        SerializationSurrogateRegistry registry = new SerializationSurrogateRegistry();
        registry.SetSelector(new SurrogateSerializer());
        return registry;
    }

    public ISurrogateSelector2 GetSelector() => this.selector;

    public void SetSelector(ISurrogateSelector2 value) => this.selector = value;

    /// <summary>
    /// Returns the live list itself, so changes made by callers show up in the registry.
    /// </summary>
    public IList<KeyValuePair<Type, System.Runtime.Serialization.ISerializationSurrogate>> GetSurrogates() => this.surrogates;

    public void AddSurrogate<T>(System.Runtime.Serialization.ISerializationSurrogate surrogate)
    {
        if (surrogate == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522776316), StringTable.GetString(1522776289));
        }

        // typeof(T) becomes the key. Adding the same T twice keeps both entries.
        GetSurrogates().Add(new KeyValuePair<Type, System.Runtime.Serialization.ISerializationSurrogate>(typeof(T), surrogate));
    }
}

internal sealed class EmptyContext8
{
    public EmptyContext8()
    {
    }
}

/// <summary>
/// Finds an x between lower and upper where the function equals a target, using Brent's method,
/// which mixes bisection, secant and inverse quadratic interpolation steps.
/// </summary>
internal static class BrentRootFinder
{
    public static double FindRoot(RealFunction function, double lower, double upper) => FindRoot(function, lower, upper, 0.0);

    /// <summary>
    /// Default tolerance is 1e-6 and default target is 0.
    /// </summary>
    public static double FindRoot(RealFunction function, double lower, double upper, double target) => FindRoot(function, lower, upper, target, 1E-06);

    public static double FindRoot(RealFunction function, double lower, double upper, double target, double tolerance)
    {
        // The search runs on f(x) minus target. Example: for f(x) = x*x with target 2 on [0, 2],
        // the shifted end values are -2 and 2, so the bracket holds and the result lands near
        // 1.41421.
        ShiftedFunction shifted = new ShiftedFunction { Function = function, Offset = target };
        if (tolerance <= 0.0)
        {
            throw new ArgumentOutOfRangeException(string.Format(StringTable.GetString(1522787613), tolerance));
        }

        // With a zero target the raw function is used directly, skipping the wrapper call.
        RealFunction evaluate = (shifted.Offset == 0.0) ? shifted.Function : new RealFunction(shifted.Evaluate);
        double contra = 0.0;
        double step = 0.0;
        double lastStep = 0.0;
        double fContra = 0.0;
        double previous = lower;
        double current = upper;
        int iterations = 0;
        double fPrevious = evaluate(previous);
        double fCurrent = evaluate(current);
        // The two ends must bracket a root: if both values share a sign, NaN is returned. A zero
        // at either end passes this check.
        if (fPrevious * fCurrent > 0.0)
        {
            return double.NaN;
        }

        // contra holds the bracket end opposite current, so a root always lies between contra and
        // current.
        bool resetContra = true;
        while (true)
        {
            if (resetContra)
            {
                contra = previous;
                fContra = fPrevious;
                lastStep = current - previous;
                step = lastStep;
            }

            // Swaps so that current is the best estimate, with the smaller absolute function
            // value.
            if (Math.Abs(fContra) < Math.Abs(fCurrent))
            {
                previous = current;
                current = contra;
                contra = previous;
                fPrevious = fCurrent;
                fCurrent = fContra;
                fContra = fPrevious;
            }

            iterations++;
            double mid = 0.5 * (contra - current);
            // Stops when half the bracket is within tolerance or an exact zero is hit. The negated
            // comparison also stops if mid is NaN.
            if (!(Math.Abs(mid) > tolerance) || fCurrent == 0.0)
            {
                break;
            }

            // Falls back to bisection when the earlier step was already tiny or the last step did
            // not shrink the absolute function value.
            if (Math.Abs(lastStep) < tolerance || Math.Abs(fPrevious) <= Math.Abs(fCurrent))
            {
                lastStep = mid;
                step = mid;
            }
            else
            {
                double s = fCurrent / fPrevious;
                double p;
                double q;
                // With only two distinct points the secant step is used; otherwise inverse
                // quadratic interpolation runs through previous, current and contra.
                if (previous == contra)
                {
                    p = 2.0 * mid * s;
                    q = 1.0 - s;
                }
                else
                {
                    q = fPrevious / fContra;
                    double r = fCurrent / fContra;
                    p = s * (2.0 * mid * q * (q - r) - (current - previous) * (r - 1.0));
                    q = (q - 1.0) * (r - 1.0) * (s - 1.0);
                }

                // Normalizes the signs so that p is not negative and the step p/q carries the sign
                // through q.
                if (p > 0.0)
                {
                    q = 0.0 - q;
                }
                else
                {
                    p = 0.0 - p;
                }

                s = lastStep;
                lastStep = step;
                // Accepts the interpolated step only if it stays within about three quarters of
                // the bracket and is under half the step taken two iterations back; otherwise it
                // bisects.
                if (2.0 * p < 3.0 * mid * q - Math.Abs(tolerance * q) && p < Math.Abs(0.5 * s * q))
                {
                    step = p / q;
                }
                else
                {
                    lastStep = mid;
                    step = mid;
                }
            }

            previous = current;
            fPrevious = fCurrent;
            // A step smaller than tolerance is replaced by a full tolerance move toward contra, so
            // each pass moves current.
            current = ((Math.Abs(step) > tolerance) ? (current + step) : ((!(mid > 0.0)) ? (current - tolerance) : (current + tolerance)));
            // Capped at 50 iterations. At the cap, current is returned without being evaluated.
            if (iterations == 50)
            {
                break;
            }

            fCurrent = evaluate(current);
            // When the new value has the same sign as contra's, the next pass resets contra to
            // previous so the root stays bracketed.
            resetContra = (fCurrent > 0.0 && fContra > 0.0) || (fCurrent <= 0.0 && fContra <= 0.0);
        }

        return current;
    }

    /// <summary>
    /// Holds the function and target so Evaluate can be passed as a RealFunction.
    /// </summary>
    private sealed class ShiftedFunction
    {
        public RealFunction Function;

        public double Offset;

        public ShiftedFunction()
        {
        }

        internal double Evaluate(double x)
        {
            return Function(x) - Offset;
        }
    }

    public delegate double RealFunction(double x);
}

/// <summary>
/// Writes integers most significant byte first into a caller-owned buffer, at a position the caller
/// can move. Each write relies on the array's own bounds check.
/// </summary>
internal sealed class BigEndianWriter2
{
    private byte[] buffer;

    private int position;

    public BigEndianWriter2(byte[] buffer)
    {
        this.buffer = buffer;
    }

    public int GetPosition()
    {
        return this.position;
    }

    /// <summary>
    /// Position may equal the buffer length, meaning the end, but may not go past it or below zero.
    /// </summary>
    public void SetPosition(int value)
    {
        if (value < 0)
        {
            throw new ArgumentException(StringTable.GetString(1523052820));
        }

        if (value > this.buffer.Length)
        {
            throw new ArgumentException(StringTable.GetString(1523053018));
        }

        this.position = value;
    }

    public int GetLength() => this.buffer.Length;

    /// <summary>
    /// Example: 0x01020304 written at position 0 gives bytes 01 02 03 04 and leaves position at 4.
    /// </summary>
    public void WriteInt32(int value)
    {
        this.buffer[this.position] = (byte)(value >> 24);
        this.buffer[this.position + 1] = (byte)(value >> 16);
        this.buffer[this.position + 2] = (byte)(value >> 8);
        this.buffer[this.position + 3] = (byte)value;
        this.position += 4;
    }

    public void WriteUInt32(uint value)
    {
        this.buffer[this.position] = (byte)(value >> 24);
        this.buffer[this.position + 1] = (byte)(value >> 16);
        this.buffer[this.position + 2] = (byte)(value >> 8);
        this.buffer[this.position + 3] = (byte)value;
        this.position += 4;
    }

    /// <summary>
    /// Writes only the low 16 bits, high byte first. A negative value's sign bits from the shift
    /// are dropped by the byte cast.
    /// </summary>
    public void WriteInt16(short value)
    {
        this.buffer[this.position] = (byte)(value >> 8);
        this.buffer[this.position + 1] = (byte)value;
        this.position += 2;
    }

    public void WriteUInt16(ushort value)
    {
        this.buffer[this.position] = (byte)(value >> 8);
        this.buffer[this.position + 1] = (byte)value;
        this.position += 2;
    }

    public void WriteByte(byte value)
    {
        this.buffer[this.position] = value;
        this.position++;
    }
}
