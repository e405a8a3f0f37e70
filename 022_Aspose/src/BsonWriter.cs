/*
 * Gathers unrelated internal helpers for an image library. One part is a lazily computed integrity
 * token: it is built from the executing assembly's identity and from metadata tokens, cached under
 * a lock on one shared state object, and returned only to callers that pass an assembly check and
 * a stack-frame check. The pixel converters turn CMYK or YCbCr rows into four-byte pixels, and a
 * packer ORs single channels into packed ints. A CCITT row decoder walks a reference line of
 * changing-element run lengths. The remaining types are an ICC gray tone-curve transform, a
 * tile-buffering ARGB loader, and small value, unit, font, stream and image-resource helpers.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal static partial class AssemblyChecksumGuard
{
    /// <summary>
    /// One shared instance acts as both the monitor and the cache for the token. Its constructor
    /// stores 0, which ComputeIntegrityToken reads as "not yet computed".
    /// </summary>
    private static ChecksumState state = new ChecksumState();

    /// <summary>
    /// Returns 0 when the direct calling assembly is not this one or when CheckCallerFrame rejects
    /// the stack. Otherwise it returns the cached token, computing it on the first call. NoInlining
    /// keeps this method as a real frame, which both GetCallingAssembly and the fixed frame index
    /// in CheckCallerFrame depend on.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long ComputeIntegrityToken()
    {
        if ((object)Assembly.GetCallingAssembly() != (object)typeof(AssemblyChecksumGuard).Assembly || !IsTrustedCaller())
        {
            return 0;
        }

        ulong hash;
        List<byte> bytes;
        long token;
        byte[] publicKeyToken;
        int index;
        int typeToken;
        int probeToken;
        AssemblyName assemblyName;
        Assembly assembly;
        int count;
        long result;
        ChecksumState lockObject;
        // Concurrent first calls are serialized, so the token is hashed and stored once. The
        // finally block releases the monitor even if hashing throws.
        Monitor.Enter(lockObject = state);
        try
        {
            token = state.xnh();
            // Zero means "not computed". A hash that happened to come out as 0 after the final XOR
            // would therefore be recomputed on every call, with the same result.
            if (token == 0)
            {
                assembly = Assembly.GetExecutingAssembly();
                bytes = new List<byte>();
                // If GetName throws, the name is rebuilt by parsing FullName. That rebuilt name
                // still carries the simple name and the public key token.
                try
                {
                    assemblyName = assembly.GetName();
                }
                catch
                {
                    assemblyName = new AssemblyName(assembly.FullName);
                }
                publicKeyToken = assemblyName.GetPublicKeyToken();
                // An empty key token is treated like null, so only a non-empty token adds bytes to
                // the hash input.
                if (publicKeyToken != null && publicKeyToken.Length == 0)
                {
                    publicKeyToken = null;
                }
                if (publicKeyToken != null)
                {
                    bytes.AddRange(publicKeyToken);
                }
                // The simple name is added as UTF-16 code units, two bytes per character.
                bytes.AddRange(Encoding.Unicode.GetBytes(assemblyName.Name));
                typeToken = GetMetadataToken(typeof(AssemblyChecksumGuard));
                probeToken = TokenProbeW.xnk();
                // The two 32-bit tokens are interleaved byte by byte in a fixed mixed order: type
                // byte 0, probe byte 1, type byte 2, probe byte 3, type byte 1, probe byte 2, type
                // byte 3, probe byte 0. That adds eight bytes, and changing this order changes the
                // resulting token.
                bytes.Add((byte)typeToken);
                bytes.Add((byte)(probeToken >> 8));
                bytes.Add((byte)(typeToken >> 16));
                bytes.Add((byte)(probeToken >> 24));
                bytes.Add((byte)(typeToken >> 8));
                bytes.Add((byte)(probeToken >> 16));
                bytes.Add((byte)(typeToken >> 24));
                bytes.Add((byte)probeToken);
                count = bytes.Count;
                hash = 0;
                // Each byte is added to the running hash and then mixed by a shift-add and a
                // shift-xor. Example with the first byte 1: hash becomes 1, then 1 + (1 << 20) =
                // 1048577, then 1048577 ^ 256 = 1048833. Each list entry is overwritten with 0
                // once it has been consumed.
                for (index = 0; index != count; index++)
                {
                    hash += bytes[index];
                    hash += hash << 20;
                    hash ^= hash >> 12;
                    bytes[index] = (byte)0;
                }
                // A final avalanche over the whole 64-bit value runs after the byte loop. A change
                // to any single input byte therefore spreads across all output bits.
                hash += hash << 6;
                hash ^= hash >> 22;
                hash += hash << 30;
                token = (long)hash;
                // The mixed hash is XORed with a fixed constant before it is cached, so the stored
                // token is never the raw hash.
                token ^= 732828353408969184L;
                state.xnh(token);
            }
            result = token;
        }
        finally
        {
            Monitor.Exit(lockObject);
        }
        return result;
    }

    /// <summary>
    /// Returns exactly what CheckCallerFrame returns. It must stay a separate, non-inlined frame,
    /// because CheckCallerFrame counts frames from itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsTrustedCaller()
    {
        if (!CheckCallerFrame())
        {
            return false;
        }
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool CheckCallerFrame()
    {
        // Frame 0 is CheckCallerFrame, 1 is IsTrustedCaller, 2 is ComputeIntegrityToken and 3 is
        // that method's caller. The check fails when that frame is missing, has no method or
        // declaring type, has RuntimeMethodHandle as its declaring type, or belongs to another
        // assembly.
        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
        System.Diagnostics.StackFrame frame = stackTrace.GetFrame(3);
        MethodBase method = frame == null ? null : frame.GetMethod();
        Type declaringType = method == null ? null : method.DeclaringType;
        if ((object)declaringType == (object)typeof(RuntimeMethodHandle))
        {
            return false;
        }
        if ((object)declaringType == null)
        {
            return false;
        }
        if ((object)declaringType.Assembly != (object)typeof(AssemblyChecksumGuard).Assembly)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A metadata token identifies a type's row in this assembly's metadata. Values derived from it
    /// change whenever the type table is laid out differently.
    /// </summary>
    private static int GetMetadataToken(Type type) => type.MetadataToken;

    private sealed partial class ChecksumState
    {
        private int lowPart;
        private int highPart;

        internal ChecksumState()
        {
            // Storing 0 through xnh gives the cache the "not computed" marker before the first
            // token request.
            xnh(0L);
        }
    }

    private sealed class SeedProvider
    {
        public SeedProvider() {}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeed()
        {
            // The result depends only on the metadata tokens of this type, TokenProbeA,
            // TokenProbeW and TokenProbeX, on a fixed constant and on TokenProbeA.xnq. These are
            // combined through the cyy helpers.
            return cyy.xnm(GetMetadataToken(typeof(SeedProvider)), cyy.xno(cyy.xnn(GetMetadataToken(typeof(TokenProbeA)), GetMetadataToken(typeof(TokenProbeW))), cyy.xno(GetMetadataToken(typeof(TokenProbeX)) ^ -271106750, TokenProbeA.xnq())));
        }
    }

    /// <summary>
    /// These nested types have empty bodies. Where they are referenced in this code, only their
    /// metadata tokens are read.
    /// </summary>
    private sealed class TokenProbeV
    {
        public TokenProbeV() {}
    }

    private sealed partial class TokenProbeW
    {
        public TokenProbeW() {}
    }

    private sealed class TokenProbeX
    {
        public TokenProbeX() {}
    }

    private sealed class TokenProbeZ
    {
        public TokenProbeZ() {}
    }

    private sealed partial class TokenProbeA
    {
        public TokenProbeA() {}
    }
}

/// <summary>
/// Holds one PendingEntry behind a getter and setter pair that are both named Profile. Any value,
/// including null, is stored as given.
/// </summary>
internal abstract class ProfileBindingBase : ProfileBase
{
    private PendingEntry profile;

    protected ProfileBindingBase() {}

    public PendingEntry Profile()
    {
        return profile;
    }

    public void Profile(PendingEntry value)
    {
        profile = value;
    }
}

internal sealed class BitPacker2 : ArgbToRgbConverter2, IRasterBlockWriter
{
    public BitPacker2() {}

    /// <summary>
    /// ORs one channel byte per pixel into packed int pixels at that channel's bit shift. An
    /// out-of-range channel writes nothing. Because the operation is an OR, bits from earlier
    /// writes stay set. Example: a shift of 16 and byte 0x80 add 0x800000 to the pixel.
    /// </summary>
    public void RenderBlock(int channel, int[] pixels, long pixelIndex, long count, ChunkedByteArray source, long sourceIndex, long length)
    {
        if (channel >= 0 && channel < ArgbToRgbConverter2.ChannelShifts.Length)
        {
            int shift = ArgbToRgbConverter2.ChannelShifts[channel];
            // For each of count pixels, this reads one source byte and updates one pixel,
            // advancing sourceIndex and pixelIndex in step.
            for (int i = 0; i < count; i++)
            {
                byte channelValue = source[sourceIndex++];
                int pixel = pixels[pixelIndex];
                pixel |= channelValue << shift;
                pixels[pixelIndex++] = pixel;
            }
        }
    }
}

/// <summary>
/// Converts between a single gray value and a three-component connection-space value using the
/// profile's gray tone curve, scaled by the white-point array.
/// </summary>
internal sealed class GrayTrcTransform : IccColorTransform
{
    private BlockEntry grayCurve;
    /// <summary>
    /// Starting white-point components. PrepareAdaptation passes the array to ColorConversions,
    /// which may adjust it in place before Transform reads it.
    /// </summary>
    private readonly float[] whitePoint = new float[]{0.9642f, 1f, 0.8249f};

    public GrayTrcTransform() {}

    /// <summary>
    /// Must run before Transform. It selects the gray curve for the direction in use, with GetCurve
    /// for the inverse and GetCurveTable for the forward direction. It discards the curve when
    /// ovl() reports true and prepares the white point, with an extra adjustment against the
    /// reference white when the profile's connection space is Lab.
    /// </summary>
    public override void PrepareAdaptation()
    {
        base.PrepareAdaptation();
        if (IsInverse()) grayCurve = this.GetCurve(ProfileTagSignature.GrayTrcTag);
        else grayCurve = GetCurveTable(ProfileTagSignature.GrayTrcTag);
        grayCurve.ovl();
        if (grayCurve.ovl())
        {
            grayCurve = null;
        }
        ColorConversions.jxq(whitePoint);
        if (GetProfile().apcu().aivo == ColorSpace2.LabData)
        {
            ColorConversions.jxp(whitePoint, false, GetReferenceWhite());
        }
    }

    public override void Transform(float[] values)
    {
        // The forward adjustment runs before the conversion and the reverse adjustment after it,
        // so the gray mapping always works on adjusted values.
        ApplyAdjustmentForward(values);
        if (IsInverse())
        {
            // Inverse: one gray input expands to three outputs. Example: gray 0.5 with no curve
            // gives 0.5 times each white-point entry.
            float gray = values[0];
            if (grayCurve != null)
            {
                gray = grayCurve.ovl(gray);
            }
            values[0] = gray * whitePoint[0];
            values[1] = gray * whitePoint[1];
            values[2] = gray * whitePoint[2];
        }
        else
        {
            // Forward: only values[0] receives the gray result. With a Lab connection space it is
            // the first component divided by the first white entry; otherwise it is the second
            // component divided by the second white entry. The other slots keep their input
            // values.
            if (GetProfile().apcu().aivo == ColorSpace2.LabData)
            {
                values[0] = values[0] / whitePoint[0];
            }
            else
            {
                values[0] = values[1] / whitePoint[1];
            }
            if (grayCurve != null)
            {
                values[0] = grayCurve.ovl(values[0]);
            }
        }
        ApplyAdjustmentReverse(values);
    }
}

/// <summary>
/// Buffers each incoming tile as a rectangle-plus-pixels entry. When a tile whose right and bottom
/// edges equal the bounds arrives, the subclass's LoadPixels receives the image and every entry
/// gathered so far. Tiles that arrive after that one are stored but start nothing.
/// </summary>
internal abstract class PartialPixelLoaderBase : IPartialArgb32PixelLoader
{
    private readonly Rectangle bounds;
    private readonly RasterImage image;
    private bool completed;
    private readonly List<ColorEntry> entries = new List<ColorEntry>();

    protected PartialPixelLoaderBase(RasterImage image, Rectangle bounds)
    {
        this.bounds = bounds;
        this.image = image;
    }

    protected abstract void LoadPixels(RasterImage image, List<ColorEntry> entries);

    /// <summary>
    /// The completed flag is set only through IsCompleted(bool). FlushIfIncomplete reads it to
    /// decide whether buffered tiles are written back.
    /// </summary>
    public bool IsCompleted()
    {
        return completed;
    }

    public void IsCompleted(bool value)
    {
        completed = value;
    }

    protected Rectangle GetBounds()
    {
        return bounds;
    }

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        ColorEntry entry = default(ColorEntry);
        entry.zgx(pixelsRectangle);
        entry.zgx(pixels);
        entries.Add(entry);
        // Only the tile that reaches both the right and bottom bounds triggers processing. This is
        // why tile arrival order decides what LoadPixels sees.
        if (pixelsRectangle.Right == bounds.Right && pixelsRectangle.Bottom == bounds.Bottom)
        {
            LoadPixels(image, entries);
        }
    }

    /// <summary>
    /// Writes every stored tile back to the image in arrival order. Entries are never removed, so
    /// calling this twice writes them twice.
    /// </summary>
    public void FlushPixels()
    {
        foreach (ColorEntry entry in entries)
        {
            image.SaveArgb32Pixels(entry.asnv(), entry.zgx());
        }
    }

    /// <summary>
    /// When the completed flag is not set, the buffered tiles are saved back as they are.
    /// </summary>
    protected void FlushIfIncomplete()
    {
        if (!IsCompleted())
        {
            FlushPixels();
        }
    }
}

/// <summary>
/// Keeps a single array and returns that same instance from every Rent. EnsureLength in the base
/// class decides whether it must be replaced. A caller must be done with one rented array before
/// the next Rent, which may return the same array.
/// </summary>
internal sealed class ArrayBuffer<T> : ArrayPoolBase<T>
{
    private T[] buffer;

    public ArrayBuffer(Provider<T> provider) : base(provider) {}

    public override T[] Rent(int length)
    {
        EnsureLength(ref buffer, length);
        return buffer;
    }

    public override void Clear()
    {
        // Dropping the reference means the next Rent passes a null buffer to EnsureLength.
        buffer = null;
    }
}

internal static class UnitConverter
{
    /// <summary>
    /// Resolution is pixels per inch, a point is 1/72 inch and a millimetre is 1/25.4 inch.
    /// Example: 36 pt at 300 gives 36 × 300 / 72 = 150 px, and 25.4 mm at 96 gives 96 px. Any other
    /// unit throws NotSupportedException, whose message starts with the unit name.
    /// </summary>
    public static double ToPixels(double value, double resolution, UnitTypes unit)
    {
        if (unit == UnitTypes.Points)
        {
            return value * (resolution / 72.0);
        }
        if (unit == UnitTypes.Millimeters)
        {
            return value * (resolution / 25.4);
        }
        if (unit == UnitTypes.Pixels)
        {
            return value;
        }
        throw new NotSupportedException(unit + StringTable.DecodeString(2109659694));
    }

    /// <summary>
    /// Inverse of ToPixels, returned through the out parameter. Example: 150 px at 300 gives 36 pt.
    /// A resolution of 0 divides by zero in double arithmetic and gives infinity or NaN instead of
    /// throwing.
    /// </summary>
    internal static void FromPixels(double value, double resolution, UnitTypes unit, out double result)
    {
        if (unit == UnitTypes.Points)
        {
            result = value / (resolution / 72.0);
            return;
        }
        if (unit == UnitTypes.Millimeters)
        {
            result = value / (resolution / 25.4);
            return;
        }
        if (unit == UnitTypes.Pixels)
        {
            result = value;
            return;
        }
        throw new NotSupportedException(unit + StringTable.DecodeString(2109659694));
    }
}

internal sealed class CmykToRgbConverter2 : PixelConverterBase
{
    public CmykToRgbConverter2() {}

    /// <summary>
    /// Reads four CMYK bytes per pixel, plus a fifth byte when the target has five channels, and
    /// writes four bytes: RGB and then alpha. Source rows start at sourceOffset plus rowStride
    /// times the row, and pixels advance by the channel count.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex, destinationIndex, row;
        double black;
        bool hasAlpha = targetFormat.ChannelsCount == 5;
        for (row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + rowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                sourceIndex = column * targetFormat.ChannelsCount + rowStart;
                // Each byte b becomes 1 − b/255, and the output uses (1 − that), so every colour
                // output equals colourByte × blackByte / 255. Example: a cyan byte of 200 with a
                // black byte of 255 gives red 200, and with a black byte of 0 gives red 0.
                double cyan = 1 - source[sourceIndex++] / 255.0;
                double magenta = 1 - source[sourceIndex++] / 255.0;
                double yellow = 1 - source[sourceIndex++] / 255.0;
                black = 1 - source[sourceIndex++] / 255.0;
                destination[destinationIndex++] = (byte)Clamp(255 * (1 - cyan) * (1 - black), 0, 255);
                destination[destinationIndex++] = (byte)Clamp(255 * (1 - magenta) * (1 - black), 0, 255);
                destination[destinationIndex++] = (byte)Clamp(255 * (1 - yellow) * (1 - black), 0, 255);
                // Alpha is copied from the fifth source byte when present, otherwise it is fully
                // opaque (255).
                destination[destinationIndex++] = (byte)(!hasAlpha ? 255 : source[sourceIndex]);
            }
        }
    }

    /// <summary>
    /// Keeps the computed products inside 0–255 before the byte cast, so the cast cannot wrap
    /// around.
    /// </summary>
    private static double Clamp(double value, double min, double max)
    {
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return value;
    }
}

/// <summary>
/// Holds a font record read from either of two binary layouts and turns it into a font through the
/// default FontManager. Style and height are derived lazily from the stored fields.
/// </summary>
internal sealed class FontDescriptor : IPositionSetter
{
    private int position;
    private System.Drawing.FontStyle style;
    private int height;
    private int escapement;
    private int weight;
    private bool italic;
    private bool underline;
    private bool strikeout;
    private int charset;
    private string faceName;

    internal FontDescriptor()
    {
        height = 0;
        escapement = 0;
        weight = 0;
        style = System.Drawing.FontStyle.Regular;
        italic = false;
        underline = false;
        strikeout = false;
        faceName = StringTable.DecodeString(2109499012);
    }

    /// <summary>
    /// 16-bit layout. Fields read and then discarded keep the reader aligned with the record.
    /// Charset must be read before the face name, because GetEncoding uses it to decode the 32-byte
    /// name.
    /// </summary>
    internal void ReadFrom(BigEndianReader reader)
    {
        height = reader.ReadInt16();
        reader.ReadInt16();
        escapement = reader.ReadInt16();
        reader.ReadInt16();
        weight = reader.ReadInt16();
        italic = reader.ReadBoolean();
        underline = reader.ReadBoolean();
        strikeout = reader.ReadBoolean();
        charset = reader.ReadByte();
        reader.ReadByte();
        reader.ReadByte();
        reader.ReadByte();
        reader.ReadByte();
        faceName = TextEncodingHelper.NormalizeName(reader.ReadFixedString(32, GetEncoding()));
        AdjustFaceName();
    }

    /// <summary>
    /// 32-bit layout. It begins with a position value and reads the face name as a 32-character
    /// Unicode string, so charset does not affect decoding here.
    /// </summary>
    internal void ReadFrom(PsdBinaryReader reader)
    {
        position = reader.ReadInt32();
        height = reader.ReadInt32();
        reader.ReadInt32();
        escapement = reader.ReadInt32();
        reader.ReadInt32();
        weight = reader.ReadInt32();
        italic = reader.ReadBoolean();
        underline = reader.ReadBoolean();
        strikeout = reader.ReadBoolean();
        charset = reader.ReadByte();
        reader.ReadByte();
        reader.ReadByte();
        reader.ReadByte();
        reader.ReadByte();
        faceName = TextEncodingHelper.NormalizeName(reader.ReadUnicodeString(32));
        AdjustFaceName();
    }

    internal TextFontMetrics CreateFont()
    {
        return FontManager.GetDefault().CreateFont(faceName, GetHeight(), GetStyle(), StringTable.DecodeString(2109499012));
    }

    /// <summary>
    /// Once style holds any flag, it is returned unchanged, so later changes to weight or italic
    /// are not reflected. A weight of 700 or more adds Bold. Example: weight 700 with italic gives
    /// Bold | Italic.
    /// </summary>
    private System.Drawing.FontStyle GetStyle()
    {
        if (style != System.Drawing.FontStyle.Regular)
        {
            return style;
        }
        if (weight >= 700)
        {
            style |= System.Drawing.FontStyle.Bold;
        }
        if (italic)
        {
            style |= System.Drawing.FontStyle.Italic;
        }
        if (underline)
        {
            style |= System.Drawing.FontStyle.Underline;
        }
        if (strikeout)
        {
            style |= System.Drawing.FontStyle.Strikeout;
        }
        return style;
    }

    /// <summary>
    /// A negative height is used by its magnitude, and 0 falls back to 12. Example: −16 gives 16.
    /// </summary>
    private float GetHeight()
    {
        if (height != 0)
        {
            return Math.Abs(height);
        }
        return 12f;
    }

    ely IPositionSetter.GetKind()
    {
        return ely.Font;
    }

    [SpecialName]
    public int GetPosition()
    {
        return position;
    }

    [SpecialName]
    public void SetPosition(int value)
    {
        position = value;
    }

    internal Encoding GetEncoding()
    {
        // The code page is derived from the charset, passing 1252 as the second argument, and then
        // mapped to an Encoding.
        int codePage = EncodingDetector.GetCodePage(GetCharset(), 1252);
        return EncodingProvider.GetEncodingByCodePage(codePage);
    }

    /// <summary>
    /// Returns escapement in tenths, e.g. 450 gives 45.
    /// </summary>
    internal float GetSize()
    {
        return escapement / 10f;
    }

    internal string GetFaceName()
    {
        return faceName;
    }

    internal void SetFaceName(string value)
    {
        faceName = value;
    }

    internal int GetCharset()
    {
        return charset;
    }

    /// <summary>
    /// When the face name starts with the given prefix, height is scaled by 0.8 and rounded, and
    /// exactly one leading character is removed. Example: height 13 becomes 10 (from 10.4), and
    /// height 20 becomes 16.
    /// </summary>
    private void AdjustFaceName()
    {
        if (faceName.StartsWith(StringTable.DecodeString(2109726702)))
        {
            height = (int)Math.Round(height * 0.8);
            faceName = faceName.Substring(1, faceName.Length - 1);
        }
    }
}

/// <summary>
/// A node holding a uint. Base kind code 3 is the same code that ApplyNode handles as another
/// UIntVariant.
/// </summary>
internal sealed class UIntVariant : ValueNode2
{
    private uint value;

    public UIntVariant() : base(3) {}

    public uint Value()
    {
        return value;
    }

    public void Value(uint newValue)
    {
        value = newValue;
    }

    [SpecialName]
    public override object GetBoxedValue()
    {
        return Value();
    }

    /// <summary>
    /// Exact boxed numeric types are unboxed and cast. In an unchecked context a negative int
    /// wraps, so −1 becomes 4294967295. Any other object goes through Convert.ToUInt32, which
    /// throws OverflowException for out-of-range values.
    /// </summary>
    [SpecialName]
    public override void ApplyValue(object newValue)
    {
        if (newValue is short)
        {
            Value((uint)(short)newValue);
            return;
        }
        if (newValue is int)
        {
            Value((uint)(int)newValue);
            return;
        }
        if (newValue is long)
        {
            Value((uint)(long)newValue);
            return;
        }
        if (newValue is ulong)
        {
            Value((uint)(ulong)newValue);
            return;
        }
        if (newValue is float)
        {
            Value((uint)(float)newValue);
            return;
        }
        if (newValue is double)
        {
            Value((uint)(double)newValue);
            return;
        }
        Value(Convert.ToUInt32(newValue));
    }

    /// <summary>
    /// The copy carries both the value and the aqtz setting, so it matches the original in those
    /// two fields.
    /// </summary>
    public override ValueNode2 Clone()
    {
        UIntVariant copy = new UIntVariant();
        copy.Value(value);
        copy.pxo(aqtz());
        return copy;
    }

    public override ValueNode2 ApplyNode(ValueNode2 node)
    {
        // The source node's aqtz is copied before the switch, so it stays applied even when an
        // unknown kind code throws.
        this.pxo(node.aqtz());
        switch (node.pxo())
        {
            case 15:
            {
                // A Boolean becomes 1 or 0 through Convert.ToByte.
                Value((uint)Convert.ToByte(((BoolPropertyValue)node).Value()));
                break;
            }
            case 12:
            {
                Value((uint)((ByteVariant)node).GetValue());
                break;
            }
            case 26:
            {
                Value((uint)((ShortVariant)node).GetShort());
                break;
            }
            case 1:
            {
                Value((uint)((ChildSettings)node).umy());
                break;
            }
            case 17:
            {
                Value((uint)((DoubleVariant)node).afrd());
                break;
            }
            case 16:
            {
                Value((uint)((Int16Variant)node).mjk());
                break;
            }
            case 3:
            {
                Value(((UIntVariant)node).Value());
                break;
            }
            case 13:
            {
                Value((uint)((Int64Value)node).aeha());
                break;
            }
            case 14:
            {
                Value((uint)((DecimsytaFennt)node).aiwn());
                break;
            }
            case 19:
            {
                Value(Convert.ToUInt32(((NumericValue)node).grb()));
                break;
            }
            case 7:
            {
                Value(Convert.ToUInt32(((ValueNode)node).StoredValue()));
                break;
            }
            case 0:
            {
                Value((uint)(int)((HandleState)node).Handle());
                break;
            }
            case 20:
            {
                Value((uint)((NativeIntValue)node).khl());
                break;
            }
            case 22:
            {
                Value((uint)((FloatVariant)node).GetFloatValue());
                break;
            }
            case 8:
            {
                Value((uint)((NumericValue2)node).Value());
                break;
            }
            default:
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        return this;
    }
}

/// <summary>
/// Decodes one two-dimensional CCITT row against a reference line. changingElements holds run
/// lengths, referencePosition is the absolute column reached by summing them up to elementIndex,
/// and position is the current column in the row being decoded.
/// </summary>
internal sealed class CcittDecoder : DataRecoveryHandler
{
    private readonly int rowWidth;
    private int[] changingElements;
    private int elementIndex;
    private int referencePosition;
    private int position;

    public CcittDecoder(IRangeSetter cursor, int rowWidth, TiffStripReader reader, LoadOptions loadOptions) : base(reader, cursor, loadOptions)
    {
        this.rowWidth = rowWidth;
    }

    /// <summary>
    /// Must be called before each DecodeRow. It sets the new reference runs and resets all three
    /// cursors to the start of the row.
    /// </summary>
    public void SetChangingElements(int[] elements)
    {
        changingElements = elements;
        elementIndex = 0;
        referencePosition = 0;
        position = 0;
    }

    public void DecodeRow()
    {
        // With no reference line, the decoder reports through Recover and marks the row finished.
        if (changingElements == null)
        {
            Recover(StringTable.DecodeString(2109495717));
            position = rowWidth;
            return;
        }
        // Each error path sets position to rowWidth, which ends this loop after the current code.
        while (position < rowWidth)
        {
            RecoveryInfo info = abob.ReadBits(7, true);
            if (info.Handler == DecodeStatus.Error)
            {
                if (info.Mode != DataRecoveryMode.Disabled)
                {
                    RecoverWithMode(info.Mode, info.Label);
                }
                else
                {
                    Recover(info.Label);
                }
                position = rowWidth;
                return;
            }
            int code = info.Count;
            // The seven peeked bits index a code table. SkipBits then consumes only the length of
            // the code that matched.
            ParserState state = ParserState.FromArray(CodeTables.agdq(), code);
            abob.SkipBits(state.GetFlags());
            TokenKind token = state.GetToken();
            switch (token)
            {
                case TokenKind.Pass:
                {
                    // Pass mode needs two more reference elements. The run reaches the end of the
                    // second one without calling oct, unlike the runs in the other modes.
                    if (elementIndex + 1 >= changingElements.Length)
                    {
                        Recover(StringTable.DecodeString(2109495790));
                        position = rowWidth;
                    }
                    else
                    {
                        referencePosition += changingElements[elementIndex++];
                        referencePosition += changingElements[elementIndex++];
                        int run = referencePosition - position;
                        GetCursor().SetValue(run);
                        position += run;
                    }
                    break;
                }
                case TokenKind.Horiz:
                {
                    // Horizontal mode decodes two runs whose peek widths depend on ocs().
                    // Afterwards, reference elements already at or behind position are skipped in
                    // pairs.
                    int firstBits = 13;
                    int secondBits = 12;
                    if (GetCursor().ocs() == 0)
                    {
                        firstBits = 12;
                        secondBits = 13;
                    }
                    if (DecodeRun(firstBits) && DecodeRun(secondBits))
                    {
                        while (elementIndex < changingElements.Length - 1 && referencePosition + changingElements[elementIndex] <= position)
                        {
                            referencePosition += changingElements[elementIndex++];
                            referencePosition += changingElements[elementIndex++];
                        }
                    }
                    break;
                }
                case TokenKind.V0:
                {
                    DecodeVertical(0);
                    break;
                }
                case TokenKind.VR:
                {
                    DecodeVertical(state.GetPosition());
                    break;
                }
                case TokenKind.VL:
                {
                    DecodeVertical(-state.GetPosition());
                    break;
                }
                case TokenKind.EOL:
                {
                    // End of line fills the rest of the row with one run. Example: width 100 at
                    // position 70 emits 30.
                    int remaining = rowWidth - position;
                    if (remaining > 0)
                    {
                        GetCursor().SetValue(remaining);
                        position += remaining;
                    }
                    break;
                }
                default:
                {
                    position = rowWidth;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds make-up codes until a terminating code arrives. Example: make-up 64 followed by
    /// terminating 5 emits one run of 69 and advances position by 69. Returns false after any read
    /// error or an unexpected null or EOL code.
    /// </summary>
    private bool DecodeRun(int bitCount)
    {
        int runLength = 0;
        int[] table = CodeTables.agdm();
        // The code table is chosen by ocs(): agdl when it is 1, otherwise agdm.
        if (GetCursor().ocs() == 1)
        {
            table = CodeTables.agdl();
        }
        bool done = false;
        bool success = true;
        while (!done)
        {
            RecoveryInfo info = abob.ReadBits(bitCount, true);
            int code = info.Count;
            DecodeStatus status = info.Handler;
            if (code <= 0 || status != DecodeStatus.Ok)
            {
                Recover(info.Label);
                position = rowWidth;
                success = false;
                break;
            }
            ParserState state = ParserState.FromArray(table, code);
            abob.SkipBits(state.GetFlags());
            TokenKind token = state.GetToken();
            switch (token)
            {
                case TokenKind.TermW:
                case TokenKind.TermB:
                {
                    runLength += state.GetPosition();
                    GetCursor().SetValue(runLength);
                    GetCursor().oct();
                    position += runLength;
                    done = true;
                    break;
                }
                case TokenKind.MakeUpW:
                case TokenKind.MakeUpB:
                case TokenKind.MakeUp:
                {
                    runLength += state.GetPosition();
                    break;
                }
                case TokenKind.Null:
                case TokenKind.EOL:
                {
                    Recover(StringTable.DecodeString(2109495584));
                    position = rowWidth;
                    done = true;
                    success = false;
                    break;
                }
            }
        }
        return success;
    }

    /// <summary>
    /// Finds the next reference column ahead of position, adds the vertical offset, and emits the
    /// run up to it. Example: referencePosition 0, elements [10, 5], position 0, offset 0 emits 10.
    /// Then referencePosition becomes 10, elementIndex becomes 1, and position becomes 10.
    /// </summary>
    private void DecodeVertical(int offset)
    {
        int next = referencePosition;
        if (elementIndex < changingElements.Length)
        {
            next += changingElements[elementIndex];
        }
        int step = 1;
        // At row start the first element is used as it is unless the offset would make it
        // negative. Otherwise elements are skipped in pairs while they lie at or behind position.
        if (position > 0 || next + offset < 0)
        {
            while (elementIndex + step + 1 < changingElements.Length && (next <= position || next + offset <= position))
            {
                next += changingElements[elementIndex + step++];
                next += changingElements[elementIndex + step++];
            }
        }
        next += offset;
        int run = next - position;
        // A run of zero or less after the first element is reported as an error and ends the row.
        if (run <= 0 && elementIndex > 0)
        {
            Recover(StringTable.DecodeString(2109495641));
            position = rowWidth;
            return;
        }
        GetCursor().SetValue(run);
        GetCursor().oct();
        position = next;
        // If the reference has moved past the new position, it steps back one element. Otherwise
        // it advances one element and then skips pairs that lie at or behind position.
        if (referencePosition > position)
        {
            if (elementIndex == 0)
            {
                Recover(StringTable.DecodeString(2109495679));
                position = rowWidth;
                return;
            }
            referencePosition -= changingElements[--elementIndex];
            return;
        }
        if (elementIndex < changingElements.Length)
        {
            referencePosition += changingElements[elementIndex++];
            while (referencePosition < rowWidth && (elementIndex < changingElements.Length - 1 && referencePosition + changingElements[elementIndex] <= position))
            {
                referencePosition += changingElements[elementIndex++];
                referencePosition += changingElements[elementIndex++];
            }
        }
    }
}

internal static class StreamHelpers
{
    /// <summary>
    /// Copies the stream from its current position in 16 KB chunks until Read returns 0. The input
    /// stream is neither rewound nor closed.
    /// </summary>
    internal static byte[] ReadAllBytes(Stream stream)
    {
        byte[] buffer = new byte[16384];
        MemoryStream output = new MemoryStream();
        try
        {
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
            return output.ToArray();
        }
        finally
        {
            ((IDisposable)output).Dispose();
        }
    }

    /// <summary>
    /// Only a FileStream supplies a name, reduced to its last path component. Any other stream
    /// gives an empty string.
    /// </summary>
    internal static string GetFileNameOrEmpty(Stream stream)
    {
        string fileName = string.Empty;
        if (stream is FileStream)
        {
            fileName = ((FileStream)stream).Name;
            fileName = Path.GetFileName(fileName);
        }
        return fileName;
    }
}

internal sealed class YCbCrRowConverter : YCbCrToRgbBase
{
    public YCbCrRowConverter() {}

    /// <summary>
    /// Each pixel has three source bytes (Y, Cb, Cr) and four output bytes, with alpha fixed at
    /// 255. Every channel is luma plus table terms, shifted by tableOffset and looked up in
    /// clampTable.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex, sourceIndex, row;
        int tableOffset = ConverterTables.ahln();
        byte[] clampTable = ConverterTables.aufz();
        for (row = 0; row < height; row++)
        {
            sourceIndex = sourceOffset + rowStride * row;
            destinationIndex = destinationOffset + destinationStride * row;
            for (int column = 0; column < width; column++)
            {
                byte luma = source[sourceIndex++];
                byte cb = source[sourceIndex++];
                byte cr = source[sourceIndex++];
                destination[destinationIndex++] = clampTable[tableOffset + luma + YCbCrToRgbBase.CrToRed[cr]];
                // The two green terms are summed and shifted right by 16 before luma is added,
                // while the red and blue table entries are added directly.
                destination[destinationIndex++] = clampTable[tableOffset + luma + BitMath2.ShiftRight(YCbCrToRgbBase.CbToGreen[cb] + YCbCrToRgbBase.CrToGreen[cr], 16)];
                destination[destinationIndex++] = clampTable[tableOffset + luma + YCbCrToRgbBase.CbToBlue[cb]];
                destination[destinationIndex++] = (byte)255;
            }
        }
    }
}

internal sealed class StreamedImageSource : ContentBlock
{
    private readonly System.Drawing.Size size;
    private readonly Action<Stream> writeContent;

    public StreamedImageSource(System.Drawing.Size size, Action<Stream> writeContent, RenderContext3 context) : base(context)
    {
        this.size = size;
        this.writeContent = writeContent;
    }

    /// <summary>
    /// The content callback writes into acqv() before the base class emits, so that stream is
    /// filled by the time base.Emit runs.
    /// </summary>
    public override void Emit(ImageResourceWriter writer)
    {
        writeContent.Invoke(acqv());
        base.Emit(writer);
    }

    internal override void WriteAttributes(ImageResourceWriter writer)
    {
        writer.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109713332));
        writer.WriteNamedValue(StringTable.DecodeString(2109725962), StringTable.DecodeString(2109712966));
        // The width and height written here come from the size passed to the constructor.
        writer.WriteNamedInt(StringTable.DecodeString(2109713011), size.Width);
        writer.WriteNamedInt(StringTable.DecodeString(2109713020), size.Height);
        writer.WriteNamedValue(StringTable.DecodeString(2109712794), StringTable.DecodeString(2109712251));
        writer.WriteNamedInt(StringTable.DecodeString(2109723979), 8);
    }

    internal override StreamFilter CreateEncoderOptions()
    {
        // For CMYK and CIELab platform kinds, this returns Flate parameters: 8 bits per component,
        // one colour per column, columns equal to the image width, and alpha enabled. RGB and
        // every other kind use the base options.
        PlatformKind kind = ComponentFactory.aphp().aryy();
        switch (kind)
        {
            case PlatformKind.CMYK:
            case PlatformKind.CIELab:
            {
                FlateDecodeParameters parameters = new FlateDecodeParameters();
                parameters.SetBitsPerComponent(8);
                parameters.SetColumns(size.Width);
                parameters.SetColors(1);
                parameters.SetUsesAlpha(true);
                return parameters;
            }
            case PlatformKind.RGB:
            default:
            {
                return base.CreateEncoderOptions();
            }
        }
    }
}
