/// <summary>
/// Sixteen special characters numbered 0–15, from Tabulator to NonBreakingHyphen in declaration
/// order.
/// </summary>
internal enum SpecialCharacter
{
	Tabulator,
	ParagraphNumberBegin,
	ParagraphNumberEnd,
	NonBreakingSpace,
	EmDash,
	EnDash,
	EmSpace,
	EnSpace,
	QmSpace,
	Bullet,
	LeftSingleQuote,
	RightSingleQuote,
	LeftDoubleQuote,
	RightDoubleQuote,
	OptionalHyphen,
	NonBreakingHyphen
}
