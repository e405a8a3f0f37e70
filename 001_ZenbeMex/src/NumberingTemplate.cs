/*
 * Passes the default number format, the '.' character and the uppercase-letter style to
 * CharSeparatedParser.
 */
using ZenbeMex;

internal sealed class NumberingTemplate : CharSeparatedParser
{
	internal NumberingTemplate() : base(Defaults.NumberFormat, '.', NumberStyle.UppercaseLetter)
	{
	}
}
