/// <summary>
/// Delimited record set up by its base with true and a '-' character.
/// </summary>
internal sealed class DashPadder : DelimitedRecordBase
{
    public DashPadder() : base(true, '-') { }
}
