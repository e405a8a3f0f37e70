/// <summary>
/// Result of kind IW holding one float, which ToString formats with WeightedOwner.Culture and a
/// resource format string.
/// </summary>
internal sealed class ScalarValueNode : ResultBase
{
    private readonly float scalar;
    public ScalarValueNode(float value) : base(ValueKind5.IW)
    {
        scalar = value;
    }
    public float GetScalar()
    {
        return scalar;
    }
    public override string ToString()
    {
        return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923582249), scalar);
    }
}
