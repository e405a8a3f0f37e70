/// <summary>
/// Eight number format categories, with General 0 and None 7.
/// </summary>
internal enum NumberFormatCategory
{
	General,
	Text,
	Number,
	DateTime,
	Fraction,
	Scientific,
	Conditional,
	None
}
