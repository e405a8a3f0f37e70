internal sealed partial class SeparatorToken : IndexRange2
{
	/// <summary>
	/// Shared sentinel with both bounds -1; GetUnset returns this same instance every time.
	/// </summary>
	static readonly SeparatorToken unset = new SeparatorToken(-1, -1);

	[System.Runtime.CompilerServices.SpecialName]
	public override StepTokenKind CreateHandle()
	{
        return StepTokenKind.Comma;
	}
	public override string ToString()
	{
        return ResourceStrings2.GetString(-923330500);
	}
	public static SeparatorToken GetUnset()
	{
        return unset;
	}
}
