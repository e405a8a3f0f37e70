using System;

internal sealed class FloatArrayData : tkw, IEquatable<FloatArrayData>
{
    /// <summary>
    /// The Floats.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly float[] floats;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:FloatArrayData" /> class.
    /// </summary>
    /// <param name="floats">The floats.</param>
    public FloatArrayData(float[] floats)
    : base(dd.Samf)
    {
        ArgumentChecks2.eprv(floats, StringTable2.Lookup(-2077842177));
        // An empty array is rejected as well as a null one.
        ArgumentChecks2.eprv(floats.Length != 0, StringTable2.Lookup(-2077842177), StringTable2.Lookup(-2077842196));
        this.floats = floats;
    }

    /// <summary>Gets the floats.</summary>
    /// <returns>The floats.</returns>
    public float[] Values()
    {
        // The stored array is returned itself, so changes by the caller affect this instance.
        return floats;
    }

    /// <summary>Compares the current object with another object of the same type.</summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>True if this instance is equal to the <paramref name="other" />, otherwise, false.</returns>
    public bool Equals(FloatArrayData other)
    {
        // Equality is decided entirely by the base type.
        return base.Equals(other);
    }
}
