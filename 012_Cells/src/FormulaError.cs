/// <summary>
/// Nine formula error kinds numbered 0 to 8, from Div to Value.
/// </summary>
internal enum FormulaError
{
	Div = 0,
	Invalid = 1,
	NA = 2,
	Name = 3,
	Null = 4,
	Number = 5,
	Ref = 6,
	Recursive = 7,
	Value = 8
}
