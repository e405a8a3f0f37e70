/// <summary>
/// An immutable holder for a character, a string and a flag, each set once and read through its
/// getter.
/// </summary>
internal sealed class ParsedToken
{
	private readonly char symbol;

	private readonly string text;

	private readonly bool flag;

	internal ParsedToken(char symbol, string text, bool flag)
	{
		this.symbol = symbol;
		this.text = text;
		this.flag = flag;
	}

	internal char GetSymbol()
	{
		return symbol;
	}

	internal string GetText()
	{
		return text;
	}

	internal bool IsFlagSet()
	{
		return flag;
	}
}
