/// <summary>
/// Gain action that passes each applied float value down a call chain reached from cqft().
/// </summary>
internal sealed class GainProcessor : ParameterizedAction
{
    public GainProcessor(BlockSource source) : base(LayoutKind.Gain, source) { }

    internal override void ApplyValue(float value) {
        cqft().elmg().dsvz(value);
    }
}
