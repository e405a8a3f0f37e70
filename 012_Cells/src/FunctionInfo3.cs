/*
 * Returns a fixed description string taken from the string pool.
 */
using System.Windows.Forms;

internal sealed class FunctionInfo3
{
	public static string GetDescription()
	{
		return StringPool.Lookup(-188455122);
	}
}
