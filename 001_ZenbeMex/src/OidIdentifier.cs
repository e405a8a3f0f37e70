/// <summary>
/// Passes a fixed message from StringTable2 to its MessageExceptionBase base.
/// </summary>
internal sealed class OidIdentifier : MessageExceptionBase
{
    internal OidIdentifier() : base(StringTable2.Lookup(-2076440006)) { }
}
