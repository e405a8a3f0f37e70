/// <summary>
/// Matches a string against two settable values through OptionBase.djtg. The first option is tested
/// first, so a value matching both returns First, and a value matching neither returns None. Clone
/// is a memberwise copy that shares the option strings.
/// </summary>
internal sealed class StringMatchOptions : OptionBase
{
	private string firstOption;

	private string secondOption;

	public StringMatchOptions()
	{
	}

	public override MatchKind Match(string value)
	{
		if (OptionBase.djtg(value, FirstOption()))
			return MatchKind.First;

		if (OptionBase.djtg(value, SecondOption()))
			return MatchKind.Second;

		return MatchKind.None;
	}

	internal override OptionBase Clone()
	{
		return (OptionBase)MemberwiseClone();
	}

	public string FirstOption()
	{
		return this.firstOption;
	}

	public void FirstOption(string value)
	{
		this.firstOption = value;
	}

	public string SecondOption()
	{
		return this.secondOption;
	}

	public void SecondOption(string value)
	{
		this.secondOption = value;
	}
}
