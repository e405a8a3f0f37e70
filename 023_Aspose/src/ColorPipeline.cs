/// <summary>
/// Passes one colour vector, in place, through a chain of per-channel curves, a matrix and a lookup
/// table, all taken from the RecordBase given as source. UpdateWhiteAdaptation must run before
/// Transform: it checks the record and fills the three curve sets, and without them every curve
/// stage is skipped. Transform wraps the chain in the base pre- and post-adjustment, optionally
/// feeds the tracker, and picks a forward or mirrored stage order from ipl(). Which stages run
/// depends on which curve sets, matrix and table are present.
/// </summary>
internal sealed class ColorPipeline : ColorTransform2
{
    /// <summary>
    /// Null when the source is not a RecordBase; UpdateWhiteAdaptation then throws
    /// FormatFailureException.
    /// </summary>
    private readonly RecordBase lutRecord;

    /// <summary>
    /// Exists only when a destination was given; it then receives each colour after the
    /// pre-adjustment.
    /// </summary>
    private readonly ValueTracker tracker;

    private CurveTagData[] curvesA;

    private CurveTagData[] curvesB;

    private CurveTagData[] curvesM;

    private readonly PostProcessor postProcessor;

    public override bool GetWhitePoint()
    {
        return this.lutRecord.IsSupported();
    }

    public ColorPipeline(CurveData source, CurveData destination)
    {
        this.lutRecord = (source as RecordBase);
        this.curvesA = null;
        this.curvesB = null;
        this.curvesM = null;
        this.postProcessor = null;
        if (destination != null)
        {
            this.tracker = new ValueTracker();
        }
    }

    /// <summary>
    /// Any of the three lists may come back null, which removes the stages that use it from
    /// Transform's branch choices.
    /// </summary>
    public override void UpdateWhiteAdaptation()
    {
        base.UpdateWhiteAdaptation();
        if (this.lutRecord == null)
        {
            throw new FormatFailureException();
        }
        this.curvesA = ColorPipeline.PrepareCurves(this.lutRecord.t());
        this.curvesB = ColorPipeline.PrepareCurves(this.lutRecord.B());
        this.curvesM = ColorPipeline.PrepareCurves(this.lutRecord.n());
        // The table's offsets are built here, before Transform interpolates through it.
        if (this.lutRecord.ipn() != null)
        {
            this.lutRecord.ipn().BuildOffsets();
        }
    }

