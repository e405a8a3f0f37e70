/*
 * Overrides a base member to always return the constant 2.0.
 */
using System.Runtime.CompilerServices;

internal sealed class ScaleProvider : ItemKindBase
{
	[SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 2.0;
	}
}
