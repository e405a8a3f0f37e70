/// <summary>
/// Stateless applier, shared through Instance, whose WriteTo pops three values off the DecodeState.
/// </summary>
internal sealed class EndOfLineMarker : ApplierBase
{
    public EndOfLineMarker()
    {
    }

    public static readonly EndOfLineMarker Instance = new EndOfLineMarker();

    public override void WriteTo(DecodeState state)
    {
        state.PopValues(3);
    }
}
