/// <summary>
/// Writes a constant true flag whenever the base writer applies flags.
/// </summary>
internal class TrueFlagSetter : StyleTableWriter
{
	protected override void ApplyFlags()
	{
		WriteFlag(true);
	}
}
