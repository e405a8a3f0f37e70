/*
 * Wraps a pCY source, exposing one stored value as double.
 */
using ZenbeMex;

internal sealed class QCY : NCY
{
	public QCY(pCY source)
		: base(source)
	{
	}

	internal double d()
	{
		return (double)v(gCY.y3);
	}
}
