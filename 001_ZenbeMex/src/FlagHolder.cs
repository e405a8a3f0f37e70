/// <summary>
/// Holds a ChoiceSetNine value, a flag word and three further integers; each helper tests one bit
/// of Flags, 32, 64 or 128.
/// </summary>
internal sealed class FlagHolder
{
	internal bool IsFlag32Set()
	{
		return (this.Flags & 32) != 0;
	}

	internal bool IsFlag64Set()
	{
		return (this.Flags & 64) != 0;
	}

	internal bool IsFlag128Set()
	{
		return (this.Flags & 128) != 0;
	}

	internal ChoiceSetNine Choice;

	internal int Flags;

	internal int Position;

	internal int Limit;

	internal int Extra;
}
