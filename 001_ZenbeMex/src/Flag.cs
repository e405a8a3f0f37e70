/// <summary>
/// Wraps 0 and 1 in two shared instances; FromInt returns the matching one and throws
/// ArgumentException for any other integer.
/// </summary>
internal sealed class Flag : IntegerValue
{
	public static readonly Flag Off = new Flag(0);

	public static readonly Flag On = new Flag(1);

	private Flag(int value)
		: base(value)
	{
	}

	public static Flag FromInt(int kind)
	{
		if (kind == 0)
		{
			return Off;
		}
		if (kind == 1)
		{
			return On;
		}
		throw new System.ArgumentException(StringTable.cgza(1245998330) + kind, StringTable.cgza(1245998316));
	}
}
