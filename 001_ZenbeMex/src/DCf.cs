/*
 * A kind-12 node that pairs with a following kind-8 node when hCf.c agrees. It can also return the
 * directly preceding kind-7 node as a pCc.
 */
using System.Runtime.CompilerServices;

internal sealed class DCf : qCf
{
	internal DCf(xCf owner, int position)
		: base(owner, position)
	{
	}

	internal override bool TCfiFg(TCf next)
	{
		return next != null && next.TCfiFx() == (kCf)8 && !QUJiFO() && hCf.c(this, next);
	}

	internal override UCf TCfiFu()
	{
		return new hCf();
	}

	internal pCc d()
	{
		TCf previous = (TCf)(object)QUJiFv();
		if (previous == null || previous.QUJiFO())
		{
			return null;
		}
		if (previous.TCfiFx() != (kCf)7)
		{
			return null;
		}
		// Adjacency check: a previous node whose s() is 4 matches only when A() is 5.
		if (previous.s() + 1 != A())
		{
			return null;
		}
		return (pCc)(object)previous;
	}

	[SpecialName]
	internal override kCf TCfiFx()
	{
		return (kCf)12;
	}

	[SpecialName]
	protected override bool TCfiFw()
	{
		return false;
	}
}
