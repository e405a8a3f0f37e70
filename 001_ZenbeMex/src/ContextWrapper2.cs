/// <summary>
/// Pairs a curve with a random source and passes the size of the curve's field to the base. The
/// key-based constructor wraps the key in a LegacyCurve, and GetLegacyTarget returns that key, or
/// null for any other curve.
/// </summary>
internal sealed class ContextWrapper2 : CountedItem
{
    private readonly FieldCurve _curve;

    public ContextWrapper2(FieldCurve curve, RandomSource3 random) : base(random, curve.GetField().GetFieldSize())
    {
        _curve = curve;
    }

    public ContextWrapper2(ResourceKey2 key, RandomSource3 random) : this(LegacyCurve.FromKey(key), random)
    {
    }

    public FieldCurve GetTarget()
    {
        return _curve;
    }

    public ResourceKey2 GetLegacyTarget()
    {
        return (_curve as LegacyCurve)?.GetKey();
    }
}
