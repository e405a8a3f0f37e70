/*
 * Accepts only the values 1 and 2; 0 and everything above 2 fail.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;

internal abstract class ByteChecks
{
	public static bool IsValidCode(byte value)
	{
		return value >= 1 && value <= 2;
	}
}
