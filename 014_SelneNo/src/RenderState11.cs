/*
 * Holds rendering settings as public fields that callers read and write directly, so any code
 * sharing one instance sees the others' changes. The constructor sets the defaults, and
 * ResetLimits points every limit field at one holder built from a drawable's geometry.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the state used while rendering.
/// </summary>
internal sealed class RenderState11
{
    internal BlockDecoder.PixelFormat2 Format;

    internal int Depth;

    internal int Alignment;

    internal bool IsClipped;

    internal double Weight;

    internal double[] Coefficients;

    internal UnitDirection Offset;

    internal UnitDirection Direction;

    internal CurveHandle StartCurve;

    internal CurveHandle EndCurve;

    internal UnitDirection Normal;

    internal double Angle;

    internal double Rotation;

    internal bool IsVisible;

    internal int Step;

    internal int Count;

    internal int Level;

    internal int Index;

    internal CloneHolder StartLimit;

    internal CloneHolder SourceLimit;

    internal CloneHolder MinLimit;

    internal CloneHolder MaxLimit;

    internal CloneHolder EndLimit;

    internal ValueStack Stack = new ValueStack();

    internal System.Collections.Generic.Dictionary<int, int> IndexMap = new System.Collections.Generic.Dictionary<int, int>();

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderState11"/> class.
    /// </summary>
    public RenderState11()
    {
        Coefficients = new double[4];
        for (int i = 0; i < 4; i++)
        {
            Coefficients[i] = 0;
        }

        // Each of the three directions gets its own UnitDirection and is set through Normalize
        // from the vector (1, 0).
        Offset = new UnitDirection();
        Offset.Normalize(1, 0);
        Direction = new UnitDirection();
        Direction.Normalize(1, 0);
        Normal = new UnitDirection();
        Normal.Normalize(1, 0);
        // The two curve handles start as separate SampleAccumulator instances, not one shared
        // object.
        StartCurve = new SampleAccumulator();
        EndCurve = new SampleAccumulator();
        Angle = 0;
        Rotation = 0;
        // Visible, a step and alignment of one, and the Tiled format are the defaults. Depth,
        // Weight, Count, Level and Index stay zero, and the five limits stay null until
        // ResetLimits runs.
        IsVisible = true;
        Step = 1;
        Alignment = 1;
        Format = BlockDecoder.PixelFormat2.Tiled;
    }

    /// <summary>
    /// Sets all limits to a holder of the drawable's geometry.
    /// </summary>
    /// <param name="drawable">The drawable.</param>
    public void ResetLimits(Drawable drawable)
    {
        // The geometry must be an AccumulationBuffer or the cast throws. All five limits then
        // refer to this one holder, so a change made through any of them shows through all until a
        // field is reassigned.
        SourceLimit = new CloneHolder((AccumulationBuffer)drawable.GetGeometry());
        StartLimit = SourceLimit;
        MinLimit = SourceLimit;
        MaxLimit = SourceLimit;
        EndLimit = SourceLimit;
    }
}
