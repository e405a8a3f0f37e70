/// <summary>
/// Provides methods for transformations with pixels for color transformations.
/// </summary>
internal sealed class ColorPipeline : ColorStage
{
    /// <summary>
    /// Source record seen as a PixelProcessor2, or null when the source is another type; Prepare
    /// rejects the null case with a PipelineException, and Transform and HasBlackPointCompensation
    /// need it set.
    /// </summary>
    private readonly PixelProcessor2 processor;
    /// <summary>
    /// Exists only when a target record was passed in; when present, Transform runs it on the
    /// values before any curve, matrix or lookup table step.
    /// </summary>
    private readonly SamplePipeline pipeline;
    /// <summary>
    /// These three curve sets stay null until Prepare fills them from the processor's first, third
    /// and second buffers, and any of them may remain null when the processor has no such buffers.
    /// </summary>
    private CurveSolver[] firstCurves;
    private CurveSolver[] thirdCurves;
    private CurveSolver[] secondCurves;
    private readonly Matrix3 matrix;

    public ColorPipeline(
        ObjectRecord source,
        ObjectRecord target)
    {
        // The as-cast gives null instead of throwing for a source of another type, so the failure
        // surfaces later in Prepare.
        processor = (object)source as PixelProcessor2;
        firstCurves = null;
        thirdCurves = null;
        secondCurves = null;
        matrix = null;
        if (target != null)
        {
            pipeline = new SamplePipeline();
        }
    }

    /// <summary>
    /// Performs a preliminary processing stage.
    /// </summary>
    public override void Prepare()
    {
        base.Prepare();
        if (processor == null)
        {
            throw new PipelineException();
        }

        // PrepareCurves returns the same array, so a null buffer set stays null here and later
        // makes Transform pick a shorter chain.
        firstCurves = PrepareCurves(processor.RawFirstBuffers());
        thirdCurves = PrepareCurves(processor.RawThirdBuffers());
        secondCurves = PrepareCurves(processor.RawSecondBuffers());
        // The lookup table is optional and is prepared only when the processor has one.
        if (processor.RawLookupTable() != null)
        {
            processor.RawLookupTable()
                .Prepare();
        }
    }

