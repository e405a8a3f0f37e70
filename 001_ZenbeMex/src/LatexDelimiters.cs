/// <summary>
/// Three delimiter choices numbered 0 to 2; Parentheses (0) is the default.
/// </summary>
internal enum LatexDelimiters
{
	Parentheses,
	DollarSign,
	BeginEndMath
}
