/*
 * Converts one array of colour channel values in place, using up to three curve sets, an optional
 * matrix and an optional lookup table taken from a source object. Initialize must run before
 * ApplyToColor: it checks the source, calls OnStep on each curve and computes the table offsets.
 * ApplyToColor places optional smoothing and the conversion between output and input adaptation.
 * The order of the conversion stages depends on whether the source is primary, its concrete type,
 * its channel counts and which stages are present. Each curve result passes through
 * ColorMath2.Clamp01.
 */
using System.Runtime.CompilerServices;

internal sealed class TransformNode : ColorTransformBase
{
    /// <summary>
    /// Null when the current tile is not a PixelDataBase; Initialize then throws.
    /// </summary>
    private PixelDataBase source;
    /// <summary>
    /// Created only when a parent tile is given.
    /// </summary>
    private SmoothingPipeline smoothing;
    /// <summary>
    /// The three curve sets are filled by Initialize and stay null when the source has no such set.
    /// </summary>
    private RootFinder[] primaryCurves = null;
    private RootFinder[] tertiaryCurves = null;
    private RootFinder[] secondaryCurves = null;
    public TransformNode(DecoderBase currentTile, DecoderBase parentTile)
    {
        source = (object)currentTile as PixelDataBase;
        if(parentTile != null)
            smoothing = new SmoothingPipeline();
    }
    public override void Initialize()
    {
        base.Initialize();
        if (source == null)
            throw new MissingSourceException();

        // PrepareCurves returns the array it was given after stepping each entry, so these fields
        // share the source's caches.
        primaryCurves = PrepareCurves(source.GetPrimaryItemsCache());
        tertiaryCurves = PrepareCurves(source.GetTertiaryItemsCache());
        secondaryCurves = PrepareCurves(source.GetSecondaryItemsCache());

        if (source.GetCachedTableValue() != null)
        {
            // Table offsets are computed here, before any ApplyToColor call uses the table.
            source.GetCachedTableValue().ComputeOffsets();
        }
    }
    public override void ApplyToColor(float[] data)
    {
        // Output adaptation runs first and input adaptation last, around every other stage.
        this.ApplyOutputAdaptation(data);
        if (smoothing != null)
            smoothing.Smooth(data);
        // Primary sources run tertiary curves before the table and primary curves after it;
        // non-primary sources below swap those two roles.
        if (source.GetIsPrimary())
        {
            // For these two source types the whole chain runs without checks; each helper skips a
            // null stage.
            if ((object)source is StreamChunkReader || (object)source is ImageDataRecord)
            {
                ApplyMatrix(data, source.GetCachedMatrixValue());
                ApplyCurves(data, tertiaryCurves, source.GetPrimaryLength());
                ApplyLut(data, source.GetCachedTableValue());
                ApplyCurves(data, primaryCurves, source.GetSecondaryLength());
            }
            else
            {
                // With more than three secondary channels only two stage combinations are handled;
                // if neither matches, nothing runs between smoothing and input adaptation.
                if (source.GetSecondaryLength() > 3)
                {
                    // Full chain: first curves, the matrix only when a count is three, second
                    // curves, table, last curves.
                    if (tertiaryCurves != null && source.GetCachedMatrixValue() != null && secondaryCurves != null && source.GetCachedTableValue() != null && primaryCurves != null)
                    {
                        ApplyCurves(data, tertiaryCurves, source.GetPrimaryLength());
                        // In this branch the secondary count is above three, so only a three-entry
                        // secondary curve set enables the matrix.
                        if (source.GetSecondaryLength() == 3 || secondaryCurves.Length == 3)
                            ApplyMatrix(data, source.GetCachedMatrixValue());
                        ApplyCurves(data, secondaryCurves, source.GetPrimaryLength());
                        ApplyLut(data, source.GetCachedTableValue());
                        ApplyCurves(data, primaryCurves, source.GetSecondaryLength());
                    }
                    else if (tertiaryCurves != null && source.GetCachedTableValue() != null && primaryCurves != null)
                    {
                        ApplyCurves(data, tertiaryCurves, source.GetPrimaryLength());
                        ApplyLut(data, source.GetCachedTableValue());
                        ApplyCurves(data, primaryCurves, source.GetSecondaryLength());
                    }
                }
                else
                {
                    // With three or fewer secondary channels, two more fallbacks exist: a matrix
                    // without a table, and tertiary curves alone.
                    if (tertiaryCurves != null && source.GetCachedMatrixValue() != null && secondaryCurves != null && source.GetCachedTableValue() != null && primaryCurves != null)
                    {
                        ApplyCurves(data, tertiaryCurves, source.GetPrimaryLength());
                        if (source.GetSecondaryLength() == 3 || secondaryCurves.Length == 3)
                            ApplyMatrix(data, source.GetCachedMatrixValue());
                        ApplyCurves(data, secondaryCurves, source.GetPrimaryLength());
                        ApplyLut(data, source.GetCachedTableValue());
                        ApplyCurves(data, primaryCurves, source.GetSecondaryLength());
                    }
                    else if (tertiaryCurves != null && source.GetCachedTableValue() != null && primaryCurves != null)
                    {
                        ApplyCurves(data, tertiaryCurves, source.GetPrimaryLength());
                        ApplyLut(data, source.GetCachedTableValue());
                        ApplyCurves(data, primaryCurves, source.GetSecondaryLength());
                    }
                    else if (tertiaryCurves != null && source.GetCachedMatrixValue() != null && secondaryCurves != null)
                    {
                        ApplyCurves(data, tertiaryCurves, source.GetPrimaryLength());
                        if (source.GetSecondaryLength() == 3 || secondaryCurves.Length == 3)
                            ApplyMatrix(data, source.GetCachedMatrixValue());
                        // Here the secondary set ends the chain and uses the secondary channel
                        // count.
                        ApplyCurves(data, secondaryCurves, source.GetSecondaryLength());
                    }
                    else if (tertiaryCurves != null)
                    {
                        // Only the tertiary curves run, over the secondary channel count.
                        ApplyCurves(data, tertiaryCurves, source.GetSecondaryLength());
                    }
                }
            }
        }
        else if ((object)source is StreamChunkReader || (object)source is ImageDataRecord)
        {
            // Mirror of the primary case above: primary curves come first and tertiary curves
            // last.
            ApplyMatrix(data, source.GetCachedMatrixValue());
            ApplyCurves(data, primaryCurves, source.GetPrimaryLength());
            ApplyLut(data, source.GetCachedTableValue());
            ApplyCurves(data, tertiaryCurves, source.GetSecondaryLength());
        }
        else
        {
            // Non-primary sources branch on the primary channel count instead of the secondary
            // one.
            if (source.GetPrimaryLength() > 3)
            {
                if (tertiaryCurves != null && source.GetCachedMatrixValue() != null && secondaryCurves != null && source.GetCachedTableValue() != null && primaryCurves != null)
                {
                    ApplyCurves(data, primaryCurves, source.GetPrimaryLength());
                    ApplyLut(data, source.GetCachedTableValue());
                    ApplyCurves(data, secondaryCurves, source.GetPrimaryLength());
                    if (source.GetSecondaryLength() == 3 || secondaryCurves.Length == 3)
                        ApplyMatrix(data, source.GetCachedMatrixValue());
                    ApplyCurves(data, tertiaryCurves, source.GetSecondaryLength());
                }
                else if (tertiaryCurves != null && source.GetCachedTableValue() != null && primaryCurves != null)
                {
                    ApplyCurves(data, primaryCurves, source.GetPrimaryLength());
                    ApplyLut(data, source.GetCachedTableValue());
                    ApplyCurves(data, tertiaryCurves, source.GetSecondaryLength());
                }
            }
            else
            {
                if (tertiaryCurves != null && source.GetCachedMatrixValue() != null && secondaryCurves != null && source.GetCachedTableValue() != null && primaryCurves != null)
                {
                    ApplyCurves(data, primaryCurves, source.GetPrimaryLength());
                    ApplyLut(data, source.GetCachedTableValue());
                    ApplyCurves(data, secondaryCurves, source.GetPrimaryLength());
                    if (source.GetSecondaryLength() == 3 || secondaryCurves.Length == 3)
                        ApplyMatrix(data, source.GetCachedMatrixValue());
                    ApplyCurves(data, tertiaryCurves, source.GetSecondaryLength());
                }
                else if (tertiaryCurves != null && source.GetCachedTableValue() != null && primaryCurves != null)
                {
                    ApplyCurves(data, primaryCurves, source.GetPrimaryLength());
                    ApplyLut(data, source.GetCachedTableValue());
                    ApplyCurves(data, tertiaryCurves, source.GetSecondaryLength());
                }
                else if (tertiaryCurves != null && source.GetCachedMatrixValue() != null && secondaryCurves != null)
                {
                    // Secondary curves run before the matrix here, then tertiary curves close the
                    // chain.
                    ApplyCurves(data, secondaryCurves, source.GetPrimaryLength());
                    if (source.GetSecondaryLength() == 3 || secondaryCurves.Length == 3)
                        ApplyMatrix(data, source.GetCachedMatrixValue());
                    ApplyCurves(data, tertiaryCurves, source.GetSecondaryLength());
                }
                else if (tertiaryCurves != null)
                {
                    ApplyCurves(data, tertiaryCurves, source.GetSecondaryLength());
                }
            }
        }
        this.ApplyInputAdaptation(data);
    }
    /// <summary>
    /// Calls OnStep on each curve and returns the same array, not a copy; a null array passes
    /// through unchanged.
    /// </summary>
    private static RootFinder[] PrepareCurves(RootFinder[] listOfRoutines)
    {
        var prev = listOfRoutines;
        if(listOfRoutines != null)
        {
            for(var i = 0; i < listOfRoutines.Length; i++)
            {
                listOfRoutines[i].OnStep();
            }
        }
        return prev;
    }
    /// <summary>
    /// Maps the first count entries through the curve of the same position; count must not exceed
    /// either array's length. Example: with count 3 and four channels, the fourth value is left
    /// untouched.
    /// </summary>
    private static void ApplyCurves(float[] data, RootFinder[] listOfRoutines, int count)
    {
        if (listOfRoutines != null)
        {
            for (var i = 0; i < count; i++) data[i] = ColorMath2.Clamp01(listOfRoutines[i].Evaluate(data[i]));
        }
    }
    /// <summary>
    /// A null matrix leaves the data unchanged.
    /// </summary>
    private static void ApplyMatrix(float[] data, AffineMatrix4 matrix)
    {
        if (matrix != null)
            matrix.Transform(data);
    }
    /// <summary>
    /// A null table leaves the data unchanged.
    /// </summary>
    private static void ApplyLut(float[] data, ColorLut lut)
    {
        if (lut != null)
            lut.Interpolate(data);
    }
    [SpecialName]
    public override bool UsesLabAdaptation()
    {
        // Delegates to the source, so a null source makes this throw.
        return source.CanCacheData();
    }
}
