/// <summary>
/// Three numeral styles: default, lining or old-style figures.
/// </summary>
internal enum NumeralStyle
{
	Default,
	Lining,
	OldStyle
}
