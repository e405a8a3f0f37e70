/*
 * Empty sealed class with only a public parameterless constructor; it has no fields or behavior.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Reporting;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

internal sealed class Placeholder
{
	public Placeholder()
	{
	}
}