    /// <summary>
    /// Processes the specified values.
    /// </summary>
    /// <param name="values">The values.</param>
    public override void Transform(float[] values)
    {
        // The order is fixed: the opening correction, then the optional sample pipeline, then one
        // chain of curves, matrix and lookup table, then the closing correction.
        ApplyCorrectionIfReverse(values);
        if (pipeline != null)
        {
            pipeline.Process(values);
        }

        PixelProcessor2 source = processor;
        // When the primary size is in use, data goes from the third curves toward the first
        // curves; the other branch runs the same parts in the opposite order, starting with the
        // first curves and ending with the third.
        if (source
            .GetUsePrimarySize())
        {
            // For GlyphWidthTable and TransformRecord sources the matrix runs first and the second
            // curves are skipped; the Apply helpers each skip a null part, so no null checks are
            // made here.
            if (
                (object)source is GlyphWidthTable || (object)source is TransformRecord)
            {
                ApplyMatrix(values, source.RawColorMatrix());
                ApplyCurves(values, thirdCurves, source.GetPrimarySize());
                ApplyLookupTable(values, source.RawLookupTable());
                ApplyCurves(values, firstCurves, source.GetSecondarySize());
            }
            else if (source.GetSecondarySize() > 3)
            {
                if (
                    thirdCurves != null &&
                        source.RawColorMatrix() != null &&
                            secondCurves != null &&
                                source.RawLookupTable() != null &&
                                    firstCurves !=
                                        null)
                {
                    ApplyCurves(values, thirdCurves, source.GetPrimarySize());
                    // In this branch the secondary size is above three, so the matrix runs only
                    // when there are exactly three second curves.
                    if (
                        source.GetSecondarySize() == 3 ||
                            secondCurves.Length == 3)
                    {
                        ApplyMatrix(values, source.RawColorMatrix());
                    }

                    ApplyCurves(values, secondCurves, source.GetPrimarySize());
                    ApplyLookupTable(values, source.RawLookupTable());
                    ApplyCurves(values, firstCurves, source.GetSecondarySize());
                }
                else if (
                    thirdCurves != null && source.RawLookupTable() != null && firstCurves != null)
                {
                    ApplyCurves(values, thirdCurves, source.GetPrimarySize());
                    ApplyLookupTable(values, source.RawLookupTable());
                    ApplyCurves(values, firstCurves, source.GetSecondarySize());
                }
            }
            else if (
                thirdCurves != null && source.RawColorMatrix() != null && secondCurves != null && source.RawLookupTable() != null && firstCurves != null)
            {
                ApplyCurves(values, thirdCurves, source.GetPrimarySize());
                if (
                    source.GetSecondarySize() == 3 ||
                        secondCurves.Length ==
                            3)
                {
                    ApplyMatrix(values, source.RawColorMatrix());
                }

                ApplyCurves(values, secondCurves, source.GetPrimarySize());
                ApplyLookupTable(values, source.RawLookupTable());
                ApplyCurves(values, firstCurves, source.GetSecondarySize());
            }
            else if (
                thirdCurves != null && source.RawLookupTable() != null && firstCurves != null)
            {
                ApplyCurves(values, thirdCurves, source.GetPrimarySize());
                ApplyLookupTable(values, source.RawLookupTable());
                ApplyCurves(values, firstCurves, source.GetSecondarySize());
            }
            else if (thirdCurves != null && source.RawColorMatrix() != null && secondCurves != null)
            {
                ApplyCurves(values, thirdCurves, source.GetPrimarySize());
                if (
                    source.GetSecondarySize() == 3 ||
                        secondCurves.Length ==
                            3)
                {
                    ApplyMatrix(values, source.RawColorMatrix());
                }

                ApplyCurves(values, secondCurves, source.GetSecondarySize());
            }
            else if (thirdCurves != null)
            {
                ApplyCurves(values, thirdCurves, source.GetSecondarySize());
            }
        }
        else if (
            (object)source is GlyphWidthTable || (object)source is TransformRecord)
        {
            ApplyMatrix(values, source.RawColorMatrix());
            ApplyCurves(values, firstCurves, source.GetPrimarySize());
            ApplyLookupTable(values, source.RawLookupTable());
            ApplyCurves(values, thirdCurves, source.GetSecondarySize());
        }
        else if (source.GetPrimarySize() > 3)
        {
            if (
                thirdCurves != null &&
                    source.RawColorMatrix() != null &&
                        secondCurves != null &&
                            source.RawLookupTable() != null &&
                                firstCurves !=
                                    null)
            {
                ApplyCurves(values, firstCurves, source.GetPrimarySize());
                ApplyLookupTable(values, source.RawLookupTable());
                ApplyCurves(values, secondCurves, source.GetPrimarySize());
                if (
                    source.GetSecondarySize() == 3 ||
                        secondCurves.Length == 3)
                {
                    ApplyMatrix(values, source.RawColorMatrix());
                }

                ApplyCurves(values, thirdCurves, source.GetSecondarySize());
            }
            else if (
                thirdCurves != null && source.RawLookupTable() != null && firstCurves != null)
            {
                ApplyCurves(values, firstCurves, source.GetPrimarySize());
                ApplyLookupTable(values, source.RawLookupTable());
                ApplyCurves(values, thirdCurves, source.GetSecondarySize());
            }
        }
        else if (
            thirdCurves != null && source.RawColorMatrix() != null && secondCurves != null && source.RawLookupTable() != null && firstCurves != null)
        {
            ApplyCurves(values, firstCurves, source.GetPrimarySize());
            ApplyLookupTable(values, source.RawLookupTable());
            ApplyCurves(values, secondCurves, source.GetPrimarySize());
            if (
                source.GetSecondarySize() == 3 ||
                    secondCurves.Length ==
                        3)
            {
                ApplyMatrix(values, source.RawColorMatrix());
            }

            ApplyCurves(values, thirdCurves, source.GetSecondarySize());
        }
        else if (
            thirdCurves != null && source.RawLookupTable() != null && firstCurves != null)
        {
            ApplyCurves(values, firstCurves, source.GetPrimarySize());
            ApplyLookupTable(values, source.RawLookupTable());
            ApplyCurves(values, thirdCurves, source.GetSecondarySize());
        }
        else if (
            thirdCurves != null && source.RawColorMatrix() != null && secondCurves != null)
        {
            ApplyCurves(values, secondCurves, source.GetPrimarySize());
            if (
                source.GetSecondarySize() == 3 ||
                    secondCurves.Length ==
                        3)
            {
                ApplyMatrix(values, source.RawColorMatrix());
            }

            ApplyCurves(values, thirdCurves, source.GetSecondarySize());
        }
        else if (thirdCurves != null)
        {
            ApplyCurves(values, thirdCurves, source.GetSecondarySize());
        }
        // The closing correction runs on every path, after whichever chain was taken.
        ApplyCorrectionIfForward(values);
    }

    /// <summary>
    /// Prepares each curve in place and returns the same array reference; a null array comes back
    /// as null.
    /// </summary>
    private static CurveSolver[] PrepareCurves(CurveSolver[] curves)
    {
        CurveSolver[] result = curves;
        if (curves != null)
        {
            for (int i = 0; i < curves.Length; i++)
            {
                result[i]
                    .Prepare();
            }
        }
        return result;
    }

    /// <summary>
    /// Evaluates curve i on value i for the first count entries and clamps each result with
    /// ColorMath2.ClampUnit; count must not exceed the length of either array. A null curve set
    /// leaves the values unchanged.
    /// </summary>
    private static void ApplyCurves(float[] values, CurveSolver[] curves, int count)
    {
        if (curves != null)
        {
            for (int i = 0; i < count; i++)
            {
                values[i] =
                    ColorMath2.ClampUnit(curves[i]
                        .Evaluate(values[i]));
            }
        }
    }

    /// <summary>
    /// A null matrix here, and a null table in ApplyLookupTable, is a no-op, which lets Transform
    /// call these without checking first.
    /// </summary>
    private static void ApplyMatrix(float[] values, Matrix3 matrix)
    {
        if (matrix != null)
        {
            matrix.TransformPoint(values);
        }
    }

    private static void ApplyLookupTable(float[] values, PixelBlockDecoder table)
    {
        if (table != null)
        {
            table.Interpolate(values);
        }
    }

    /// <summary>
    /// Reports the processor's IsPartial value, so it needs a non-null processor.
    /// </summary>
    public override bool HasBlackPointCompensation()
    {
        return processor.IsPartial();
    }
}
