/*
 * Holds one boolean fixed at construction and reports it through IsEnabled; an instance never
 * changes.
 */
#pragma warning disable
internal sealed partial class BoolFlag
{
	private readonly bool enabled;
	public BoolFlag(bool value) => enabled = value;
	public static readonly BoolFlag Default = new BoolFlag();

	public bool IsEnabled()
	{
		return enabled;
	}
}
#pragma warning restore
