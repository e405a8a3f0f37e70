/// <summary>
/// Serializable set of geometry parameters that can be built in three ways: copied from another
/// instance, copied and scaled by a factor, or given every value directly. Both copy constructors
/// recompute NegatedLength as minus the new Length and LastExtent as the new Extent instead of
/// copying them. The direct constructor stores whatever values it is given.
/// </summary>
[ConfigurationAttribute(FormatKind.Binary)]
internal sealed class GeometryState {
    [SerializedAttribute]
    internal float Scale;

    [SerializedAttribute]
    internal int Mode;

    [SerializedAttribute]
    internal float OffsetX;

    [SerializedAttribute]
    internal float Length;

    [SerializedAttribute]
    internal int Segments;

    [SerializedAttribute]
    internal float[] Weights;

    [SerializedAttribute]
    internal float Start;

    [SerializedAttribute]
    internal float End;

    [SerializedAttribute]
    internal float Spread;

    [SerializedAttribute]
    internal float Tension;

    [SerializedAttribute]
    internal float Extent;

    /// <summary>
    /// The copy constructors keep this equal to -Length.
    /// </summary>
    [SerializedAttribute]
    internal float NegatedLength;

    /// <summary>
    /// The copy constructors keep this equal to Extent.
    /// </summary>
    [SerializedAttribute]
    internal float LastExtent;

    public GeometryState() {
    }

    public GeometryState(GeometryState source) {
        Length = source.GetLength();
        Segments = source.GetSegments();
        Weights = source.GetWeights();
        Start = source.GetStart();
        End = source.GetEnd();
        Scale = source.GetScale();
        Mode = source.GetMode();
        OffsetX = source.GetOffsetX();
        Spread = source.GetSpread();
        Tension = source.GetTension();
        Extent = source.GetExtent();
        // Derived from the new Length, so a NegatedLength that was set independently through the
        // full constructor does not carry over.
        NegatedLength = -Length;
        LastExtent = Extent;
    }

    public GeometryState(GeometryState source, float factor) {
        // Length, Start, End, OffsetX, Spread, Tension, Extent and each weight are multiplied by
        // factor, while Scale, Mode and Segments are copied unchanged. With factor 0.5 and Length
        // 10, Length becomes 5 and NegatedLength becomes -5.
        Length = source.GetLength() * factor;
        Segments = source.GetSegments();
        Weights = source.GetWeights();
        for (int i = 0; i < Weights.Length; i++) {
            Weights[i] *= factor;
        }

        Start = source.GetStart() * factor;
        End = source.GetEnd() * factor;
        Scale = source.GetScale();
        Mode = source.GetMode();
        OffsetX = source.GetOffsetX() * factor;
        Spread = source.GetSpread() * factor;
        Tension = source.GetTension() * factor;
        Extent = source.GetExtent() * factor;
        NegatedLength = -Length;
        LastExtent = Extent;
    }

    /// <summary>
    /// Takes every field as given, including NegatedLength and LastExtent, with no check that they
    /// equal -length and extent.
    /// </summary>
    public GeometryState(float length, int segments, float[] weights, float start, float end, float scale, int mode, float offsetX, float spread, float tension, float extent, float negatedLength, float lastExtent) {
        Length = length;
        Segments = segments;
        Weights = weights;
        Start = start;
        End = end;
        Scale = scale;
        Mode = mode;
        OffsetX = offsetX;
        Spread = spread;
        Tension = tension;
        Extent = extent;
        NegatedLength = negatedLength;
        LastExtent = lastExtent;
    }

    public float GetLength() {
        return Length;
    }

    public int GetSegments() {
        return Segments;
    }

    public float[] GetWeights() {
        return Weights;
    }

    public float GetStart() {
        return Start;
    }

    public float GetEnd() {
        return End;
    }

    public float GetTension() {
        return Tension;
    }

    public float GetExtent() {
        return Extent;
    }

    public float GetNegatedLength() {
        return NegatedLength;
    }

    public float GetLastExtent() {
        return LastExtent;
    }

    public float GetScale() {
        return Scale;
    }

    public int GetMode() {
        return Mode;
    }

    public float GetOffsetX() {
        return OffsetX;
    }

    public float GetSpread() {
        return Spread;
    }
}
