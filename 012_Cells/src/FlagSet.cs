/// <summary>
/// Keeps flags as bits in one uint: Set ORs a flag in, and IsSet tests whether it is present.
/// </summary>
internal sealed class FlagSet
{
	private uint flags;

	internal bool IsSet(FlagValue2 flag)
	{
		FlagSet flagSet = this;
		return (flagSet.flags & (uint)flag) != 0U;
	}

	internal void Set(FlagValue2 flag)
	{
		this.flags |= (uint)flag;
	}
}
