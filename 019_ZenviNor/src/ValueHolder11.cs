/// <summary>
/// Holds one EntityCodeKind value, which stays at the enum default until SetValue runs.
/// </summary>
internal sealed class ValueHolder11 : RecordBase3
{
    private EntityCodeKind _Value;

    internal EntityCodeKind GetValue()
    {
        return _Value;
    }

    internal void SetValue(EntityCodeKind value)
    {
        _Value = value;
    }
}
