/// <summary>
/// Applies the disabled flag by writing false through the base class WriteFlag.
/// </summary>
internal sealed class DisabledFlagWriter : CadFlagWriterBase
{
    protected override void ApplyDisabledFlag()
    {
        WriteFlag(false);
    }
}
