/// <summary>
/// Three token kinds with values 1, 4 and 5.
/// </summary>
internal enum ParserTokenKind
{
	TxBody_EndParaRPr = 1,
	AttrList = 4,
	ExtList
}
