/*
 * Gathers largely independent pieces of a graphics and document format library. The largest piece,
 * QuantizerTuner, scores candidate filter levels for 4 measure sets. AccumulateCosts filters a
 * pixel block at several levels around the current one and adds a windowed structural-similarity
 * score for each level into a 4-by-64 cost table taken from the decoder's source. TuneQuantizers
 * then picks, for each set, the level whose total beats the unfiltered score; when no table
 * exists, it raises levels from a lookup table instead. The rest are small format helpers: shape
 * transform and cloning, lazy chunk decoding, blend-color binary I/O, keyword property
 * descriptors, formula parser callbacks, pen defaults, a Lanczos kernel and a 2-by-2 averaging
 * downsampler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;

class QuantizerTuner
{
    /// <summary>
    /// Supplies the shared byte buffer (GetCtxC), the line, mid and top offsets into it, and the
    /// source whose measure sets get tuned.
    /// </summary>
    private readonly BlockDecoder decoder;
    /// <summary>
    /// Stored once at construction. Rows are measure-set indexes 0..3; column 0 holds the
    /// unfiltered score and columns 1..63 the score of each filter level. A null table disables
    /// accumulation and sends TuneQuantizers to its table-based branch.
    /// </summary>
    private readonly double[][] costs;

    public QuantizerTuner(BlockDecoder blockDecoder)
    {
        this.decoder = blockDecoder;
        this.costs = blockDecoder.GetSource().cpgp();
    }

    /// <summary>
    /// For each of the 4 sets, picks the level 1..63 with the highest score, but only one that
    /// beats column 0 by more than a factor of 1.00001; if none does, level 0 is stored. The strict
    /// comparison keeps the lowest index on ties. Example: row [10, 9, 10.5, 10.5] gives threshold
    /// 10.0001, so index 2 wins.
    /// </summary>
    public void TuneQuantizers()
    {
        int num;
        MeasureSet measureSet;
        if (this.costs != null)
        {
            for (num = 0; num < 4; num++)
            {
                int num2 = 0;
                double num3 = 1.00001 * this.costs[num][0];
                for (int i = 1; i < 64; i++)
                {
                    double num4 = this.costs[num][i];
                    if (num4 > num3)
                    {
                        num3 = num4;
                        num2 = i;
                    }
                }
                this.decoder.GetSource().cpgy()[num].SetCounter04(num2);
            }
        }
        else
        {
            // The table-based path runs only when cpgx() is positive; otherwise no level changes.
            if (this.decoder.GetSource().cpgx() > 0)
            {
                int num5 = 0;
                for (int j = 0; j < 4; j++)
                {
                    measureSet = this.decoder.GetSource().cpgy()[j];
                    // Counter 05 times ckxb()[1], divided by 8 through the shift; e.g. 20 and 12
                    // give 240 >> 3 = 30, used as the table column.
                    int num6 = measureSet.GetCounter05() * measureSet.GetSecondList().ckxb()[1] >> 3;
                    int num7 = LookupCost(this.decoder.GetSource().cpfv().axcd(), num6);
                    // Levels only go up here: an existing counter 04 larger than the table value
                    // is kept.
                    if (num7 > measureSet.GetCounter04())
                    {
                        measureSet.SetCounter04(num7);
                    }
                    if (num5 < measureSet.GetCounter04())
                    {
                        num5 = measureSet.GetCounter04();
                    }
                }
                // num5 is the largest counter 04 across the 4 sets after raising.
                this.decoder.GetSource().cpfv().axcc((byte)num5);
            }
        }
    }

    /// <summary>
    /// Columns above 63 read entry 63; e.g. 30 reads entry 30 and 90 reads entry 63. The row is
    /// used as given.
    /// </summary>
    public static int LookupCost(int row, int column)
    {
        int num = column < 64 ? column : 63;
        return CodecTables.adhs[row][num];
    }

    /// <summary>
    /// Zeroes all 4 by 64 scores so a new round of AccumulateCosts starts from nothing; does
    /// nothing when there is no table.
    /// </summary>
    public void ResetCosts()
    {
        if (this.costs != null)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 64; j++)
                {
                    this.costs[i][j] = 0d;
                }
            }
        }
    }

    /// <summary>
    /// Scores the current block once unfiltered and once per candidate level near the set's current
    /// level, adding each score into that set's row. The state at the decoder's aux position
    /// selects the row through Flags().
    /// </summary>
    public void AccumulateCosts()
    {
        int num, num2, num3;
        EncoderState2 state = this.decoder.GetSource().cpgf()[this.decoder.GetAuxPos()];
        num = state.Flags();
        int num4, num5;
        int num6 = this.decoder.GetSource().cpgy()[num].GetCounter04();
        num4 = -this.decoder.GetSource().cpgy()[num].GetCounter03();
        num5 = this.decoder.GetSource().cpgy()[num].GetCounter03();
        // Candidates run from counter 04 minus counter 03 to counter 04 plus counter 03, stepping
        // 4 when the span is at least 4, else 1. Example: counter 04 = 20 and counter 03 = 2 give
        // span 4 and levels 18 and 22; counter 03 = 1 gives 19, 20 and 21.
        int num7 = num5 - num4 >= 4 ? 4 : 1;
        if (this.costs == null)
        {
            return;
        }
        // Blocks whose state reports last index 1 while enabled are left out of the scores.
        if (state.LastIndex() == 1 && state.Enabled())
        {
            return;
        }
        // Column 0 compares the line area with the unfiltered copy at the mid offset, giving the
        // baseline each filtered level must beat.
        this.costs[num][0] += this.ComputeSimilarity(this.decoder.GetCtxC(), this.decoder.GetLineOffset(), this.decoder.GetCtxC(), this.decoder.GetMidOffset());
        for (num2 = num4; num2 <= num5; num2 += num7)
        {
            num3 = num6 + num2;
            // Levels outside 1..63 are skipped, which keeps row indexes in bounds.
            if (num3 > 0 && num3 < 64)
            {
                // FilterBlock overwrites the top area with a filtered copy, so it must run right
                // before this level's score is read.
                this.FilterBlock(num3);
                this.costs[num][num3] += this.ComputeSimilarity(this.decoder.GetCtxC(), this.decoder.GetLineOffset(), this.decoder.GetCtxC(), this.decoder.GetTopOffset());
            }
        }
    }

    /// <summary>
    /// Rebuilds the top area from the mid area and filters it in place at the given level. The
    /// strength passed to the kernels is 2 * level + cphf(level); e.g. level 20 with cphf 3 gives
    /// 43.
    /// </summary>
    private void FilterBlock(int level)
    {
        int num;
        int num2 = this.decoder.GetSource().cphf(level);
        num = 2 * level + num2;
        int num3 = this.decoder.GetTopOffset();
        int num4;
        // The top area uses stride 32: a 16-wide block at column 0 and two 8-wide blocks at
        // columns 16 and 24 in the same rows, matching the regions ComputeSimilarity reads.
        int num5 = this.decoder.GetTopOffset() + 16;
        int num6 = this.decoder.GetTopOffset() + 24;
        // 512 bytes is 16 rows of stride 32, so the copy restores all three blocks before
        // filtering; without it, filtering would compound across levels.
        Array.Copy(this.decoder.GetCtxC(), this.decoder.GetMidOffset(), this.decoder.GetCtxC(), num3, 512);
        if (this.decoder.GetSource().cpfv().axbz())
        {
            PredictionKernels.axcn(this.decoder.GetCtxC(), num3, 32, num);
            PredictionKernels.axcu(this.decoder.GetCtxC(), num3, 32, num);
        }
        else
        {
            // Mode grows with level: 0 below 15, 1 for 15 to 39, 2 from 40 up; e.g. level 20 gives
            // 1.
            num4 = level >= 40 ? 2 : level >= 15 ? 1 : 0;
            PredictionKernels.axck((IList<byte>)this.decoder.GetCtxC(), num3, 32, num, num2, num4);
            PredictionKernels.axcm(this.decoder.GetCtxC(), this.decoder.GetCtxC(), num5, num6, 32, num, num2, num4);
            PredictionKernels.axcr(this.decoder.GetCtxC(), num3, 32, num, num2, num4);
            PredictionKernels.axct(this.decoder.GetCtxC(), this.decoder.GetCtxC(), num5, num6, 32, num, num2, num4);
        }
    }

    /// <summary>
    /// Sums 7-by-7 window statistics over all three blocks into one accumulator and converts it to
    /// a single score. In the 16-by-16 block, centers 3..12 keep every window whole (3 spans 0..6,
    /// 12 spans 9..15). In each 8-by-8 block, centers 1..6 give windows clipped at the edges; e.g.
    /// center 1 covers 0..4.
    /// </summary>
    private double ComputeSimilarity(byte[] first, int firstOffset, byte[] second, int secondOffset)
    {
        AffineMatrix3 stats;
        stats = default(AffineMatrix3);
        int column = 3;
        int row;
        for (; column < 13; column++)
        {
            row = 3;
            for (; row < 13; row++)
            {
                this.AccumulateWindow(first, firstOffset, 32, second, secondOffset, 32, column, row, 16, 16, ref stats);
            }
        }
        column = 1;
        for (; column < 7; column++)
        {
            row = 1;
            for (; row < 7; row++)
            {
                this.AccumulateWindow(first, firstOffset + 16, 32, second, secondOffset + 16, 32, column, row, 8, 8, ref stats);
                this.AccumulateWindow(first, firstOffset + 24, 32, second, secondOffset + 24, 32, column, row, 8, 8, ref stats);
            }
        }
        return this.GetSimilarity(stats);
    }

    /// <summary>
    /// Clips a 7-by-7 window around the center to the width-by-height block, then adds the count,
    /// sums, squares and cross products of the paired pixels. The accumulator fields are used by
    /// position, not by their names: ScaleX counts pixels, ShearY and ShearX sum first and second,
    /// ScaleY and OffsetY sum their squares, and OffsetX sums their products.
    /// </summary>
    private void AccumulateWindow(byte[] first, int firstOffset, int firstStride, byte[] second, int secondOffset, int secondStride, int centerX, int centerY, int width, int height, ref AffineMatrix3 stats)
    {
        int x, value1, value2;
        int yMin = centerY - 3 < 0 ? 0 : centerY - 3;
        int y;
        int yMax = centerY + 3 > height - 1 ? height - 1 : centerY + 3;
        int xMin = centerX - 3 < 0 ? 0 : centerX - 3;
        int xMax = centerX + 3 > width - 1 ? width - 1 : centerX + 3;
        // Offsets move to the first clipped row; x is added per pixel because only rows are
        // advanced.
        firstOffset += yMin * firstStride;
        secondOffset += yMin * secondStride;
        for (y = yMin; y <= yMax; y++)
        {
            for (x = xMin; x <= xMax; x++)
            {
                value1 = first[firstOffset + x];
                value2 = second[secondOffset + x];
                stats.ScaleX++;
                stats.ShearY += value1;
                stats.ShearX += value2;
                stats.ScaleY += value1 * value1;
                stats.OffsetX += value1 * value2;
                stats.OffsetY += value2 * value2;
            }

            firstOffset += firstStride;
            secondOffset += secondStride;
        }
    }

    /// <summary>
    /// Computes a structural-similarity score from raw sums without dividing by the count. Every
    /// mean-based term, the two constants included, is multiplied by the count squared, so the
    /// ratio matches the mean-based form. Larger values mean closer agreement, and identical inputs
    /// give 1.
    /// </summary>
    private double GetSimilarity(AffineMatrix3 stats)
    {
        double varianceX, varianceY;
        double meanXSquared = stats.ShearY * stats.ShearY;
        double meanYSquared = stats.ShearX * stats.ShearX;
        double meanXY = stats.ShearY * stats.ShearX;
        double countSquared = stats.ScaleX * stats.ScaleX;
        varianceX = stats.ScaleY * stats.ScaleX - meanXSquared;
        varianceY = stats.OffsetY * stats.ScaleX - meanYSquared;
        double c1, c2, denominator;
        double covariance = stats.OffsetX * stats.ScaleX - meanXY;
        // Negative variance terms are clamped to zero before use.
        if (varianceX < 0d)
        {
            varianceX = 0d;
        }
        if (varianceY < 0d)
        {
            varianceY = 0d;
        }
        c1 = 6.5025 * countSquared;
        c2 = 58.5225 * countSquared;
        double numerator = (2d * meanXY + c1) * (2d * covariance + c2);
        denominator = (meanXSquared + meanYSquared + c1) * (varianceX + varianceY + c2);
        // A zero denominator returns a tiny positive score instead of dividing.
        if (denominator == 0d)
        {
            return 1e-11;
        }
        return numerator / denominator;
    }
}

/// <summary>
/// Polyline shape whose position and vertex array follow transformations together.
/// </summary>
class PolylineObject : BrushOperationBase
{
    private SelneNo.FileFormats.Cdr.Types.PointD[] points;
    private int flags;

    public SelneNo.FileFormats.Cdr.Types.PointD[] GetPoints()
    {
        return points;
    }

    public void SetPoints(SelneNo.FileFormats.Cdr.Types.PointD[] value)
    {
        points = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    /// <summary>
    /// Transforms the position, then each vertex through cthf; a null vertex array leaves only the
    /// position changed.
    /// </summary>
    public override void ApplyRecord(TransformMatrix matrix)
    {
        position.cthf(matrix);
        if (GetPoints() == null)
        {
            return;
        }
        int num = 0;
        while (num < GetPoints().Length)
        {
            GetPoints()[num].cthf(matrix);
            num++;
        }
    }

    /// <summary>
    /// Copies position and flags and gives the clone its own vertex array, so replacing an element
    /// in one array does not affect the other; a null array stays null.
    /// </summary>
    public override BrushOperationBase Clone()
    {
        PolylineObject polyline = new PolylineObject();
        polyline.SetPosition(GetPosition());
        polyline.SetFlags(GetFlags());
        if (GetPoints() != null)
        {
            polyline.SetPoints(new SelneNo.FileFormats.Cdr.Types.PointD[GetPoints().Length]);
            for (int i = 0; i < polyline.GetPoints().Length; i++)
            {
                polyline.GetPoints()[i] = GetPoints()[i];
            }
        }
        return polyline;
    }
}

class RectangleXmlReader : OdStyledObjectLoader
{
    /// <summary>
    /// Skips silently when the owner is not a rectangle or there is no style node; otherwise the
    /// float attribute is multiplied by 39.4 before being stored as the corner radius.
    /// </summary>
    protected override void ApplyNodeAttributes(OdContentLoader context, SelneNo.FileFormats.OpenDocument.OdObject ownerObject, System.Xml.XmlNode xmlStyles)
    {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdRectangle rectangle = ownerObject as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdRectangle;
        if (rectangle == null)
        {
            return;
        }
        if (xmlStyles == null)
        {
            return;
        }

        rectangle.CornerRadius = SvgTransformParser.ReadFloatAttribute(xmlStyles.Attributes, StringDecoder.DecodeString(312968468), StringDecoder.DecodeString(312695355)) * 39.4f;
    }
}

/// <summary>
/// Factory for the TIFF byte data type, passing the type code through unchanged.
/// </summary>
class TiffByteTypeCreator : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(ushort typeCode)
    {
        return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffByteType(typeCode);
    }
}

/// <summary>
/// Chunk whose body is not decoded during parsing; only its stream position is kept, and the image
/// is decoded on first access.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
class ForegroundImageBlock : DjvuChunk
{
    [JsonProperty]
    private long dataLocation;
    [JsonProperty]
    private YCbCrSliceCodec foregroundImage;

    [System.Runtime.CompilerServices.SpecialName]
    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.FG44;
    }

    /// <summary>
    /// Decodes from the saved position on the first call and caches the result; later calls return
    /// the cached instance.
    /// </summary>
    public YCbCrSliceCodec GetForegroundImage()
    {
        if (this.foregroundImage == null)
        {
            this.foregroundImage = this.LoadForegroundImage();
        }
        return foregroundImage;
    }

    /// <summary>
    /// Calls the getter first, so an image not yet decoded is decoded before the comparison; the
    /// field changes only when a different instance is given. A stored null makes the next get
    /// decode again.
    /// </summary>
    public void SetForegroundImage(YCbCrSliceCodec value)
    {
        if ((object)GetForegroundImage() != (object)value)
        {
            foregroundImage = value;
        }
    }

    protected override void ParseBody(SerializableBinaryReader reader)
    {
        // Records where the body starts, then skips its length so the reader lands after the
        // chunk.
        dataLocation = reader.CurrentPosition();
        reader.SeekTo(reader.CurrentPosition() + this.GetLength());
    }

    private YCbCrSliceCodec LoadForegroundImage()
    {
        YCbCrSliceCodec result;
        // Reads a separate segment of exactly the chunk length at the saved position; the segment
        // reader is disposed after the slice is read.
        using (SerializableBinaryReader reader = this.GetReader().ReadSegmentAt(dataLocation, this.GetLength()))
        {
            YCbCrSliceCodec img = new YCbCrSliceCodec();
            img.ReadSlice(reader);
            result = img;
        }
        return result;
    }
}

class WmfPaintRegionHandler : WmfRecordHandler
{
    /// <summary>
    /// Rejects any record other than a paint region with an ArgumentException naming both types.
    /// Otherwise it converts the region referenced by RegionIndex through the context and hands the
    /// result to byai on the object the context returns.
    /// </summary>
    public override void Apply(SelneNo.FileFormats.Wmf.Objects.WmfObject entity, bool isCreatedObject, IPositionable context)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfPaintRegion o = entity as SelneNo.FileFormats.Wmf.Objects.WmfPaintRegion;
        if (!(entity is SelneNo.FileFormats.Wmf.Objects.WmfPaintRegion))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + entity.GetType().Name);
        }

        SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionData dataItem = RegionConverter3.ConvertRegion(o.RegionIndex, context);
        context.__n5494c4c189119ddac4bbeb55().byai(dataItem);
    }
}

/// <summary>
/// Holds one LabelState, exposed both typed and through private object-based accessors.
/// </summary>
class ObjectHolder : ElementContainer
{
    private LabelState labelState;

    public LabelState GetObject()
    {
        return labelState;
    }

    public void SetObject(LabelState value)
    {
        labelState = value;
    }

    private object GetValueObject()
    {
        return GetObject();
    }

    /// <summary>
    /// The cast throws InvalidCastException for a value of another type; null passes through.
    /// </summary>
    private void SetValueObject(object value)
    {
        SetObject((LabelState)value);
    }
}

/// <summary>
/// Reads and writes EMF+ blend colors as one count followed by a positions array and a colors
/// array, both of that length.
/// </summary>
static class BlendColorsSerializer
{
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendColors ReadBlendColors(BinaryReader br)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendColors anEmfPlusBlendColors = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendColors();
        int length = br.ReadInt32();
        // A negative count ends reading with EndOfStreamException.
        if (length < 0)
        {
            throw new EndOfStreamException();
        }
        Stream stream = br.BaseStream;
        // On seekable streams, a count whose count-times-4 bytes exceeds what remains also throws
        // before anything is allocated; the long multiplication keeps large counts such as
        // 600,000,000 from overflowing int.
        if (stream.CanSeek && (long)length * sizeof(int) > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }
        anEmfPlusBlendColors.BlendPositions = AlignmentHelper.anfm(length, br);
        anEmfPlusBlendColors.BlendArgb32Colors = BinaryIntIO.ReadIntArray(length, br);
        return anEmfPlusBlendColors;
    }

    /// <summary>
    /// Writes the count from BlendPositions only, so BlendArgb32Colors must have the same length
    /// for ReadBlendColors to read the data back.
    /// </summary>
    public static void WriteBlendColors(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendColors records, BinaryWriter bw)
    {
        bw.Write(records.BlendPositions.Length);
        AlignmentHelper.anfn(records.BlendPositions, bw);
        BinaryIntIO.WriteIntArray(records.BlendArgb32Colors, bw);
    }
}

/// <summary>
/// TIFF frame whose raw data is served through a JPEG loader built from the frame on first request.
/// </summary>
class PartialRawTiffImage : TiffTileReader2
{
    private readonly SelneNo.RawDataSettings rawDataSettings;
    private readonly SelneNo.IPartialRawDataLoader partialRawDataLoader;
    private JpegFromTiffLoader jpegLoader;

    public PartialRawTiffImage(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, long ifdOffset, TiffImageFrame frame, SelneNo.RawDataSettings rawDataSettings, SelneNo.IPartialRawDataLoader partialRawDataLoader)
        : base(reader, ifdOffset, frame)
    {
        this.rawDataSettings = rawDataSettings;
        this.partialRawDataLoader = partialRawDataLoader;
    }

    public override void __ncde202f9ef21f9d6f31775b1(SelneNo.Rectangle rectangle)
    {
        // The loader is created once and reused for every later rectangle.
        if (jpegLoader == null)
        {
            jpegLoader = JpegFromTiffLoader.LoadFromTiff(FrameInfo, Reader, StreamOffset);
        }

        jpegLoader.GetJpegImage().LoadRawData(rectangle, rawDataSettings, partialRawDataLoader);
    }

    /// <summary>
    /// Fixed at 4 bytes per sample regardless of the frame.
    /// </summary>
    public override ulong GetBytesPerSample()
    {
        return 4ul;
    }

    /// <summary>
    /// Disposes the loader and clears the field before base cleanup; a frame that never loaded data
    /// has nothing to dispose.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (jpegLoader != null)
        {
            jpegLoader.Dispose();
            jpegLoader = null;
        }

        base.ReleaseManagedResources();
    }
}

/// <summary>
/// Lanczos kernel with a support radius of 3.
/// </summary>
class LanczosKernel : IScaleFunction
{
    /// <inheritdoc />
    [System.Runtime.CompilerServices.SpecialName]
    public double GetValue()
    {
        return 3d;
    }

    /// <inheritdoc />
    public double Transform(double scale)
    {
        // The kernel is symmetric, so negative distances are mirrored.
        if (scale < 0d)
        {
            scale = -scale;
        }

        // Inside the radius the value is sinc(x) times sinc(x/3); e.g. x = 1.5 gives -0.2122 times
        // 0.6366, about -0.135. At 3 or beyond the result is 0.
        if (scale < 3d)
        {
            return Sinc(scale) * Sinc(scale / 3d);
        }

        return 0d;
    }

    /// <summary>
    /// Normalized sinc, sin(pi x)/(pi x); the zero case returns its limit 1 instead of dividing 0
    /// by 0. At nonzero integers, such as x = 1, it gives 0.
    /// </summary>
    private double Sinc(double value)
    {
        if (value == 0d)
        {
            return 1d;
        }
        value *= 3.141592653589793;
        return System.Math.Sin(value) / value;
    }
}

/// <summary>
/// Descriptor of the fit property: maps 4 keywords to catalog values, rejects empty values and
/// defaults to bvkg, the value of the first keyword.
/// </summary>
class FitOptionDescriptor : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    /// <summary>
    /// Filled once by the static constructor and shared by all instances.
    /// </summary>
    static FitOptionDescriptor()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312696391), ValueCatalog.StandardProperties.bvkg);
        lookup.ceqf(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.bvnb);
        lookup.ceqf(StringDecoder.DecodeString(312696410), ValueCatalog.StandardProperties.bvuk);
        lookup.ceqf(StringDecoder.DecodeString(312696401), ValueCatalog.StandardProperties.bvul);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312675752);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.Fit;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    /// <inheritdoc />
    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvkg;
    }

    /// <inheritdoc />
    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}

/// <summary>
/// List-valued property value whose items keep insertion order.
/// </summary>
class OptionList : ValueBase, IEnumerable<ValueBase>, IEnumerable, IIndexedCollection
{
    private List<ValueBase> __items;

    public OptionList()
        : base(2)
    {
        this.__items = new List<ValueBase>();
    }

    /// <summary>
    /// Copies the given items into a new list, so later changes to the argument do not affect this
    /// value.
    /// </summary>
    public OptionList(IList<ValueBase> items)
        : base(2)
    {
        this.__items = new List<ValueBase>(items);
    }

    public OptionList(params ValueBase[] items)
        : base(2)
    {
        this.__items = new List<ValueBase>(items);
    }

    /// <summary>
    /// Joins each item's display string with single spaces; e.g. items showing "a" and "b" give "a
    /// b", and an empty list gives an empty string.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string ToDisplayString()
    {
        StringBuilder stringBuilder = new StringBuilder();

        if (Count() > 0)
        {
            stringBuilder.Append(this[0].ToDisplayString());
        }

        for (int i = 1; i < Count(); i++)
        {
            stringBuilder.Append(' ');
            stringBuilder.Append(__items[i].ToDisplayString());
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Always throws CodedException with code 15, so a list value cannot be set from text.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override void AssignText(string serializableValue)
    {
        throw new CodedException((ushort)15);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int Count()
    {
        return this.__items.Count;
    }

    [IndexerName("Item")]
    public ValueBase this[int index]
    {
        get
        {
            return this.__items[index];
        }
    }

    public IEnumerator<ValueBase> GetEnumerator()
    {
        return this.__items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Only code in the same assembly can add items; the indexer is read-only.
    /// </summary>
    internal void Add(ValueBase value)
    {
        this.__items.Add(value);
    }
}

/// <summary>
/// Evaluates expressions with one shared parser that resolves one named constant and a fixed set of
/// functions through the two callbacks below.
/// </summary>
static class FormulaEvaluator
{
    private static readonly FloatParser parser;

    /// <summary>
    /// Callbacks are attached once, and every Evaluate call uses the same parser instance.
    /// </summary>
    static FormulaEvaluator()
    {
        parser = new FloatParser();
        parser.annr(new FloatParser.des(ResolveVariable));
        parser.annt(new FloatParser.der(ResolveFunction));
    }

    internal static double Evaluate(string expression)
    {
        return parser.annx(expression);
    }

    /// <summary>
    /// Names are compared ignoring case; the one recognized name yields pi, and any other marks the
    /// variable as unknown.
    /// </summary>
    private static void ResolveVariable(object sender, ValueEventArgs2 e)
    {
        if (string.Compare(e.GetLabel(), StringDecoder.DecodeString(312654507), true) != 0)
        {
            e.SetKind(ValueKind4.UnknownVariable);
            return;
        }
        e.SetAmount(3.141592653589793);
    }

    /// <summary>
    /// Dispatches by case-insensitive name to Abs, Pow, Round, Sqrt, Cos, Sin, Atan2 or a
    /// three-argument select. Each checks its argument count first and reports WrongParameterCount
    /// on a mismatch; any other name reports UnknownFunction.
    /// </summary>
    private static void ResolveFunction(object sender, PropertyValueArgs e)
    {
        if (string.Compare(e.GetLabel(), StringDecoder.DecodeString(312646942), true) == 0)
        {
            if (e.GetValues().Count == 1)
                e.SetAmount(Math.Abs(e.GetValues()[0]));
            else
                e.SetSource(hib.WrongParameterCount);
        }
        else if (string.Compare(e.GetLabel(), StringDecoder.DecodeString(312534450), true) == 0)
        {
            if (e.GetValues().Count == 2)
                e.SetAmount(Math.Pow(e.GetValues()[0], e.GetValues()[1]));
            else
                e.SetSource(hib.WrongParameterCount);
        }
        else if (string.Compare(e.GetLabel(), StringDecoder.DecodeString(312695691), true) == 0)
        {
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            if (e.GetValues().Count != 1)
                e.SetSource(hib.WrongParameterCount);
            else
                e.SetAmount(Math.Round(e.GetValues()[0]));
        }
        else if (string.Compare(e.GetLabel(), StringDecoder.DecodeString(312646865), true) == 0)
        {
            if (e.GetValues().Count != 1)
                e.SetSource(hib.WrongParameterCount);
            else
                e.SetAmount(Math.Sqrt(e.GetValues()[0]));
        }
        else if (string.Compare(e.GetLabel(), StringDecoder.DecodeString(312534344), true) == 0)
        {
            if (e.GetValues().Count != 1)
                e.SetSource(hib.WrongParameterCount);
            else
                e.SetAmount(Math.Cos(e.GetValues()[0]));
        }
        else if (string.Compare(e.GetLabel(), StringDecoder.DecodeString(312534366), true) == 0)
        {
            if (e.GetValues().Count != 1)
                e.SetSource(hib.WrongParameterCount);
            else
                e.SetAmount(Math.Sin(e.GetValues()[0]));
        }
        else if (string.Compare(e.GetLabel(), StringDecoder.DecodeString(312534356), true) == 0)
        {
            // Atan2 takes the first argument as y and the second as x.
            if (e.GetValues().Count != 2)
                e.SetSource(hib.WrongParameterCount);
            else
                e.SetAmount(Math.Atan2(e.GetValues()[0], e.GetValues()[1]));
        }
        else if (string.Compare(e.GetLabel(), StringDecoder.DecodeString(312534376), true) == 0)
        {
            // A nonzero first argument returns the second, and zero returns the third; e.g. (0, 5,
            // 7) gives 7.
            if (e.GetValues().Count != 3)
                e.SetSource(hib.WrongParameterCount);
            else
                e.SetAmount((e.GetValues()[0] != 0) ? e.GetValues()[1] : e.GetValues()[2]);
        }
        else
        {
            e.SetSource(hib.UnknownFunction);
        }
    }
}

/// <summary>
/// Descriptor of the clear property: 4 keywords, empty values rejected, and default bvjh, the value
/// of the first keyword.
/// </summary>
class ClearOptionDescriptor : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static ClearOptionDescriptor()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
        lookup.ceqf(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.bvjl);
        lookup.ceqf(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.bvjp);
        lookup.ceqf(StringDecoder.DecodeString(312694978), ValueCatalog.StandardProperties.bvou);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312701539);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.Clear;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    /// <inheritdoc />
    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvjh;
    }

    /// <inheritdoc />
    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}

/// <summary>
/// Base for text operators that carry a count and x and y scales; the constructor takes its text
/// from the context's operands through amvy.
/// </summary>
abstract class ScaledOperation : TextOperatorBase
{
    protected int count;
    protected float scaleX;
    protected float scaleY;

    protected ScaledOperation(PostScriptContext context)
        : base(context)
    {
        SetText(context.Operands.amvy());
    }
}

/// <summary>
/// Stroke settings in which only the marked properties are serialized.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
class PenSettings
{
    private DashPattern __dash;
    private LineCap __lineCap;
    private LineJoin __lineJoin;
    private float __lineWidth;
    private double __flatness;
    private float __miterLimit;

    /// <summary>
    /// Newtonsoft calls this before filling properties, so any property absent from the JSON keeps
    /// the default set here; LineWidth gets no default and stays 0.
    /// </summary>
    [JsonConstructor]
    public PenSettings()
    {
        this.Dash = new DashPattern();
        this.LineCap = LineCap.Flat;
        this.LineJoin = LineJoin.Miter;
        this.Flatness = 1d;
        this.MiterLimit = 10f;
    }

    [JsonProperty]
    public DashPattern Dash
    {
        get { return __dash; }
        set { __dash = value; }
    }

    [JsonProperty]
    public LineCap LineCap
    {
        get { return __lineCap; }
        set { __lineCap = value; }
    }

    [JsonProperty]
    public LineJoin LineJoin
    {
        get { return __lineJoin; }
        set { __lineJoin = value; }
    }

    [JsonProperty]
    public float LineWidth
    {
        get { return __lineWidth; }
        set { __lineWidth = value; }
    }

    [JsonProperty]
    public double Flatness
    {
        get { return __flatness; }
        set { __flatness = value; }
    }

    [JsonProperty]
    public float MiterLimit
    {
        get { return __miterLimit; }
        set { __miterLimit = value; }
    }

    /// <summary>
    /// Deep-copies the dash pattern through Copy and keeps a null dash null; the other settings are
    /// values and are assigned directly.
    /// </summary>
    public PenSettings Clone()
    {
        PenSettings result = new PenSettings();
        result.Dash = Dash == null ? null : Dash.Copy();
        result.LineCap = LineCap;
        result.LineJoin = LineJoin;
        result.LineWidth = LineWidth;
        result.Flatness = Flatness;
        result.MiterLimit = MiterLimit;
        return result;
    }
}

/// <summary>
/// Factory for the TIFF signed short data type, passing the type code through unchanged.
/// </summary>
class TiffSignedShortTagCreator : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(ushort typeCode)
    {
        return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSShortType(typeCode);
    }
}

/// <summary>
/// Halves an image in both directions by averaging 2-by-2 blocks.
/// </summary>
class Downsampler : IJpegCodec
{
    /// <summary>
    /// The output is square, with side src_image.Length / 2 taken from the row count, so each
    /// source row needs at least twice that many values. With an odd row count, the last row is
    /// ignored.
    /// </summary>
    public short[][] Downsample(short[][] src_image)
    {
        int src_row, dest_col, dest_row, dest_alternate;
        short[][] dest_image = new short[src_image.Length / 2][];

        src_row = 0;
        for (dest_row = 0; dest_row < src_image.Length / 2; dest_row++)
        {
            dest_image[dest_row] = new short[src_image.Length / 2];
            dest_alternate = 1;
            dest_col = 0;
            for (int col = 0; col < src_image.Length / 2; col++)
            {
                // Adds a bias that alternates between 1 and 2 across columns before the shift
                // divides by 4, so ties round down in even columns and up in odd ones. Example:
                // 10, 11, 12 and 13 sum to 46, giving 47 >> 2 = 11 in column 0 but 48 >> 2 = 12 in
                // column 1.
                dest_image[dest_row][col] = (short)((src_image[src_row][dest_col]
                    + src_image[src_row][dest_col + 1]
                    + src_image[src_row + 1][dest_col]
                    + src_image[src_row + 1][dest_col + 1]
                    + dest_alternate) >> 2);
                // XOR with 3 switches 1 to 2 and 2 to 1.
                dest_alternate ^= 3;
                dest_col += 2;
            }
            src_row += 2;
        }

        return dest_image;
    }
}
