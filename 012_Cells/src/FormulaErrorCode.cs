/// <summary>
/// Fixed formula error codes; the values are sparse and out of declaration order.
/// </summary>
internal enum FormulaErrorCode
{
	Null = 0,
	Div = 7,
	Ref = 23,
	Name = 29,
	Number = 36,
	Value = 15,
	NA = 42,
	Recursive = 254
}
