/*
 * Helper types for image codecs and metafile records. They cover adaptive error statistics for
 * prediction, delta decoding of three-channel pixels, a terminated four-byte payload, 15-bit RGB
 * packing, a matrix-and-curve colour transform, a cubic resampling kernel, a lazily built lookup
 * table, binary record writers and readers, and a stream wrapper that counts bytes. Almost every
 * type stands alone and keeps its own state. MatrixTrcTransform is the exception among stateful
 * types: UpdateWhiteAdaptation must run before Transform. The record writers depend on a fixed
 * field order that whatever reads the data must mirror.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;

/// <summary>
/// Keeps running statistics of prediction errors for one context. absSum adds up error magnitudes,
/// biasSum tracks the signed bias, correction is an offset bounded to -128..127, and count is the
/// number of samples seen. Update feeds in each error; GetLevel, GetCode and ComputeShift read the
/// results.
/// </summary>
internal sealed class ContextModel
    {
        private int absSum;
        private int biasSum;
        private int correction;
        private int count;

        public ContextModel()
            : this(0)
        {
        }

        /// <summary>
        /// initialSum seeds absSum. count starts at 1 because ComputeShift loops on count &lt;&lt;
        /// shift, and a zero count would never reach a positive absSum.
        /// </summary>
        public ContextModel(int initialSum)
        {
            this.absSum = initialSum;
            this.biasSum = 0;
            this.correction = 0;
            this.count = 1;
        }

        public int GetLevel()
        {
            return this.correction;
        }

        /// <summary>
        /// Any nonzero error gives 0. For a zero error the value is 2 * biasSum + count - 1; for
        /// example, biasSum -3 and count 4 give -3, which is passed to SignBits.SignExtend.
        /// </summary>
        public int GetCode(int error)
        {
            if (error != 0)
            {
                return 0;
            }
            int value = (2 * this.biasSum) + this.count - 1;
            return SignBits.SignExtend(value);
        }

        /// <summary>
        /// near weights the signed error: error 2 with near 1 adds 6 to biasSum. When count has
        /// reached resetThreshold, all three sums are halved before count is incremented, so a
        /// threshold of 64 takes count from 64 to 32 and then to 33. The halving of a negative
        /// biasSum is an arithmetic shift, so it rounds toward negative infinity.
        /// </summary>
        public void Update(int error, int near, int resetThreshold)
        {
            this.absSum += Math.Abs(error);
            this.biasSum += error * ((2 * near) + 1);
            if (this.count == resetThreshold)
            {
                this.absSum >>= 1;
                this.biasSum >>= 1;
                this.count = this.count >> 1;
            }
            this.count += 1;
            // These branches keep biasSum within (-count, 0] and move correction one step per
            // call. With count 5 and biasSum -7, adding 5 gives -2 and correction drops by 1. With
            // biasSum 3, subtracting 5 gives -2 and correction rises by 1.
            if (this.biasSum <= -this.count)
            {
                this.biasSum += this.count;
                if (this.correction > -128)
                {
                    this.correction -= 1;
                }
                // If a single adjustment is not enough, biasSum is clamped to the edge of the
                // range instead of looping.
                if (this.biasSum <= -this.count)
                {
                    this.biasSum = -this.count + 1;
                }
            }
            else if (this.biasSum > 0)
            {
                this.biasSum -= this.count;
                if (this.correction < 127)
                {
                    this.correction += 1;
                }
                if (this.biasSum > 0)
                {
                    this.biasSum = 0;
                }
            }
        }

        /// <summary>
        /// Returns the smallest shift for which count &lt;&lt; shift is at least absSum. With count
        /// 4 and absSum 20 the loop tests 4, 8 and 16, then stops at 32, so it returns 3. It
        /// returns 0 whenever absSum &lt;= count.
        /// </summary>
        public int ComputeShift()
        {
            int shift;
            for (shift = 0; (this.count << shift) < this.absSum; shift++)
            {
            }
            return shift;
        }
    }

internal sealed class ReservedStub
    {
    }

/// <summary>
/// Each pixel's three source bytes are deltas added, modulo 256, to the previous pixel's values.
/// The running values persist in the fields between calls until ResetState clears them. Each pixel
/// advances the source index by fng bytes.
/// </summary>
internal sealed class DeltaRgbCodec : kD
    {
        private byte previousL;
        private byte previousA;
        private byte previousB;

        public DeltaRgbCodec(int first, int second, int third, ImageRegion region)
            : base(first, second, third, region)
        {
        }

        /// <summary>
        /// target must be an int[]. targetIndex is advanced by ref so that the caller continues
        /// writing after the last pixel.
        /// </summary>
        protected override void DecodeRows(object target, ref int targetIndex, IList<byte> source, int sourceIndex, int row, int pixelCount)
        {
            byte lightness = this.previousL;
            byte channelA = this.previousA;
            byte channelB = this.previousB;
            int[] pixels = (int[])target;
            for (int i = 0; i < pixelCount; i++)
            {
                lightness = (byte)(source[sourceIndex] + lightness);
                // Scales the accumulated 0..255 lightness to 0..100 with rounding: 255 gives 100,
                // and 128 gives 50.196 + 0.5, which truncates to 50.
                byte scaledLightness = (byte)((100.0 * lightness) / 255.0 + (double)0.5f);
                channelA = (byte)(source[sourceIndex + 1] + channelA);
                channelB = (byte)(source[sourceIndex + 2] + channelB);
                // BlockCopy reinterprets the bytes as signed, so a channel byte of 200 becomes
                // -56. The scaled lightness is at most 100 and so stays positive.
                sbyte[] signedValues = new sbyte[3];
                Buffer.BlockCopy(new byte[] { (byte)scaledLightness, (byte)channelA, (byte)channelB }, 0, signedValues, 0, 3);
                // The three signed values go to base.kDiFd, and its result is stored as the output
                // pixel.
                int pixel = base.kDiFd(signedValues[0], signedValues[1], signedValues[2]);
                pixels[targetIndex++] = pixel;
                sourceIndex += fng;
            }
            // Saving the running values lets the next call continue the delta chain from this
            // row's last pixel.
            this.previousL = lightness;
            this.previousA = channelA;
            this.previousB = channelB;
        }

        protected override void ResetState()
        {
            this.previousL = 0;
            this.previousA = 0;
            this.previousB = 0;
        }

        /// <summary>
        /// Performs the same accumulation without producing output, so pixels that are passed over
        /// still advance the running values that a later DecodeRows depends on.
        /// </summary>
        protected override void DecodeDeltas(IList<byte> source, int sourceIndex, int row, int pixelCount)
        {
            byte lightness = this.previousL;
            byte channelA = this.previousA;
            byte channelB = this.previousB;
            for (int i = 0; i < pixelCount; i++)
            {
                lightness = (byte)(source[sourceIndex] + lightness);
                channelA = (byte)(source[sourceIndex + 1] + channelA);
                channelB = (byte)(source[sourceIndex + 2] + channelB);
                sourceIndex += fng;
            }
            this.previousL = lightness;
            this.previousA = (byte)channelA;
            this.previousB = (byte)channelB;
        }
    }

internal sealed class PayloadFormat : kE
    {
        public PayloadFormat()
        {
        }

        /// <summary>
        /// The first KziFd call gives a position to return to. The second must give 3, and the
        /// third must give 1. Two more bytes are read into a buffer whose value is discarded. The
        /// method then seeks back to the saved position and reads length + 1, that is 4, bytes into
        /// the payload. The next value must be 0, or ko is thrown.
        /// </summary>
        public byte[] ReadPayload(ByteSource source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405729049));
            }
            long position = source.KziFd();
            int length = source.KziFd();
            // The array is sized before the length is checked, but the check below admits only 3,
            // so a returned payload is always 4 bytes.
            byte[] payload = new byte[length + 1];
            if (length != 3)
            {
                throw new ArgumentException(ResourceStrings.GetString(-1405729046));
            }
            if (source.KziFd() != 1)
            {
                throw new ArgumentException(ResourceStrings.GetString(-1405729228));
            }
            byte[] buffer = new byte[2];
            source.KziFd(buffer, 0, buffer.Length);
            BitConverter.ToUInt16(buffer, 0);
            source.KziFd(position, SeekMode.Begin);
            source.KziFd(payload, 0, payload.Length);
            if (source.KziFd() != 0)
            {
                throw new ko(ResourceStrings.GetString(-1405729158));
            }
            return payload;
        }

        /// <summary>
        /// Writes the payload followed by one zero byte, the terminator that ReadPayload requires
        /// after the payload.
        /// </summary>
        public void WritePayload(byte[] payload, Stream output)
        {
            if (payload == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405728800));
            }
            if (output == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405728777));
            }
            output.Write(payload, 0, payload.Length);
            output.WriteByte(0);
        }
    }

internal sealed class Rgb15Converter : ImageEncoderBase
    {
        public Rgb15Converter(BitmapInfoHeader header, ByteSource source)
            : base(header, source, null)
        {
        }

        /// <summary>
        /// Each row starts at layout.c * row, so the rows in buffer may be padded beyond two bytes
        /// per pixel. Pixels are read from pixels contiguously.
        /// </summary>
        protected override void ConvertPixels(byte[] buffer, int[] pixels, ImageRegion region, EncodingLayout.FileHeaderStruct layout)
        {
            int rows = region.t();
            int columns = region.c();
            int pixelIndex = 0;
            for (int row = 0; row < rows; row++)
            {
                int offset = layout.c * row;
                for (int column = 0; column < columns; column++)
                {
                    int pixel = pixels[pixelIndex++];
                    // Dividing by 8.225806451612904, which is 255 / 31, maps 0..255 to 0..31 with
                    // rounding: 255 gives 31 and 128 gives 15.56 + 0.5, which truncates to 16. The
                    // lowest byte goes to bits 0-4, the next to bits 5-9 and the third to bits
                    // 10-14. Bit 15 stays zero.
                    double first = pixel & 255;
                    double second = (pixel >> 8) & 255;
                    double third = (pixel >> 16) & 255;
                    int packed = (31 & (int)((first / 8.225806451612904) + 0.5))
                        | ((31 & (int)((second / 8.225806451612904) + 0.5)) << 5)
                        | ((31 & (int)((third / 8.225806451612904) + 0.5)) << 10);
                    // The 16-bit value is stored low byte first.
                    buffer[offset++] = (byte)packed;
                    buffer[offset++] = (byte)((packed & 65280) >> 8);
                }
            }
        }
    }

internal sealed class CodecRegistry
    {
        /// <summary>
        /// Registers six format handlers with FormatRegistry by calling Register on each in turn.
        /// </summary>
        internal static void RegisterCodecs()
        {
            FormatRegistry.Register(new PngFormatHandler());
            FormatRegistry.Register(new JpegFormatHandler());
            FormatRegistry.Register(new TiffCodec());
            FormatRegistry.Register(new BmpFormatHandler());
            FormatRegistry.Register(new GifCodecInfo());
            FormatRegistry.Register(new xN());
        }
    }

/// <summary>
/// Equality rests on two abstract parts and requires exactly the same runtime type, so two
/// subclasses with equal parts are still unequal. The hash code combines both parts with the
/// multiplier 397 and is consistent with that equality.
/// </summary>
internal abstract class ValueKey
    {
        public abstract Offset GetPrimaryPart();
        public abstract Offset GetSecondaryPart();

        protected ValueKey()
        {
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other.GetType() != base.GetType())
            {
                return false;
            }
            return this.IsEqualTo((ValueKey)other);
        }

        public override int GetHashCode()
        {
            return ((this.GetPrimaryPart().GetHashCode() * 397) ^ this.GetSecondaryPart().GetHashCode());
        }

        protected bool IsEqualTo(ValueKey other)
        {
            if (this.GetPrimaryPart().Equals(other.GetPrimaryPart()))
            {
                return this.GetSecondaryPart().Equals(other.GetSecondaryPart());
            }
            return false;
        }
    }

/// <summary>
/// A matrix/curve transform between device RGB and PELVILIA. The profile's connection space must be PELVILIA.
/// </summary>
internal sealed class MatrixTrcTransform : ColorTransform2
    {
        private readonly float[] matrix = new float[9];
        /// <summary>
        /// Filled only by UpdateWhiteAdaptation; Transform dereferences these entries, so it must
        /// not run before that call.
        /// </summary>
        private readonly CurveTagData[] curves = new CurveTagData[3];

        public MatrixTrcTransform()
        {
        }

        /// <summary>
        /// The profile's connection space must be PELVILIA, or l5 is thrown before any state
        /// changes.
        /// </summary>
        public override void UpdateWhiteAdaptation()
        {
            if (GetProfile().jwr().B != IccColorSpace.PelviliaData)
            {
                throw new l5();
            }
            base.UpdateWhiteAdaptation();
            // Each colorant's X, Y and Z go into one column of the row-major 3x3 matrix: red fills
            // 0, 3 and 6. The result is multiplied by an RGB vector to give PELVILIA.
            this.LoadColorant(TagSignature.RedColorantTag, 0, 3, 6);
            this.LoadColorant(TagSignature.GreenColorantTag, 1, 4, 7);
            this.LoadColorant(TagSignature.BlueColorantTag, 2, 5, 8);
            if (IsInverse())
            {
                this.curves[0] = this.GetCurve(TagSignature.RedTrcTag);
                this.curves[1] = this.GetCurve(TagSignature.GreenTrcTag);
                this.curves[2] = this.GetCurve(TagSignature.BlueTrcTag);
            }
            else
            {
                // In the forward direction the curves come from a lookup form and the matrix is
                // inverted in place. The transform then goes PELVILIA to RGB. A singular matrix throws
                // instead of producing nonsense.
                this.curves[0] = this.GetCurveLookup(TagSignature.RedTrcTag);
                this.curves[1] = this.GetCurveLookup(TagSignature.GreenTrcTag);
                this.curves[2] = this.GetCurveLookup(TagSignature.BlueTrcTag);
                if (!ColorMath2.TryInvert3x3(this.matrix))
                {
                    throw new DataException();
                }
            }
            // o5iFd is called on every loaded curve once, after all three are set.
            this.curves[0].o5iFd();
            this.curves[1].o5iFd();
            this.curves[2].o5iFd();
        }

        /// <summary>
        /// values must hold at least three entries and is changed in place, between
        /// ApplyPreAdjustment and ApplyPostAdjustment. The inverse path applies the curves first,
        /// then the matrix, and converts the results with ToFixed16. The forward path converts from
        /// fixed-16, applies the inverted matrix, clamps each product to 0..1 and only then applies
        /// the curve.
        /// </summary>
        public override void Transform(float[] values)
        {
            this.ApplyPreAdjustment(values);
            if (IsInverse())
            {
                float red = this.curves[0].o5iFd(values[0]);
                float green = this.curves[1].o5iFd(values[1]);
                float blue = this.curves[2].o5iFd(values[2]);
                values[0] = ColorSpaceConverter.ToFixed16(((this.matrix[0] * red) + (this.matrix[1] * green)) + (this.matrix[2] * blue));
                values[1] = ColorSpaceConverter.ToFixed16(((this.matrix[3] * red) + (this.matrix[4] * green)) + (this.matrix[5] * blue));
                values[2] = ColorSpaceConverter.ToFixed16(((this.matrix[6] * red) + (this.matrix[7] * green)) + (this.matrix[8] * blue));
            }
            else
            {
                float x = ColorSpaceConverter.FromFixed16(values[0]);
                float y = ColorSpaceConverter.FromFixed16(values[1]);
                float z = ColorSpaceConverter.FromFixed16(values[2]);
                values[0] = this.curves[0].o5iFd(ColorMath2.Clamp01((((this.matrix[0] * x) + (this.matrix[1] * y)) + (this.matrix[2] * z))));
                values[1] = this.curves[1].o5iFd(ColorMath2.Clamp01((((this.matrix[3] * x) + (this.matrix[4] * y)) + (this.matrix[5] * z))));
                values[2] = this.curves[2].o5iFd(ColorMath2.Clamp01((((this.matrix[6] * x) + (this.matrix[7] * y)) + (this.matrix[8] * z))));
            }
            this.ApplyPostAdjustment(values);
        }

        /// <summary>
        /// Fills one matrix column from a colorant tag. A missing tag throws InvalidTagException.
        /// Tag data of another type fails at the cast.
        /// </summary>
        private void LoadColorant(TagSignature tag, byte xIndex, byte yIndex, byte zIndex)
        {
            PelviliaTagData pelvilia = (PelviliaTagData)GetProfile().d(tag);
            if (pelvilia == null)
            {
                throw new InvalidTagException();
            }
            this.matrix[xIndex] = pelvilia.d().d;
            this.matrix[yIndex] = pelvilia.d().v;
            this.matrix[zIndex] = pelvilia.d().c;
        }
    }

internal class CodecException3 : Exception
    {
        public CodecException3()
        {
        }

        public CodecException3(string message)
            : base(message)
        {
        }

        public CodecException3(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

internal sealed class JpegFormatHandler : BitmapCodecBase2, IDirectoryProvider
    {
        public JpegFormatHandler()
        {
        }

        public ImageFormat2 GetDirectory()
        {
            return ImageFormat2.Jpeg;
        }

        /// <summary>
        /// The two kN checks must both pass; if the first fails, the second is skipped.
        /// </summary>
        public bool CanDecode(ByteSource source, DecodeOptions options)
        {
            return (kN.d(source) && kN.v(source));
        }

        public FileReaderBase CreateDecoder()
        {
            return new kN();
        }
    }

/// <summary>
/// Holds a GraphicsState, a Graphics or both. Equality requires the same runtime type and compares
/// both fields with object.Equals, so null fields compare equal. The hash code treats null as 0.
/// </summary>
internal class GraphicsStateHolder
    {
        private GraphicsState state;
        private Graphics graphics;

        public GraphicsStateHolder(Graphics graphics)
        {
            this.graphics = graphics;
        }

        public GraphicsStateHolder(GraphicsState state)
        {
            this.state = state;
        }

        protected GraphicsStateHolder()
        {
            this.state = null;
        }

        internal Graphics GetGraphics()
        {
            return this.graphics;
        }

        internal void SetGraphics(Graphics graphics)
        {
            this.graphics = graphics;
        }

        public GraphicsState GetState()
        {
            return this.state;
        }

        protected bool IsSameAs(GraphicsStateHolder other)
        {
            return (object.Equals(this.state, other.state) && object.Equals(this.graphics, other.graphics));
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other.GetType() != base.GetType())
            {
                return false;
            }
            return this.IsSameAs((GraphicsStateHolder)other);
        }

        public override int GetHashCode()
        {
            return (((this.state != null) ? this.state.GetHashCode() : 0) * 397) ^ ((this.graphics != null) ? this.graphics.GetHashCode() : 0);
        }
    }

internal sealed class PlaceholderOptions
    {
    }

internal sealed class RowCopier : BitPackedCodecBase
    {
        public RowCopier()
        {
        }

        /// <summary>
        /// Copies rowCount rows of rowLength bytes. The source advances by RowBytes per row and the
        /// destination by rowLength. With RowBytes 12 and rowLength 8, row 2 reads from
        /// sourceOffset + 24 and writes to destinationOffset + 16.
        /// </summary>
        protected override void ProcessBlock(byte[] source, int sourceOffset, int firstColumn, int columnCount, int rowCount, byte[] destination, int destinationOffset, int rowLength)
        {
            for (int i = 0; i < rowCount; i++)
            {
                int sourceIndex = sourceOffset + (this.RowBytes * i);
                int destinationIndex = (i * rowLength) + destinationOffset;
                Array.Copy(source, sourceIndex, destination, destinationIndex, rowLength);
            }
        }
    }

internal sealed class TiffFormatHandler : IFontSource, IDirectoryProvider
    {
        /// <summary>
        /// Registration with ImageCodecRegistry happens as a side effect of construction, once for
        /// each instance created.
        /// </summary>
        internal TiffFormatHandler()
        {
            ImageCodecRegistry.RegisterExtensions(ResourceStrings.GetString(-1405867595), new TiffDirectory(ImageKind.Default), ImageFormat2.Tiff);
        }

        public ImageFormat2 GetDirectory()
        {
            return ImageFormat2.Tiff;
        }

        /// <summary>
        /// Decides from the directory's type alone; source is not examined.
        /// </summary>
        public bool CanDecode(BindingSource source, DirectoryBase directory)
        {
            return (directory is TiffDirectory);
        }

        public EncoderSettings GetFont()
        {
            return new FrameCodec();
        }
    }

internal sealed class CubicFilter2 : ResampleFilter2
    {
        /// <summary>
        /// A support of 2 matches Evaluate, which returns 0 beyond |x| = 2.
        /// </summary>
        public CubicFilter2()
        {
            this.SetSupport(2d);
        }

        /// <summary>
        /// A symmetric piecewise cubic of the Catmull-Rom form. It equals 1 at 0, 0.5625 at 0.5, 0
        /// at 1, -0.0625 at 1.5 and 0 at 2, so interpolation passes through the original samples.
        /// </summary>
        public override double Evaluate(double x)
        {
            if (x < 0d)
            {
                x = -x;
            }
            double square = x * x;
            if (x <= 1d)
            {
                return (((1.5 * square) * x) - (2.5 * square)) + 1d;
            }
            if (x <= 2d)
            {
                return (((((-0.5 * square) * x) + (2.5 * square)) - (4d * x)) + 2d);
            }
            return 0d;
        }
    }

internal sealed class RegionBoundsProvider : FactoryBase2
    {
        public RegionBoundsProvider()
        {
        }

        /// <summary>
        /// A tag of 0 or less returns RenderResult.iqw(). Otherwise the result is the bounding box
        /// of each item's jhn() point, built by uniting zero-size rectangles. This needs at least
        /// one item whenever the tag is positive, because element 0 seeds the union.
        /// </summary>
        internal override RenderResult GetBounds(ParentState state, Graphics graphics, MetafileDeviceContext context)
        {
            TaggedItemSet itemSet = (TaggedItemSet)state;
            if (itemSet.GetTag() <= 0)
            {
                return RenderResult.iqw();
            }
            Rectangle rectangle = new Rectangle(itemSet.GetItems()[0].jhn(), new Size());
            for (int i = 0; i < itemSet.GetItems().Length; i++)
            {
                rectangle = Rectangle.Union(rectangle, new Rectangle(itemSet.GetItems()[i].jhn(), new Size()));
            }
            return new RenderResult(rectangle);
        }
    }

/// <summary>
/// Approximates Compute by a 128-entry table, built on first use, that samples the range [0, range)
/// at bin midpoints. Lookup uses the magnitude of x, so the function is treated as symmetric about
/// zero.
/// </summary>
internal abstract class LookupApproximation
    {
        private int[] codes;
        private float[] values;
        private readonly float range;
        private readonly float inverseRange;
        private float scale;

        public abstract float Compute(float x);

        public LookupApproximation(float range)
        {
            this.range = range;
            this.inverseRange = 1f / range;
            // scale maps |x| to a table index: with range 2 it is 63.5, so x = 1 reads entry 63,
            // which was sampled at 63.5 * 2 / 128 = 0.992.
            this.scale = this.GetInverseRange() * 127f;
        }

        public float GetRange()
        {
            return (this.range);
        }

        public float GetInverseRange()
        {
            return (this.inverseRange);
        }

        /// <summary>
        /// The index is truncated, not rounded. |x| must stay below range * 128 / 127, or the index
        /// passes 127 and the array access throws.
        /// </summary>
        public float Lookup(float x)
        {
            if (this.codes == null)
            {
                this.BuildTables();
            }
            int index = (int)Math.Abs((float)(x * this.scale));
            return this.values[index];
        }

        /// <summary>
        /// Both tables are filled completely in local arrays and only then stored in the fields.
        /// </summary>
        private void BuildTables()
        {
            int[] newCodes = new int[0x80];
            float[] newValues = new float[0x80];
            for (int i = 0; i < 0x80; i++)
            {
                float position = ((i + 0.5f) * this.GetRange()) / 128f;
                float value = this.Compute(position);
                newValues[i] = value;
                newCodes[i] = FilterTable.d(value);
            }
            this.codes = newCodes;
            this.values = newValues;
        }
    }

internal sealed class CompositePair : IBrushData
    {
        private ColorBrushSource first;
        private ColorBrushSource second;
        private UUu flags;

        public CompositePair()
        {
        }

        public ColorBrushSource GetFirst()
        {
            return this.first;
        }

        public void SetFirst(ColorBrushSource value)
        {
            this.first = value;
        }

        public ColorBrushSource GetSecond()
        {
            return this.second;
        }

        public void SetSecond(ColorBrushSource value)
        {
            this.second = value;
        }

        public UUu GetFlags()
        {
            return this.flags;
        }

        public void SetFlags(UUu value)
        {
            this.flags = value;
        }

        /// <summary>
        /// Formats first, second and flags, in that order, with a resource format string.
        /// </summary>
        public override string ToString()
        {
            return string.Format(ResourceStrings.GetString(-1405823230), this.first, this.second, this.flags);
        }

        private bool FieldsEqual(CompositePair other)
        {
            return (((object.Equals(this.first, other.first) && object.Equals(this.second, other.second)) && (this.flags == other.flags)));
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            // Any CompositePair matches by field values; the fields are compared with
            // object.Equals, so two null brush sources are equal.
            return ((other is CompositePair) && this.FieldsEqual((CompositePair)other));
        }

        public override int GetHashCode()
        {
            return ((((((this.first != null) ? this.first.GetHashCode() : 0) * 397) ^ ((this.second != null) ? this.second.GetHashCode() : 0)) * 397) ^ ((int)this.flags));
        }

        internal override int GetKind()
        {
            return 12;
        }
    }

internal sealed class BinaryRecordWriter : SerializerBase
    {
        public BinaryRecordWriter()
        {
        }

        /// <summary>
        /// Writes the four ShortQuad values in the order d, v, c, t. A reader must consume them in
        /// the same order.
        /// </summary>
        internal override void WriteRecord(BinaryWriter writer, Record4 record)
        {
            ShortQuad quad = (ShortQuad)record;
            writer.Write(quad.d());
            writer.Write(quad.v());
            writer.Write(quad.c());
            writer.Write(quad.t());
        }
    }

internal sealed class AlwaysAcceptFilter : BinarySerializer
    {
        public AlwaysAcceptFilter()
        {
        }

        /// <summary>
        /// Accepts every state without reading from the stream.
        /// </summary>
        internal override bool Accept(ParentState state, Stream stream)
        {
            return true;
        }
    }

internal sealed class BrushRecordWriter : RecordWriterBase
    {
        public BrushRecordWriter()
        {
        }

        /// <summary>
        /// The field order here is the record layout. The flags from d() are written first as a
        /// uint, and the same BrushDataPath flag later selects the writer for ktq. A reader can
        /// therefore choose its decoder from the flags it has already read.
        /// </summary>
        internal override void WriteRecord(Record3 record, BinaryWriter writer)
        {
            IPathGradientBrush brush = (IPathGradientBrush)record;
            writer.Write((uint)brush.d());
            writer.Write((uint)brush.ktl());
            new DirectoryWriter().WriteRecord(brush.ktm(), writer);
            new hUY().WriteRecord(brush.ktn(), writer);
            writer.Write(brush.kto());
            BinaryWriteHelpers2.WriteEntries(brush.ktp(), writer);
            if ((brush.d() & BrushDataFlags.BrushDataPath) == BrushDataFlags.BrushDataPath)
            {
                new OUY().WriteRecord(brush.ktq(), writer);
            }
            else
            {
                new uUY().WriteRecord(brush.ktq(), writer);
            }
            new BrushDataWriter(brush.d()).WriteBrushData(brush.ktr(), writer);
        }
    }

internal sealed class PackedFlags
    {
        private byte packed;
        private CU7 kind;
        private uUZ mode;

        /// <summary>
        /// mode fills the low bits and kind the upper nibble: mode 2 with kind 5 packs to 0x52.
        /// </summary>
        public PackedFlags(uUZ mode, CU7 kind)
        {
            this.mode = mode;
            this.kind = kind;
            this.packed = (byte)(((byte)mode) | ((byte)(((int)kind) << 4)));
        }

        internal PackedFlags(byte packed)
        {
            this.SetPacked(packed);
        }

        public byte GetPacked()
        {
            return this.packed;
        }

        /// <summary>
        /// kind is taken from bits 4-7 and mode from bits 0-1 only. Bits 2-3 are kept in packed but
        /// are not reflected in mode.
        /// </summary>
        public void SetPacked(byte value)
        {
            this.packed = value;
            this.kind = (CU7)(value >> 4);
            this.mode = (uUZ)(value & 3);
        }

        internal CU7 GetKind()
        {
            return this.kind;
        }

        internal uUZ GetMode()
        {
            return this.mode;
        }

        protected bool IsEqualTo(PackedFlags other)
        {
            return (((this.packed == other.packed) && (this.kind == other.kind)) && (this.mode == other.mode));
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other.GetType() != base.GetType())
            {
                return false;
            }
            return this.IsEqualTo((PackedFlags)other);
        }

        public override int GetHashCode()
        {
            int hash = ((this.packed.GetHashCode() * 397) ^ ((byte)this.kind));
            return ((hash * 397) ^ ((byte)this.mode));
        }
    }

/// <summary>
/// Forwards all I/O to inner and counts the bytes read and written. Seeking and SetLength leave the
/// counts unchanged.
/// </summary>
internal sealed class CountingStream : Stream
    {
        private Stream inner;
        private long written;
        private long read;

        public CountingStream(Stream inner)
        {
            this.inner = inner;
        }

        public long GetWrittenCount()
        {
            return this.written;
        }

        /// <summary>
        /// The count is reduced before it is checked, so a rollback larger than the total throws
        /// and leaves a negative count behind. A wrapped CountingStream receives the same rollback,
        /// which keeps nested counts in step.
        /// </summary>
        public void RollbackWritten(long count)
        {
            this.written -= count;
            if (this.written < 0)
            {
                throw new InvalidOperationException();
            }
            if (this.inner is CountingStream)
            {
                ((CountingStream)this.inner).RollbackWritten(count);
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int bytesRead = this.inner.Read(buffer, offset, count);
            this.read += bytesRead;
            return bytesRead;
        }

        /// <summary>
        /// The count is added only after the inner Write returns, so a failed write is not counted.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            this.inner.Write(buffer, offset, count);
            this.written += count;
        }

        public override bool CanRead
        {
            get
            {
                return this.inner.CanRead;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return this.inner.CanSeek;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return this.inner.CanWrite;
            }
        }

        public override void Flush()
        {
            this.inner.Flush();
        }

        public override long Length
        {
            get
            {
                return this.inner.Length;
            }
        }

        public override long Position
        {
            get
            {
                return this.inner.Position;
            }
            set
            {
                this.inner.Seek(value, SeekOrigin.Begin);
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return this.inner.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            this.inner.SetLength(value);
        }
    }

internal sealed class ShapeRecordReader : BlockReader3
    {
        public ShapeRecordReader()
        {
        }

        /// <summary>
        /// Reads two floats, and then sizeInfo.d() decides whether the payload is read as an
        /// extended payload or a classic block. The caller's entry is replaced by the new SizeInfo,
        /// and the method returns true whenever no exception is thrown.
        /// </summary>
        internal override bool ReadRecord(ref DirectoryEntry entry, Stream input)
        {
            SizeInfo sizeInfo = new SizeInfo(entry);
            BinaryReader binaryReader = new BinaryReader(input);
            sizeInfo.d(binaryReader.ReadSingle());
            sizeInfo.v(binaryReader.ReadSingle());
            if (sizeInfo.d())
            {
                sizeInfo.d((ReadItem)(ExtendedPayload)new ExtendedPayloadReader().QUyiFd(binaryReader));
            }
            else
            {
                sizeInfo.d((ReadItem)(ByteArray)new ClassicBlockReader().QUyiFd(binaryReader));
            }
            entry = sizeInfo;
            return true;
        }
    }

internal sealed class CompositeWriter : RecordWriter4
    {
        public CompositeWriter()
        {
        }

        /// <summary>
        /// The style's own data is written first and its title second; a reader must follow the
        /// same order.
        /// </summary>
        internal override void Write(BinaryWriter writer, Record2 record)
        {
            TextStyle2 style = (TextStyle2)record;
            new RecordWriter5().Write(writer, style);
            new RecordWriter2().Write(writer, style.GetTitle());
        }
    }
