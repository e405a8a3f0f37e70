/*
 * Orders Segment3 items with nulls first, then by csko, cskk unless FloatComparer.ztq accepts them
 * at 0.01, csks, cskn and cskl at 0.05, and finally cskm.
 */
using System;
using System.Collections.Generic;

internal sealed class SpanComparer : IComparer<Segment3>
{
	public int Compare(Segment3 x, Segment3 y)
	{
		if (x == null && y == null)
			return 0;
		if (x == null)
			return -1;
		if (y == null)
			return 1;

		if (x.csko() != y.csko())
			return (int)x.csko() - (int)y.csko();

		if (!FloatComparer.ztq(x.cskk(), y.cskk(), 0.01f))
			return Math.Sign(x.cskk() - y.cskk());

		if (x.csks() != y.csks())
			return x.csks().CompareTo(y.csks());

		// y minus x puts the larger cskn first.
		if (!FloatComparer.ztq(x.cskn(), y.cskn(), 0.05f))
			return Math.Sign(y.cskn() - x.cskn());

		if (!FloatComparer.ztq(x.cskl(), y.cskl(), 0.05f))
			return Math.Sign(x.cskl() - y.cskl());

		return Math.Sign(x.cskm() - y.cskm());
	}
}
