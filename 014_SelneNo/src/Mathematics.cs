/*
 * Holds several small unrelated helpers for an imaging and rendering program; the largest,
 * FrameReconstructor, copies decoded luma and chroma planes and can overlay synthesized film-grain
 * noise on them. Film grain runs as a fixed chain: seed a 16-bit shift-register generator, build
 * autoregressive grain templates, fill a per-plane scaling table, then tile random template
 * windows over the frame in stripes of blocks and blend their seams. BlockSink picks an
 * enumeration processor from the concrete source type. RectanglePointEnumerator walks a rectangle
 * row by row, and the remaining classes hold margins and items, rotate a page transform, pack
 * bytes into ints or read a 13-byte header chunk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Png;

/// <summary>
/// Acts as its own enumerable and enumerator over buffer regions, so GetEnumerator hands back this
/// same instance and only one walk can be active at a time; the real work is delegated to the
/// processor built in the constructor.
/// </summary>
internal sealed class BlockSink<T> : IEnumerable<BufferRegion<T>>, IEnumerator<BufferRegion<T>>
{
    public readonly Rectangle Bounds;

    public readonly long StartOffset;

    public readonly long EndOffset;

    public readonly bool IsMultipleReaders;

    public readonly bool IsInterleaved;

    public readonly bool IsFullRange;

    private readonly TypedRenderBase<T> processor;

    private BufferRegion<T> current;

    /// <summary>
    /// The index range and both flags are stored before the processor is created, because each
    /// processor receives this sink and IsFullRange is already used when choosing one.
    /// </summary>
    public BlockSink(IList<T> source, Rectangle roi, long indexStart, long indexEnd, bool isMultipleReaders, bool isMultipleWriters)
    {
        Bounds = roi;
        StartOffset = indexStart;
        EndOffset = indexEnd;
        IsMultipleReaders = isMultipleReaders;
        IsInterleaved = isMultipleWriters;
        // True only when the range covers the whole list, for example 0 to 100 on a 100-element
        // source.
        IsFullRange = indexStart == 0 && indexEnd == source.Count;
        // Arrays get one processor kind; a BlockSource gets a row-strided processor for the full
        // range or a pixel accessor for a partial range; any other list type throws
        // NotSupportedException naming its type.
        if (source is T[])
            processor = new ArraySegmentEnumerator<T>((T[])source, this);
        else if (source is BlockSource<T>)
            processor = IsFullRange ?
                (TypedRenderBase<T>)new RowStridedSource<T>((BlockSource<T>)source, this) :
                new ArrayPixelAccessor<T>((BlockSource<T>)source, this);
        else
            throw new NotSupportedException(String.Format(StringTable.GetString(1522789770), source.GetType()));
    }

    object IEnumerator.Current
    {
        get { return Current; }
    }

    public BufferRegion<T> Current
    {
        get { return current; }
    }

    public void SetCurrent(BufferRegion<T> value)
    {
        current = value;
    }

    /// <summary>
    /// Returns the sink itself rather than a fresh enumerator, so enumerating twice shares one
    /// position and one processor.
    /// </summary>
    public IEnumerator<BufferRegion<T>> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this;
    }

    /// <summary>
    /// Advancing is delegated entirely to the processor's CanProcess result; Current holds whatever
    /// region was last passed to SetCurrent.
    /// </summary>
    public bool MoveNext()
    {
        return processor.CanProcess();
    }

    /// <summary>
    /// Reset does not rewind a position here; it runs the processor's Process step.
    /// </summary>
    public void Reset()
    {
        processor.Process();
    }

    /// <summary>
    /// Disposing the sink disposes its processor, so it must come after enumeration ends.
    /// </summary>
    public void Dispose()
    {
        processor.Dispose();
    }
}

/// <summary>
/// Yields every integer point of a normalized rectangle in row-major order, X varying fastest, with
/// Current built from the x and y fields through GetIndex and GetCount.
/// </summary>
internal sealed class RectanglePointEnumerator : IPointEnumerator, IEnumerator<Point>
{
    private readonly Rectangle rectangle;
    private readonly bool isEmpty;
    private int x;
    private int y;

    /// <summary>
    /// The rectangle is normalized before being stored, so the Right and Bottom bounds used later
    /// come from the normalized form. Reset runs before isEmpty is set, which is fine because Reset
    /// only reads the rectangle.
    /// </summary>
    public RectanglePointEnumerator(Rectangle rectangle)
    {
        rectangle.Normalize();
        this.rectangle = rectangle;
        Reset();
        isEmpty = this.rectangle.Width == 0 || this.rectangle.Height == 0;
    }

    public Point Current
    {
        get
        {
            return new Point(GetIndex(),
                GetCount());
        }
    }

    object IEnumerator.Current
    {
        get { return Current; }
    }

    public int GetIndex()
    {
        return x;
    }

    private void SetIndex(
        int value)
    {
        x = value;
    }

    public int GetCount()
    {
        return y;
    }

    private void SetCount(
        int value)
    {
        y = value;
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// For X=2, Y=5, width 2, height 1 this yields (2,5) and (3,5); the third call moves x to 4,
    /// which is not below Right, wraps x back to 2, and y becomes 6, which is not below Bottom, so
    /// it returns false. Any later call stops at the first check, because y is already at Bottom.
    /// </summary>
    public bool MoveNext()
    {
        // Invalid rectangle
        if (isEmpty || GetCount() >= rectangle.Bottom)
            return false;
        // Step right first; only when x passes the right edge does the row wrap to the next line.
        var currentX = GetIndex();
        SetIndex(currentX + 1);
        if (GetIndex() < rectangle.Right)
            return true;

        SetIndex(rectangle.X);
        var currentY = GetCount();
        SetCount(currentY + 1);
        return GetCount() < rectangle.Bottom;
    }

    /// <summary>
    /// x starts one left of the rectangle so the first MoveNext lands on column X, with y on the
    /// top row.
    /// </summary>
    public void Reset()
    {
        SetIndex(rectangle.X - 1);
        SetCount(rectangle.Y);
    }
}

/// <summary>
/// Looks up two fixed entries by numeric key from the shared string table.
/// </summary>
internal static class StringTable3
{
    public static string GetHeaderText()
    {
        return StringTable.GetString(1523046659);
    }

    public static string GetFooterText()
    {
        return StringTable.GetString(1523046884);
    }
}

/// <summary>
/// Stores four margins, each paired with its own unit value, plus the list of text-style items it
/// owns.
/// </summary>
internal sealed class FilterGraph : FilterElementBase
{
    private float leftMargin;
    private float topMargin;
    private float rightMargin;
    private float bottomMargin;
    Aspose.Rendering.Garmenix.Filters.GarmenixUnitType leftUnit;
    Aspose.Rendering.Garmenix.Filters.GarmenixUnitType topUnit;
    Aspose.Rendering.Garmenix.Filters.GarmenixUnitType rightUnit;
    Aspose.Rendering.Garmenix.Filters.GarmenixUnitType bottomUnit;
    /// <summary>
    /// The list starts empty and SetItems replaces it by reference, so a caller keeping the passed
    /// list can still change it afterwards.
    /// </summary>
    private List<ITextStyle> items = new List<ITextStyle>();

    public List<ITextStyle> GetItems()
    {
        return items;
    }

    public void SetItems(List<ITextStyle> shapes)
    {
        items = shapes;
    }

    /// <summary>
    /// Scans a snapshot array of the items and returns the first one whose font name matches
    /// case-insensitively through ToLower, or null if none does; items with a null or empty font
    /// name are skipped.
    /// </summary>
    public ITextStyle FindItemByName(string shapeName)
    {
        ITextStyle foundShape = null;
        ITextStyle[] shapes = GetItems().ToArray();

        foreach (ITextStyle shape in shapes)
        {
            if (!string.IsNullOrEmpty(shape.GetFontName()) && shape.GetFontName().ToLower() == shapeName.ToLower())
            {
                foundShape = shape;
                break;
            }
        }
        return foundShape;
    }

    /// <summary>
    /// True when any item is a FilterableEntry whose GetFilter result compares equal to the given
    /// style with ==; items of other types are ignored.
    /// </summary>
    public bool ContainsWrappedItem(ITextStyle groupShape)
    {
        ITextStyle[] shapes = GetItems().ToArray();
        foreach (ITextStyle shape in shapes)
        {
            if (shape is FilterableEntry && (shape as FilterableEntry).GetFilter() == groupShape)
            {
                return true;
            }
        }
        return false;
    }

    public float GetLeftMargin()
    {
        return leftMargin;
    }

    public void SetLeftMargin(float value)
    {
        leftMargin = value;
    }

    public float GetTopMargin()
    {
        return topMargin;
    }

    public void SetTopMargin(float value)
    {
        topMargin = value;
    }

    public float GetRightMargin()
    {
        return rightMargin;
    }

    public void SetRightMargin(float value)
    {
        rightMargin = value;
    }

    public float GetBottomMargin()
    {
        return bottomMargin;
    }

    public void SetBottomMargin(float value)
    {
        bottomMargin = value;
    }

    public Aspose.Rendering.Garmenix.Filters.GarmenixUnitType GetLeftUnit()
    {
        return leftUnit;
    }

    public void SetLeftUnit(Aspose.Rendering.Garmenix.Filters.GarmenixUnitType value)
    {
        leftUnit = value;
    }

    public Aspose.Rendering.Garmenix.Filters.GarmenixUnitType GetTopUnit()
    {
        return topUnit;
    }

    public void SetTopUnit(Aspose.Rendering.Garmenix.Filters.GarmenixUnitType value)
    {
        topUnit = value;
    }

    public Aspose.Rendering.Garmenix.Filters.GarmenixUnitType GetRightUnit()
    {
        return rightUnit;
    }

    public void SetRightUnit(Aspose.Rendering.Garmenix.Filters.GarmenixUnitType value)
    {
        rightUnit = value;
    }

    public Aspose.Rendering.Garmenix.Filters.GarmenixUnitType GetBottomUnit()
    {
        return bottomUnit;
    }

    public void SetBottomUnit(Aspose.Rendering.Garmenix.Filters.GarmenixUnitType value)
    {
        bottomUnit = value;
    }
}

/// <summary>
/// Copies the current frame's three planes into its own arrays, optionally adds film grain in
/// place, then wraps those same arrays in a MatrixState. All grain state lives in fields, so the
/// steps of ApplyFilmGrain must run in their fixed order within one call.
/// </summary>
internal sealed class FrameReconstructor
{
    private readonly BlockDecoder2 decoder;
    /// <summary>
    /// Owned output planes, indexed [row, column]; DecodeFrame hands these same arrays to the
    /// result, so the next decode allocates fresh ones rather than overwriting a returned frame.
    /// </summary>
    private int[,] lumaPlane;
    private int[,] cbPlane;
    private int[,] crPlane;
    /// <summary>
    /// Scaling table indexed [plane, 0..255]. It is never allocated in this class, so SetResiduals
    /// must supply at least NumPlanes by 256 entries before any grain is applied.
    /// </summary>
    private int[,] residuals;
    /// <summary>
    /// Grain bounds around zero for the current bit depth, set by InitRandom and used to clamp
    /// template and blended noise values.
    /// </summary>
    private int grainMax;
    private int grainMin;
    private int grainCenter;
    /// <summary>
    /// 16-bit shift-register state shared by every random draw; it is re-seeded before each plane's
    /// template and before each stripe.
    /// </summary>
    private int randomRegister;
    /// <summary>
    /// Grain templates: 73 by 82 for luma, and 38 by 44 for chroma when both directions are
    /// subsampled.
    /// </summary>
    private int[,] crGrain;
    private int[,] cbGrain;
    private int[,] lumaGrain;
    /// <summary>
    /// Number of bits the product of scaling value and noise is shifted right, taken from the grain
    /// parameters plus 8.
    /// </summary>
    private int scalingShift;

    public FrameReconstructor(BlockDecoder2 blockDecoder)
    {
        decoder = blockDecoder;
    }

    public int[,] GetResiduals()
    {
        return residuals;
    }

    public void SetResiduals(int[,] value)
    {
        residuals = value;
    }

    private int GrainMax
    {
        get { return grainMax; }
        set { grainMax = value; }
    }

    private int GrainMin
    {
        get { return grainMin; }
        set { grainMin = value; }
    }

    private int GrainCenter
    {
        get { return grainCenter; }
        set { grainCenter = value; }
    }

    private int RandomRegister
    {
        get { return randomRegister; }
        set { randomRegister = value; }
    }

    private int[,] CrGrain
    {
        get { return crGrain; }
        set { crGrain = value; }
    }

    private int[,] GetCbGrain()
    {
        return cbGrain;
    }

    private void SetCbGrain(int[,] value)
    {
        cbGrain = value;
    }

    private int[,] GetLumaGrain()
    {
        return lumaGrain;
    }

    private void SetLumaGrain(int[,] value)
    {
        lumaGrain = value;
    }

    private int ScalingShift
    {
        get { return scalingShift; }
        set { scalingShift = value; }
    }

    /// <summary>
    /// Planes are always filled first, because the grain pass reads and rewrites them in place;
    /// grain is added only when both the frame flag and the dithering setting ask for it.
    /// </summary>
    public MatrixState DecodeFrame(BlockFrame frameInfo, DecoderState6 frameTemplate, EncoderState state)
    {
        if (frameInfo.ShowExistingFrame != 0 && GetShowFrameFlag() == 0)
            return null;

        int width, height, subsamplingX, subsamplingY;
        PreparePlanes(out width, out height, out subsamplingX, out subsamplingY, frameInfo, frameTemplate, state);

        // Width, height and subsampling come from PreparePlanes, so the grain pass uses exactly
        // the dimensions the planes were allocated with.
        if (frameInfo.HasFilmGrain && state.Dithering.ApplyGrain)
            ApplyFilmGrain(width, height, subsamplingX, subsamplingY, state, frameInfo);

        var result = new MatrixState
        {
            BitDepth = frameInfo.ColorConfig.GetBitDepth(),
            Height = frameInfo.ColorConfig.NumPlanes,
            MainMatrix = lumaPlane,
            FirstMatrix = cbPlane,
            SecondMatrix = crPlane
        };

        return result;
    }

    int GetShowFrameFlag()
    {
        return 1;
    }

    /// <summary>
    /// Allocates and fills the three planes from one of two sources and reports the dimensions
    /// used; the chroma size rounds up, so a height of 1081 with vertical subsampling gives 541
    /// chroma rows.
    /// </summary>
    void PreparePlanes(
        out int width,
        out int height,
        out int subsamplingX,
        out int subsamplingY,
        BlockFrame frameInfo,
        DecoderState6 frameTemplate,
        EncoderState state)
    {
        // In this branch, dimensions, subsampling and samples all come from per-mode tables of the
        // template, selected by ModeFlag, and the frame's checksum is overwritten from the same
        // mode entry.
        if (state.IsTransparent)
        {
            width = frameTemplate.GetPrimaryTable()[state.ModeFlag];
            height = frameTemplate.GetTertiaryTable()[state.ModeFlag];
            subsamplingX = frameTemplate.GetDataBytes()[state.ModeFlag];
            subsamplingY = frameTemplate.GetTrailerBytes()[state.ModeFlag];
            lumaPlane = new int[height, width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    lumaPlane[y, x] = frameTemplate.GetIntSequence()[state.ModeFlag, 0, y, x];
                }
            }
            int chromaHeight = (height + subsamplingY) >> subsamplingY;
            int chromaWidth = (width + subsamplingX) >> subsamplingX;
            cbPlane = new int[chromaHeight, chromaWidth];
            crPlane = new int[chromaHeight, chromaWidth];
            // Chroma is copied only when the colour config has more than one plane; otherwise both
            // chroma arrays keep their zero defaults but are still allocated.
            for (int y = 0; frameInfo.ColorConfig.NumPlanes > 1 && y < chromaHeight; y++)
            {
                for (int x = 0; x < chromaWidth; x++)
                {
                    cbPlane[y, x] = frameTemplate.GetIntSequence()[state.ModeFlag, 1, y, x];
                    crPlane[y, x] = frameTemplate.GetIntSequence()[state.ModeFlag, 2, y, x];
                }
            }
            frameInfo.ColorConfig.SetChecksum((int)frameTemplate.GetChecksums()[state.ModeFlag]);
        }
        else
        {
            // In this branch the size comes from the palette and the samples from the block
            // decoder's current frame, with plane 0 as luma and planes 1 and 2 as chroma.
            width = state.Palette.Width;
            height = state.Palette.Height;
            subsamplingX = frameInfo.ColorConfig.SubsamplingX;
            subsamplingY = frameInfo.ColorConfig.SubsamplingY;
            lumaPlane = new int[height, width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    lumaPlane[y, x] = decoder.GetCurrentFrame().GetPlanes()[0, y, x];
                }
            }
            int chromaHeight = (height + subsamplingY) >> subsamplingY;
            int chromaWidth = (width + subsamplingX) >> subsamplingX;
            cbPlane = new int[chromaHeight, chromaWidth];
            crPlane = new int[chromaHeight, chromaWidth];
            for (int y = 0; frameInfo.ColorConfig.NumPlanes > 1 && y < chromaHeight; y++)
            {
                for (int x = 0; x < chromaWidth; x++)
                {
                    cbPlane[y, x] = decoder.GetCurrentFrame().GetPlanes()[1, y, x];
                    crPlane[y, x] = decoder.GetCurrentFrame().GetPlanes()[2, y, x];
                }
            }
        }
    }

    /// <summary>
    /// The order is required: InitRandom sets the bounds and seed that GenerateGrain uses, the
    /// scaling table must exist before AddNoise looks values up, and AddNoise re-seeds the
    /// generator per stripe.
    /// </summary>
    void ApplyFilmGrain(int width, int height, int subsamplingX, int subsamplingY, EncoderState state, BlockFrame frameInfo)
    {
        InitRandom(frameInfo.ColorConfig.GetBitDepth(), state.Dithering.RandomSeed);
        GenerateGrain(frameInfo, state);
        InitScalingLookup(frameInfo, state);
        AddNoise(width, height, subsamplingX, subsamplingY, frameInfo, state);
    }

    /// <summary>
    /// The grain range is centred on zero and spans one sample range: at 8 bits the centre is 128,
    /// so values run from -128 to 127; at 10 bits the centre is 512, so values run from -512 to
    /// 511.
    /// </summary>
    void InitRandom(int bitDepth, int seed)
    {
        RandomRegister = seed;
        GrainCenter = 128 << (bitDepth - 8);
        GrainMin = -GrainCenter;
        GrainMax = (256 << (bitDepth - 8)) - 1 - GrainCenter;
    }

    /// <summary>
    /// A 16-bit linear feedback shift register: the new top bit is the XOR of bits 0, 1, 3 and 12,
    /// the register shifts right by one, and the result is its top `bits` bits. With bits = 11 that
    /// is register &gt;&gt; 5 masked to 0..2047, which suits indexing the Gaussian sequence.
    /// </summary>
    int GetRandomNumber(int bits)
    {
        int register = RandomRegister;
        int bit = (register ^ (register >> 1) ^ (register >> 3) ^ (register >> 12)) & 1;
        register = (register >> 1) | (bit << 15);
        int result = (register >> (16 - bits)) & ((1 << bits) - 1);
        RandomRegister = register;
        return result;
    }

    /// <summary>
    /// Builds the grain templates in two passes per plane: random Gaussian values scaled down, then
    /// an autoregressive filter over causal neighbours so each sample depends on those above it and
    /// to its left.
    /// </summary>
    void GenerateGrain(BlockFrame frameInfo, EncoderState state)
    {
        var grain = state.Dithering;
        {
            // A plane with no scaling points still gets a template, but filled with zeros before
            // filtering.
            SetLumaGrain(new int[73, 82]);
            // At 8 bits with GrainScaleShift 0 the shift is 4, so each Gaussian value is divided
            // by 16 with rounding; higher bit depths shift less to keep the larger sample range.
            int shift = 12 - frameInfo.ColorConfig.GetBitDepth() + grain.GrainScaleShift;
            for (int y = 0; y < 73; y++)
            {
                for (int x = 0; x < 82; x++)
                {
                    int value = 0;
                    if (grain.NumYPoints > 0)
                        value = BlockGeometry.GetGaussianSequence()[GetRandomNumber(11)];
                    GetLumaGrain()[y, x] = IntMath2.RoundShift(value, shift);
                }
            }

            // Filtering starts at row 3 and stops 3 columns short of each edge, so a lag of up to
            // 3 never reads outside the template.
            shift = grain.ArCoeffShiftMinus6 + 6;
            for (int y = 3; y < 73; y++)
            {
                for (int x = 3; x < 79; x++)
                {
                    int sum = 0;
                    int position = 0;
                    for (int deltaRow = -grain.ArCoeffLag; deltaRow <= 0; deltaRow++)
                    {
                        for (int deltaColumn = -grain.ArCoeffLag; deltaColumn <= grain.ArCoeffLag; deltaColumn++)
                        {
                            // Stopping at the current sample keeps only causal neighbours: with
                            // lag 3 that is three full rows of 7 plus 3 samples to the left, so 24
                            // coefficients are read in order.
                            if (deltaRow == 0 && deltaColumn == 0)
                                break;
                            // Coefficients are stored offset by 128, so a stored 128 means weight
                            // zero.
                            int coefficient = grain.ArCoeffsY[position] - 128;
                            sum += GetLumaGrain()[y + deltaRow, x + deltaColumn] * coefficient;
                            position++;
                        }
                    }
                    GetLumaGrain()[y, x] = IntMath2.Clamp(GrainMin, GrainMax, GetLumaGrain()[y, x] + IntMath2.RoundShift(sum, shift));
                }
            }
        }
        // Chroma templates are skipped entirely for monochrome content, and AddNoise then never
        // reads them when only one plane exists.
        if (!frameInfo.ColorConfig.IsMonochrome)
        {
            // With subsampling the template shrinks in that direction, from 82 to 44 columns and
            // from 73 to 38 rows.
            int chromaWidth = frameInfo.ColorConfig.SubsamplingX > 0 ? 44 : 82;
            int chromaHeight = frameInfo.ColorConfig.SubsamplingY > 0 ? 38 : 73;
            SetCbGrain(new int[chromaHeight, chromaWidth]);
            CrGrain = new int[chromaHeight, chromaWidth];
            int shift = 12 - frameInfo.ColorConfig.GetBitDepth() + grain.GrainScaleShift;

            // Each chroma plane re-seeds from the frame seed XOR its own constant, so Cb and Cr
            // get different but repeatable noise.
            RandomRegister = grain.RandomSeed ^ 0xB524;
            for (int y = 0; y < chromaHeight; y++)
            {
                for (int x = 0; x < chromaWidth; x++)
                {
                    int value = 0;
                    if (grain.NumCbPoints > 0 || grain.ChromaScalingFromLuma)
                        value = BlockGeometry.GetGaussianSequence()[GetRandomNumber(11)];
                    GetCbGrain()[y, x] = IntMath2.RoundShift(value, shift);
                }
            }

            RandomRegister = grain.RandomSeed ^ 0x49D8;
            for (int y = 0; y < chromaHeight; y++)
            {
                for (int x = 0; x < chromaWidth; x++)
                {
                    int value = 0;
                    if (grain.NumCrPoints > 0 || grain.ChromaScalingFromLuma)
                        value = BlockGeometry.GetGaussianSequence()[GetRandomNumber(11)];
                    CrGrain[y, x] = IntMath2.RoundShift(value, shift);
                }
            }

            shift = grain.ArCoeffShiftMinus6 + 6;
            // Same causal filter as luma, but at the current position one extra coefficient
            // weights the co-located luma grain instead of stopping immediately.
            for (int y = 3; y < chromaHeight; y++)
            {
                for (int x = 3; x < chromaWidth - 3; x++)
                {
                    int sumCb = 0;
                    int sumCr = 0;
                    int position = 0;
                    for (int deltaRow = -grain.ArCoeffLag; deltaRow <= 0; deltaRow++)
                    {
                        for (int deltaColumn = -grain.ArCoeffLag; deltaColumn <= grain.ArCoeffLag; deltaColumn++)
                        {
                            int coefficientCb = grain.ArCoeffsCb[position] - 128;
                            int coefficientCr = grain.ArCoeffsCr[position] - 128;
                            // Both coefficients are read before this check, so the coefficient at
                            // the current position, which follows all neighbour coefficients, is
                            // the one applied to luma.
                            if (deltaRow == 0 && deltaColumn == 0)
                            {
                                // Without luma scaling points the luma term is skipped entirely.
                                if (grain.NumYPoints <= 0)
                                    break;
                                int luma = 0;
                                // Maps a chroma template position to its luma block: with 4:2:0,
                                // chroma (3,3) maps to luma (3,3) and chroma (4,3) to luma (5,3);
                                // the 2 by 2 luma values are summed and the sum is divided by 4
                                // with rounding.
                                int lumaX = ((x - 3) << frameInfo.ColorConfig.SubsamplingX) + 3;
                                int lumaY = ((y - 3) << frameInfo.ColorConfig.SubsamplingY) + 3;
                                for (int i = 0; i <= frameInfo.ColorConfig.SubsamplingY; i++)
                                {
                                    for (int j = 0; j <= frameInfo.ColorConfig.SubsamplingX; j++)
                                    {
                                        luma += GetLumaGrain()[lumaY + i, lumaX + j];
                                    }
                                }
                                luma = IntMath2.RoundShift(luma, frameInfo.ColorConfig.SubsamplingX + frameInfo.ColorConfig.SubsamplingY);
                                sumCb += luma * coefficientCb;
                                sumCr += luma * coefficientCr;
                                break;
                            }
                            sumCb += GetCbGrain()[y + deltaRow, x + deltaColumn] * coefficientCb;
                            sumCr += CrGrain[y + deltaRow, x + deltaColumn] * coefficientCr;
                            position++;
                        }
                    }
                    GetCbGrain()[y, x] = IntMath2.Clamp(GrainMin, GrainMax, GetCbGrain()[y, x] + IntMath2.RoundShift(sumCb, shift));
                    CrGrain[y, x] = IntMath2.Clamp(GrainMin, GrainMax, CrGrain[y, x] + IntMath2.RoundShift(sumCr, shift));
                }
            }
        }
    }

    /// <summary>
    /// Builds a 256-entry piecewise-linear table per plane from the plane's control points: a flat
    /// value before the first point, linear interpolation between points and a flat value after the
    /// last. With ChromaScalingFromLuma set, chroma planes reuse the luma points.
    /// </summary>
    void InitScalingLookup(BlockFrame frameInfo, EncoderState state)
    {
        for (int plane = 0; plane < frameInfo.ColorConfig.NumPlanes; plane++)
        {
            int numPoints;
            if (plane == 0 || state.Dithering.ChromaScalingFromLuma)
                numPoints = state.Dithering.NumYPoints;
            else if (plane == 1)
                numPoints = state.Dithering.NumCbPoints;
            else
                numPoints = state.Dithering.NumCrPoints;

            // No points means a table of zeros, so that plane's noise scales to nothing.
            if (numPoints == 0)
            {
                for (int i = 0; i < 256; i++)
                    GetResiduals()[plane, i] = 0;
            }
            else
            {
                for (int i = 0; i < GetPointValue(plane, 0, state); i++)
                    GetResiduals()[plane, i] = GetPointScaling(plane, 0, state);

                for (int point = 0; point < numPoints - 1; point++)
                {
                    int deltaY = GetPointScaling(plane, point + 1, state) - GetPointScaling(plane, point, state);
                    int deltaX = GetPointValue(plane, point + 1, state) - GetPointValue(plane, point, state);
                    // Points that do not strictly increase in value are skipped rather than
                    // dividing by zero.
                    if (deltaX <= 0)
                        continue;
                    // The step is a 16.16 fixed-point slope rounded to nearest: from (0,20) to
                    // (128,40), delta = 20 * (65600 / 128) = 20 * 512 = 10240. At k = 64 the entry
                    // is 20 + ((64 * 10240 + 32768) >> 16) = 20 + 10 = 30.
                    int delta = deltaY * ((65536 + (deltaX >> 1)) / deltaX);
                    for (int k = 0; k < deltaX; k++)
                    {
                        int value = GetPointScaling(plane, point, state) + ((k * delta + 32768) >> 16);
                        GetResiduals()[plane, GetPointValue(plane, point, state) + k] = value;
                    }
                }

                for (int i = GetPointValue(plane, numPoints - 1, state); i < 256; i++)
                    GetResiduals()[plane, i] = GetPointScaling(plane, numPoints - 1, state);
            }
        }
    }

    /// <summary>
    /// Point values index the 256-entry table, so they are returned as bytes; the scaling
    /// counterpart below reads the matching scaling array with the same plane selection.
    /// </summary>
    byte GetPointValue(int plane, int index, EncoderState state)
    {
        if (plane == 0 || state.Dithering.ChromaScalingFromLuma)
            return state.Dithering.PointYValue[index];
        if (plane == 1)
            return state.Dithering.PointCbValue[index];
        return state.Dithering.PointCrValue[index];
    }

    int GetPointScaling(int plane, int index, EncoderState state)
    {
        if (plane == 0 || state.Dithering.ChromaScalingFromLuma)
            return state.Dithering.PointYScaling[index];
        if (plane == 1)
            return state.Dithering.PointCbScaling[index];
        return state.Dithering.PointCrScaling[index];
    }

    /// <summary>
    /// Lays out noise in stripes of 32 luma rows and blocks of 32 luma columns, each block copying
    /// a 34-sample window from a random template offset so neighbours overlap by 2. It then joins
    /// stripes into a full noise image and adds the noise, scaled by local brightness, to the
    /// planes.
    /// </summary>
    void AddNoise(int width, int height, int subsamplingX, int subsamplingY, BlockFrame frameInfo, EncoderState state)
    {
        var grain = state.Dithering;
        // One stripe per 32 luma rows, so 1080 rows take 34 stripes.
        int stripeCount = ((height + 1) / 2 + 15) / 16;
        // Each stripe keeps 34 luma rows and 34 >> subsamplingY chroma rows; the 2 extra rows hold
        // the overlap that the next stripe blends in.
        int[][][][] noiseStripes = new int[stripeCount][][][];
        for (int stripe = 0; stripe < stripeCount; stripe++)
        {
            noiseStripes[stripe] = new int[3][][];
            noiseStripes[stripe][0] = new int[34][];
            // A block writes 34 samples from its start, which can reach past the width; those
            // extra samples are never read.
            for (int row = 0; row < 34; row++)
                noiseStripes[stripe][0][row] = new int[width + 34];
            int chromaRows = 34 >> subsamplingY;
            noiseStripes[stripe][1] = new int[chromaRows][];
            noiseStripes[stripe][2] = new int[chromaRows][];
            for (int row = 0; row < chromaRows; row++)
            {
                noiseStripes[stripe][1][row] = new int[IntMath2.RoundShift(width, subsamplingX) + 34];
                noiseStripes[stripe][2][row] = new int[IntMath2.RoundShift(width, subsamplingX) + 34];
            }
        }

        int stripeNumber = 0;
        // y and x count in half-resolution units stepping 16, so each step covers 32 luma rows or
        // columns; block column x starts at luma column x * 2 and at chroma column x when
        // horizontally subsampled.
        for (int y = 0; y < (height + 1) / 2; y += 16)
        {
            // The seed depends only on the frame seed and the stripe number: stripe 0 uses seed
            // XOR (178 << 8) XOR 105, so every stripe is reproducible independently.
            RandomRegister = grain.RandomSeed;
            RandomRegister = RandomRegister ^ (((stripeNumber * 37 + 178) & 255) << 8);
            RandomRegister = RandomRegister ^ ((stripeNumber * 173 + 105) & 255);
            for (int x = 0; x < (width + 1) / 2; x += 16)
            {
                // One 8-bit draw per block: the high 4 bits choose the column offset and the low 4
                // bits the row offset, each 0..15.
                int random = GetRandomNumber(8);
                int offsetX = random >> 4;
                int offsetY = random & 15;
                for (int plane = 0; plane < frameInfo.ColorConfig.NumPlanes; plane++)
                {
                    int planeSubX = plane > 0 ? subsamplingX : 0;
                    int planeSubY = plane > 0 ? subsamplingY : 0;
                    // Luma offsets run 9..39 in steps of 2, so a 34-wide window ends by column 72
                    // of the 82-wide template; subsampled offsets run 6..21 and a 17-wide window
                    // ends by 37.
                    int planeOffsetX = planeSubX > 0 ? 6 + offsetX : 9 + offsetX * 2;
                    int planeOffsetY = planeSubY > 0 ? 6 + offsetY : 9 + offsetY * 2;
                    for (int i = 0; i < (34 >> planeSubY); i++)
                    {
                        for (int j = 0; j < (34 >> planeSubX); j++)
                        {
                            int value;
                            if (plane == 0)
                                value = GetLumaGrain()[planeOffsetY + i, planeOffsetX + j];
                            else if (plane == 1)
                                value = GetCbGrain()[planeOffsetY + i, planeOffsetX + j];
                            else
                                value = CrGrain[planeOffsetY + i, planeOffsetX + j];

                            if (planeSubX == 0)
                            {
                                // Full-resolution planes blend the first 2 columns of each block
                                // after the first with what the previous block left there,
                                // weighting 27/17 and then 17/27, divided by 32 with rounding and
                                // clamped to the grain range.
                                if (j < 2 && grain.OverlapFlag && x > 0)
                                {
                                    int previous = noiseStripes[stripeNumber][plane][i][x * 2 + j];
                                    if (j == 0)
                                        value = previous * 27 + value * 17;
                                    else
                                        value = previous * 17 + value * 27;
                                    value = IntMath2.Clamp(GrainMin, GrainMax, IntMath2.RoundShift(value, 5));
                                }
                                noiseStripes[stripeNumber][plane][i][x * 2 + j] = value;
                            }
                            else
                            {
                                // Subsampled planes overlap by one column only, blended with
                                // weights 23 and 22 before the same rounding and clamp.
                                if (j == 0 && grain.OverlapFlag && x > 0)
                                {
                                    int previous = noiseStripes[stripeNumber][plane][i][x + j];
                                    value = previous * 23 + value * 22;
                                    value = IntMath2.Clamp(GrainMin, GrainMax, IntMath2.RoundShift(value, 5));
                                }
                                noiseStripes[stripeNumber][plane][i][x + j] = value;
                            }
                        }
                    }
                }
            }
            stripeNumber++;
        }

        // Joins the stripes into one noise array per plane at the plane's own resolution.
        int[][][] noiseImage = new int[frameInfo.ColorConfig.NumPlanes][][];
        for (int plane = 0; plane < frameInfo.ColorConfig.NumPlanes; plane++)
        {
            int planeSubX = plane > 0 ? subsamplingX : 0;
            int planeSubY = plane > 0 ? subsamplingY : 0;
            int rows = (height + planeSubY) >> planeSubY;
            noiseImage[plane] = new int[rows][];
            for (int y = 0; y < rows; y++)
            {
                // For luma each stripe holds 32 rows (y >> 5); for vertically subsampled chroma it
                // holds 16 (y >> 4). Luma row 40 is stripe 1, row 8.
                int stripe = y >> (5 - planeSubY);
                int row = y - (stripe << (5 - planeSubY));
                int columns = (width + planeSubX) >> planeSubX;
                noiseImage[plane][y] = new int[columns];
                for (int x = 0; x < columns; x++)
                {
                    int value = noiseStripes[stripe][plane][row][x];
                    if (planeSubY == 0)
                    {
                        // The first 2 rows of each later stripe are blended with rows 32 and 33 of
                        // the stripe above, the overlap it wrote below its own 32 rows.
                        if (row < 2 && stripe > 0 && grain.OverlapFlag)
                        {
                            int previous = noiseStripes[stripe - 1][plane][row + 32][x];
                            if (row == 0)
                                value = previous * 27 + value * 17;
                            else
                                value = previous * 17 + value * 27;
                            value = IntMath2.Clamp(GrainMin, GrainMax, IntMath2.RoundShift(value, 5));
                        }
                    }
                    else if (row < 1 && stripe > 0 && grain.OverlapFlag)
                    {
                        // Subsampled planes blend only row 0 with row 16 of the stripe above.
                        int previous = noiseStripes[stripe - 1][plane][row + 16][x];
                        value = previous * 23 + value * 22;
                        value = IntMath2.Clamp(GrainMin, GrainMax, IntMath2.RoundShift(value, 5));
                    }
                    noiseImage[plane][y][x] = value;
                }
            }
        }

        // Output clamp limits. Restricted range at 10 bits gives 64..940 for luma and 64..960 for
        // chroma, with chroma using the luma limit when MatrixCoefficients is 0; full range at 10
        // bits is 0..1023 for both.
        int minValue, maxLuma, maxChroma;
        if (grain.ClipToRestrictedRange)
        {
            minValue = 16 << (frameInfo.ColorConfig.GetBitDepth() - 8);
            maxLuma = 235 << (frameInfo.ColorConfig.GetBitDepth() - 8);
            if ((int)frameInfo.ColorConfig.MatrixCoefficients == 0)
                maxChroma = maxLuma;
            else
                maxChroma = 240 << (frameInfo.ColorConfig.GetBitDepth() - 8);
        }
        else
        {
            minValue = 0;
            maxLuma = (256 << (frameInfo.ColorConfig.GetBitDepth() - 8)) - 1;
            maxChroma = maxLuma;
        }

        ScalingShift = grain.GrainScalingMinus8 + 8;

        // Chroma is processed before luma on purpose: its merged index reads lumaPlane, which must
        // still hold the grain-free samples.
        for (int y = 0; y < ((height + subsamplingY) >> subsamplingY); y++)
        {
            for (int x = 0; x < ((width + subsamplingX) >> subsamplingX); x++)
            {
                int lumaX = x << subsamplingX;
                int lumaY = y << subsamplingY;
                // Horizontally subsampled chroma averages two neighbouring luma samples, clamping
                // the second to the last column at the right edge.
                int lumaNextX = Math.Min(lumaX + 1, width - 1);
                int averageLuma;
                if (subsamplingX > 0)
                    averageLuma = IntMath2.RoundShift(lumaPlane[lumaY, lumaX] + lumaPlane[lumaY, lumaNextX], 1);
                else
                    averageLuma = lumaPlane[lumaY, lumaX];

                if (grain.NumCbPoints > 0 || grain.ChromaScalingFromLuma)
                {
                    int original = cbPlane[y, x];
                    int merged;
                    // With luma-driven scaling the index is the average luma; otherwise luma and
                    // chroma are mixed by their multipliers, each offset by 128, shifted right by
                    // 6, and shifted by an offset stored around 256. For example, at 8 bits with
                    // LumaMult 128, CbMult 192 and CbOffset 256, merged equals the original chroma
                    // value.
                    if (grain.ChromaScalingFromLuma)
                        merged = averageLuma;
                    else
                        merged = IntMath2.ClampToBitDepth(
                            ((averageLuma * (grain.CbLumaMult - 128) + original * (grain.CbMult - 128)) >> 6) +
                            ((grain.CbOffset - 256) << (frameInfo.ColorConfig.GetBitDepth() - 8)),
                            frameInfo.ColorConfig.GetBitDepth());
                    int noise = noiseImage[1][y][x];
                    noise = IntMath2.RoundShift(ScaleLookup(1, merged, frameInfo) * noise, ScalingShift);
                    cbPlane[y, x] = IntMath2.Clamp(minValue, maxChroma, original + noise);
                }

                if (grain.NumCrPoints > 0 || grain.ChromaScalingFromLuma)
                {
                    int original = crPlane[y, x];
                    int merged;
                    if (grain.ChromaScalingFromLuma)
                        merged = averageLuma;
                    else
                        merged = IntMath2.ClampToBitDepth(
                            ((averageLuma * (grain.CrLumaMult - 128) + original * (grain.CrMult - 128)) >> 6) +
                            ((grain.CrOffset - 256) << (frameInfo.ColorConfig.GetBitDepth() - 8)),
                            frameInfo.ColorConfig.GetBitDepth());
                    int noise = noiseImage[2][y][x];
                    noise = IntMath2.RoundShift(ScaleLookup(2, merged, frameInfo) * noise, ScalingShift);
                    crPlane[y, x] = IntMath2.Clamp(minValue, maxChroma, original + noise);
                }
            }
        }

        // The luma scale is looked up from the unmodified sample, and the result is written only
        // when luma scaling points exist.
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int original = lumaPlane[y, x];
                int noise = noiseImage[0][y][x];
                noise = IntMath2.RoundShift(ScaleLookup(0, original, frameInfo) * noise, ScalingShift);
                if (grain.NumYPoints > 0)
                    lumaPlane[y, x] = IntMath2.Clamp(minValue, maxLuma, original + noise);
            }
        }
    }

    /// <summary>
    /// Maps a sample to a scaling value: at 8 bits it indexes the table directly; at higher depths
    /// the top 8 bits choose an entry and the low bits interpolate toward the next. At 10 bits,
    /// index 513 gives entry 128 plus one quarter of the gap to entry 129, rounded.
    /// </summary>
    int ScaleLookup(int plane, int index, BlockFrame frameInfo)
    {
        int shift = frameInfo.ColorConfig.GetBitDepth() - 8;
        int x = index >> shift;
        int remainder = index - (x << shift);
        // The last entry, 255, has no successor, so it is returned without interpolation.
        if (frameInfo.ColorConfig.GetBitDepth() == 8 || x == 255)
            return GetResiduals()[plane, x];
        int start = GetResiduals()[plane, x];
        int end = GetResiduals()[plane, x + 1];
        return start + IntMath2.RoundShift((end - start) * remainder, shift);
    }
}

/// <summary>
/// A byte-payload record whose only behaviour is reporting a fixed numeric chunk code.
/// </summary>
[Configuration(FormatKind.Standard)]
[Label]
internal sealed class DataChunk2 : ByteBlockRecordBase
{
    public DataChunk2(byte[] data)
        : base(data)
    {
    }

    [DefaultConstructor]
    public DataChunk2()
    {
    }

    public override int GetChunkCode()
    {
        return 1987276147;
    }
}

/// <summary>
/// A page factory that swaps the two scale arguments when creating a page and supplies a default
/// transform.
/// </summary>
[Label]
internal sealed class Rotate270Rotator : IPageFactory
{
    public Rotate270Rotator()
    {
    }

    public Aspose.Rendering.GarmenixPage CreatePage(float win2devX, float win2devY)
    {
        return new Aspose.Rendering.GarmenixPage(win2devY, win2devX);
    }

    public Transform2D GetDefaults()
    {
        // Starts from a horizontal mirror (x scaled by -1), then applies a 270-degree rotation to
        // it.
        var xform = new Transform2D(-1f, 0f, 0f, 1f, 0f, 0f);
        xform.Rotate(270);
        return xform;
    }
}

/// <summary>
/// Unpacks a row through the palette source, one int per pixel; the source is flushed at each row
/// start and fed raw bytes through CopyPixels.
/// </summary>
internal sealed class BigEndianIntReader : BitPackedPixelWriter
{
    private readonly IPaletteSource source;

    public BigEndianIntReader(int w, int h, int bitsPerPixel, Rectangle mask, IPaletteSource str)
        : base(w, h, bitsPerPixel, mask)
    {
        source = str;
    }

    protected override void WritePixels(object p, ref int src, byte[] sl, int shift, int bpp, int n)
    {
        int i;

        int[] p1 = (int[])p;

        // Each read returns at least 4 bytes and advances the bit shift by reference; n pixels are
        // written from index src onward, and src is left after the last one.
        for (i = 0; i < n; i++, src++)
        {
            byte[] temp = source.Read(sl, ref shift);
            // Byte 3 becomes the highest byte, followed by bytes 0, 1 and 2; for example {0x11,
            // 0x22, 0x33, 0x44} packs to 0x44112233.
            p1[src] = (temp[3] << 24) |
                (temp[0] << 16) |
                (temp[1] << 8) |
                temp[2];
        }
    }

    protected override void BeginRow()
    {
        source.Flush();
    }

    protected override void CopyPixels(byte[] buffer, int offset, int srcOffset, int count)
    {
        source.Write(buffer, offset, srcOffset, count);
    }
}

internal sealed class HeaderChunkReader : PngChunk
{
    public HeaderChunkReader()
    {
    }

    public override ChunkName ChunkType()
    {
        return ChunkName.IHDR;
    }

    /// <summary>
    /// The chunk must be exactly 13 bytes; anything else throws ImageLoadException before any field
    /// is read.
    /// </summary>
    protected override ChecksummedBlock ReadHeader(BigEndianStream stream, int length)
    {
        PngHeaderChunk header = new PngHeaderChunk();
        if (length != 13)
            throw new ImageLoadException(StringTable.GetString(1522716868));

        // Reads two 4-byte big-endian integers, stored as height then width, then five single
        // bytes in the order shown; the header object is returned for checksumming.
        header.SetHeight((uint)stream.ReadInt32());
        header.SetWidth((uint)stream.ReadInt32());
        header.SetBitDepth((byte)stream.ReadByte());
        header.SetColorType((PngColorType)stream.ReadByte());
        header.SetCompressionMethod((byte)stream.ReadByte());
        header.SetFilterMethod((byte)stream.ReadByte());
        header.SetInterlaceMethod((byte)stream.ReadByte());
        return header;
    }
}
