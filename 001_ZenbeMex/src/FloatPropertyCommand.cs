/// <summary>
/// Parameterized action of kind FloatProperty. Each float passed to ApplyValue is written to the
/// format of its block source through SetValue.
/// </summary>
internal sealed class FloatPropertyCommand : ParameterizedAction
{
    public FloatPropertyCommand(BlockSource source)
        : base(LayoutKind.FloatProperty, source)
    {
    }

    internal override void ApplyValue(float value)
    {
        GetSource().GetFormat().SetValue(value);
    }
}
