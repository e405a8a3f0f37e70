internal sealed partial class RightParenToken : IndexRange2
{
/// <summary>
/// Shared token with range (-1, -1); GetInstance returns this same object on every call instead of
/// making new tokens.
/// </summary>
private	static	readonly	RightParenToken instance = new RightParenToken(-1, -1);
[System.Runtime.CompilerServices.SpecialName]
public override StepTokenKind CreateHandle()
	{
	return StepTokenKind.RightParen;
	}
public override string ToString()
	{
	return "RightParen";
	}
public static RightParenToken GetInstance()
	{
	return instance;
	}
}
