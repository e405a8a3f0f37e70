/*
 * Declares an empty sealed class that has only a public parameterless constructor.
 */
using System.Drawing.Imaging;

internal sealed class Sentinel
{
	public Sentinel()
	{
	}
}
