/*
 * Decides whether two PUj events are equal by first matching PUjiFv() and c() and then comparing
 * the fields of the hUj, EUj or DUj subtype. It also tests whether one hUj, or the hUj its g()
 * returns, directly precedes another.
 */
using System;
using ZenbeMex.CustomPlugins.PerformanceTracing;
using ZenbeMex.PerformanceTracing;
internal static class TraceEventComparer
{
	public static bool AreEqual(PUj first, PUj second)
	{
		// Two nulls count as equal, while a single null is unequal.
		if (first == null && second == null)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.PUjiFv() != second.PUjiFv() || first.c() != second.c())
		{
			return false;
		}
		if (first is hUj)
		{
			hUj firstSpan = (hUj)first;
			hUj secondSpan = (hUj)second;
			// Ordinal comparison is case- and culture-sensitive, so "A" and "a" differ.
			return string.Equals(firstSpan.n(), secondSpan.n(), StringComparison.Ordinal) && string.Equals(firstSpan.B(), secondSpan.B(), StringComparison.Ordinal);
		}
		if (first is EUj)
		{
			EUj firstMessage = (EUj)first;
			EUj secondMessage = (EUj)second;
			return string.Equals(firstMessage.v(), secondMessage.v(), StringComparison.Ordinal);
		}
		if (first is DUj)
		{
			sUt valueComparer = new sUt();
			DUj firstValue = (DUj)first;
			DUj secondValue = (DUj)second;
			return valueComparer.Equals(firstValue.v(), secondValue.v());
		}
		// Any other subtype is equal once PUjiFv() and c() match.
		return true;
	}

	public static bool AreAdjacent(hUj first, hUj second)
	{
		hUj firstLinked = first.g();
		hUj secondLinked = second.g();
		// A null from g() makes that pair false. Direction matters: with equal c(), first.O() of 4
		// and second.O() of 5 gives true, but the swapped arguments give false unless a linked
		// pair matches.
		return IsDirectlyFollowing(first, second) || IsDirectlyFollowing(first, secondLinked) || IsDirectlyFollowing(firstLinked, second) || IsDirectlyFollowing(firstLinked, secondLinked);
	}

	private static bool IsDirectlyFollowing(hUj previous, hUj next)
	{
		return previous != null && next != null && next.c() == previous.c() && next.O() == previous.O() + 1;
	}
}
