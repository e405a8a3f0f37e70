/*
 * Wraps a non-empty float array of curve samples. The constructor rejects a null or empty array
 * through Guard.Check and stores the reference without copying, and GetElements returns that same
 * array.
 */
using System;
using System.Diagnostics;

internal sealed class FloatVector2 : ArrayBase2, IEquatable<FloatVector2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float[] elements;

    public FloatVector2(float[] elements) : base(TagKind.SampledCurveSegment)
    {
        Guard.Check<float[]>(elements, StringTable.GetString(1246199220));
        Guard.Check(elements.Length != 0, StringTable.GetString(1246199220), StringTable.GetString(1246199193));
        this.elements = elements;
    }

    public float[] GetElements()
    {
        return elements;
    }

    public bool Equals(FloatVector2 other)
    {
        return base.Equals(other);
    }
}
