/*
 * Tests whether a candidate is an FDb that equals an optional expected value and whose d() and e()
 * parts pass two optional nested matchers, with any unset criterion ignored.
 */
using ZenbeMex;
using System;
using System.Diagnostics;

internal sealed class CompositeMatcher : vtb, ICloneable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FDb value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private wtb firstMatcher;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private wtb secondMatcher;

	public CompositeMatcher()
	{
	}

	/// <summary>
	/// Goes through the getters, so the copy owns its own clones of both matchers, while the FDb
	/// value reference is shared.
	/// </summary>
	private CompositeMatcher(CompositeMatcher other)
	{
		value = other.GetValue();
		firstMatcher = other.GetFirstMatcher();
		secondMatcher = other.GetSecondMatcher();
	}

	private static wtb CloneMatcher(wtb matcher)
	{
		if (matcher != null)
		{
			return (wtb)matcher.Clone();
		}
		return null;
	}

	public FDb GetValue()
	{
		return value;
	}

	public void SetValue(FDb newValue)
	{
		value = newValue;
	}

	public wtb GetFirstMatcher()
	{
		return CloneMatcher(firstMatcher);
	}

	/// <summary>
	/// Stores a clone, so later changes to the caller's matcher do not affect this matcher, and
	/// null clears the criterion.
	/// </summary>
	public void SetFirstMatcher(wtb matcher)
	{
		firstMatcher = CloneMatcher(matcher);
	}

	public wtb GetSecondMatcher()
	{
		return CloneMatcher(secondMatcher);
	}

	public void SetSecondMatcher(wtb matcher)
	{
		secondMatcher = CloneMatcher(matcher);
	}

	public bool vtb1RIa(object candidate)
	{
		if (candidate == null)
		{
			throw new ArgumentNullException(iEb.i(-612643738));
		}
		FDb fDb = candidate as FDb;
		if (fDb == null)
		{
			return false;
		}
		if (value != null && !value.Equals((object)fDb))
		{
			return false;
		}
		if (firstMatcher != null && !firstMatcher.vtb1RIa(fDb.d()))
		{
			return false;
		}
		if (secondMatcher != null && !secondMatcher.vtb1RIa(fDb.e()))
		{
			return false;
		}
		return true;
	}

	public object Clone()
	{
		return new CompositeMatcher(this);
	}
}
