/*
 * Exposes one tag string read from the string pool when the type initializes.
 */
using System.Runtime.CompilerServices;

internal abstract class Constants
{
	public static readonly string Tag = StringPool.Lookup(
															-188376842);
}