    /// <summary>
    /// color needs at least as many entries as the largest channel count the record reports, since
    /// the curve stages index it directly.
    /// </summary>
    public override void Transform(float[] color)
    {
        this.ApplyPreAdjustment(color);
        if (this.tracker != null)
        {
            this.tracker.d(color);
        }
        RecordBase record = this.lutRecord;
        // When true, chains start with curvesB and end with curvesA where it is used; when false
        // they run mirrored. The FrameReader and FormatBase paths instead start with the matrix.
        if (record.ipl())
        {
            // Fixed order for these record types: matrix, curvesB over ipm() channels, table,
            // curvesA over ipp() channels; a null part is skipped.
            if (record is FrameReader || record is FormatBase)
            {
                ColorPipeline.ApplyMatrix(color, record.ipo());
                ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipm());
                ColorPipeline.ApplyLut(color, record.ipn());
                ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipp());
            }
            else if (record.ipp() > 3)
            {
                // With ipp() above 3, only the full chain and the curvesB-table-curvesA chain are
                // tried; if neither has its parts, no stage runs.
                if (this.curvesB != null && record.ipo() != null && this.curvesM != null && record.ipn() != null && this.curvesA != null)
                {
                    ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipm());
                    // ipp() is above 3 here, so the matrix depends only on curvesM holding exactly
                    // three curves.
                    if (record.ipp() == 3 || this.curvesM.Length == 3)
                    {
                        ColorPipeline.ApplyMatrix(color, record.ipo());
                    }
                    ColorPipeline.ApplyCurves(color, this.curvesM, (int)record.ipm());
                    ColorPipeline.ApplyLut(color, record.ipn());
                    ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipp());
                }
                else if (this.curvesB != null && record.ipn() != null && this.curvesA != null)
                {
                    ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipm());
                    ColorPipeline.ApplyLut(color, record.ipn());
                    ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipp());
                }
            }
            else if (this.curvesB != null && record.ipo() != null && this.curvesM != null && record.ipn() != null && this.curvesA != null)
            {
                // With ipp() of 3 or less, chains are tried from most to least complete.
                ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipm());
                // Example: an ipp() of 3 applies the matrix even when curvesM has one curve; an
                // ipp() of 1 with four curves in curvesM skips it.
                if (record.ipp() == 3 || this.curvesM.Length == 3)
                {
                    ColorPipeline.ApplyMatrix(color, record.ipo());
                }
                ColorPipeline.ApplyCurves(color, this.curvesM, (int)record.ipm());
                ColorPipeline.ApplyLut(color, record.ipn());
                ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipp());
            }
            else if (this.curvesB != null && record.ipn() != null && this.curvesA != null)
            {
                ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipm());
                ColorPipeline.ApplyLut(color, record.ipn());
                ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipp());
            }
            else if (this.curvesB != null && record.ipo() != null && this.curvesM != null)
            {
                // Without a table: curvesB, the optional matrix, then curvesM over ipp() channels
                // instead of ipm().
                ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipm());
                if (record.ipp() == 3 || this.curvesM.Length == 3)
                {
                    ColorPipeline.ApplyMatrix(color, record.ipo());
                }
                ColorPipeline.ApplyCurves(color, this.curvesM, (int)record.ipp());
            }
            else if (this.curvesB != null)
            {
                // Last resort when only curvesB exists, run over ipp() channels.
                ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipp());
            }
        }
        else if (record is FrameReader || record is FormatBase)
        {
            // Mirrored fixed order: matrix, curvesA over ipm() channels, table, curvesB over ipp()
            // channels.
            ColorPipeline.ApplyMatrix(color, record.ipo());
            ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipm());
            ColorPipeline.ApplyLut(color, record.ipn());
            ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipp());
        }
        else if (record.ipm() > 3)
        {
            // With ipm() above 3, the full mirrored chain ends with the optional matrix and
            // curvesB; if neither chain has its parts, nothing runs.
            if (this.curvesB != null && record.ipo() != null && this.curvesM != null && record.ipn() != null && this.curvesA != null)
            {
                ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipm());
                ColorPipeline.ApplyLut(color, record.ipn());
                ColorPipeline.ApplyCurves(color, this.curvesM, (int)record.ipm());
                if (record.ipp() == 3 || this.curvesM.Length == 3)
                {
                    ColorPipeline.ApplyMatrix(color, record.ipo());
                }
                ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipp());
            }
            else if (this.curvesB != null && record.ipn() != null && this.curvesA != null)
            {
                ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipm());
                ColorPipeline.ApplyLut(color, record.ipn());
                ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipp());
            }
        }
        else if (this.curvesB != null && record.ipo() != null && this.curvesM != null && record.ipn() != null && this.curvesA != null)
        {
            ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipm());
            ColorPipeline.ApplyLut(color, record.ipn());
            ColorPipeline.ApplyCurves(color, this.curvesM, (int)record.ipm());
            if (record.ipp() == 3 || this.curvesM.Length == 3)
            {
                ColorPipeline.ApplyMatrix(color, record.ipo());
            }
            ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipp());
        }
        else if (this.curvesB != null && record.ipn() != null && this.curvesA != null)
        {
            ColorPipeline.ApplyCurves(color, this.curvesA, (int)record.ipm());
            ColorPipeline.ApplyLut(color, record.ipn());
            ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipp());
        }
        else if (this.curvesB != null && record.ipo() != null && this.curvesM != null)
        {
            // This tableless path needs curvesB present but skips curvesA, starting at curvesM.
            ColorPipeline.ApplyCurves(color, this.curvesM, (int)record.ipm());
            if (record.ipp() == 3 || this.curvesM.Length == 3)
            {
                ColorPipeline.ApplyMatrix(color, record.ipo());
            }
            ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipp());
        }
        else if (this.curvesB != null)
        {
            ColorPipeline.ApplyCurves(color, this.curvesB, (int)record.ipp());
        }
        // Runs on every path, including those where no stage applied.
        this.ApplyPostAdjustment(color);
    }

    /// <summary>
    /// Calls the parameterless o5iFd() on each curve and returns the same array, not a copy, so the
    /// fields share the record's curve objects; null stays null.
    /// </summary>
    private static CurveTagData[] PrepareCurves(CurveTagData[] curves)
    {
        CurveTagData[] prepared = curves;
        if (curves != null)
        {
            for (int i = 0; i < curves.Length; i++)
            {
                prepared[i].o5iFd();
            }
        }
        return prepared;
    }

    /// <summary>
    /// Replaces each of the first channelCount entries with its curve's o5iFd result, passed
    /// through ColorMath2.Clamp01. curves and color both need at least channelCount entries, and
    /// null curves leave color unchanged.
    /// </summary>
    private static void ApplyCurves(float[] color, CurveTagData[] curves, int channelCount)
    {
        if (curves != null)
        {
            for (int i = 0; i < channelCount; i++)
            {
                color[i] = ColorMath2.Clamp01(curves[i].o5iFd(color[i]));
            }
        }
    }

    /// <summary>
    /// Like ApplyLut, does nothing when given null.
    /// </summary>
    private static void ApplyMatrix(float[] color, PostProcessor matrix)
    {
        if (matrix != null)
        {
            matrix.d(color);
        }
    }

    private static void ApplyLut(float[] color, CubeLut lut)
    {
        if (lut != null)
        {
            lut.Interpolate(color);
        }
    }
}
