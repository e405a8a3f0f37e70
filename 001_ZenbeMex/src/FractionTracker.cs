using System;
using System.Collections.Generic;

/// <summary>
/// Rounds values down to a fixed step and records the remainder for each key.
/// </summary>
internal sealed class FractionTracker : IScaleCalculator
{
    /// <summary>
    /// ctor
    /// </summary>
    public FractionTracker()
    {
        m_Fonts = new Dictionary<Section2, float>();
    }

    /// <summary>
    /// Returns the input rounded down to a multiple of the step.
    /// The remainder is recorded for the given key.
    /// </summary>
    public float Scale(float indentInPoints, Section2 g)
    {
        // A null key returns the input unrounded and records nothing.
        if (g == null)
            return indentInPoints;

        // Floor rounds toward negative infinity. For example, 0.12 gives 0.1 with 0.02 recorded,
        // and -0.12 gives -0.15 with 0.03 recorded. Float arithmetic makes both approximate.
        float approximation = (float)Math.Floor(indentInPoints / m_emSize) * m_emSize;
        float displacement = indentInPoints - approximation;
        // Replaces any earlier remainder for the same key.
        m_Fonts[g] = displacement;

        return approximation;
    }

    private readonly Dictionary<Section2, float> m_Fonts;

    private const float m_emSize = 0.05f;

}   // end class FractionTracker
