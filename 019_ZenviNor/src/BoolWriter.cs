/// <summary>
/// Overrides the disabled-flag hook so that it always writes a false flag.
/// </summary>
internal sealed class BoolWriter : TextEntryBase
{
    protected override void WriteDisabledFlag()
    {
        WriteFlag(false);
    }
}
