/// <summary>
/// Wraps a base record and adds a settable 16-bit flags value.
/// </summary>
internal sealed class FlagsContext : RecordBase4
{
	private ushort flags;

	internal FlagsContext(RecordBase4 d)
		: base(d)
	{
	}

	internal ushort GetFlags()
	{
		return flags;
	}

	internal void SetFlags(ushort d)
	{
		flags = d;
	}
}
