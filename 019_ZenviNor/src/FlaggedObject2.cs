/// <summary>
/// Writes true whenever the base class applies its true flag.
/// </summary>
internal class FlaggedObject2 : VportTableWriter
{
    protected override void ApplyTrueFlag()
    {
        WriteFlag(arg: true);
    }
}
