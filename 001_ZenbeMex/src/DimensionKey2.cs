/*
 * Key that wraps a SampleTable2 and is tagged SignatureTag.Clut. Two keys are equal only when the
 * base comparison passes and their tables compare equal.
 */
using System;

internal sealed class DimensionKey2 : DecorationKey, IEquatable<DimensionKey2>
{
    #region Declarations

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    readonly SampleTable2 chart;

    #endregion

    #region Public

    /// <summary>
    /// The base call runs before the null check, so the fallbacks of 1 only avoid a
    /// NullReferenceException there; a null chart still throws ArgumentNullException.
    /// </summary>
    public DimensionKey2(SampleTable2 chart)
        : base(SignatureTag.Clut, chart?.GetCount() ?? 1, chart?.GetWidth() ?? 1)
    {
        this.chart = chart ?? throw new ArgumentNullException("chart");
    }

    public SampleTable2 GetSource4()
    {
        return chart;
    }

    public override bool Equals(DecorationKey other)
    {
        if (base.Equals(other) && other is DimensionKey2 operand)
            return GetSource4().Equals(operand.GetSource4());

        return false;
    }

    public bool Equals(DimensionKey2 other)
    {
        return Equals((DecorationKey)other);
    }

    #endregion
}
