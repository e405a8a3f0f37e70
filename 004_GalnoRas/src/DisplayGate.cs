/*
 * Reads LayoutMath.IsActivated once at construction; only while that was false do the methods test
 * or limit their argument against LayoutMath bounds, otherwise values pass unchanged.
 */
using System;
using System.Linq;

sealed class DisplayGate
{
	private readonly bool  isActivated;

	public DisplayGate()
	{
		isActivated = LayoutMath.IsActivated ();
	}

	public bool IsValueAllowed(int a)
	{
		if (!isActivated)
		{
			return LayoutMath.IsBelowHeight (a);
		}

		return true;
	}

	public int ClampToMaxIndex(int a)
	{
		if (!isActivated)
		{
			// With a height of 10, an index of 15 becomes 9 and 4 stays 4.
			return Math.Min (a, LayoutMath.GetHeight ()-1);
		}

		return a;
	}

	public int ClampToMaxCount(int a)
	{
		if (!isActivated)
        {
			return Math.Min (a, LayoutMath.GetTotal ()-1);
		}

		return a;
	}
}
