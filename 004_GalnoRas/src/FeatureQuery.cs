/*
 * Holds a query string that the constructor and SetQuery both check with TextDirectionAlt.bxfi
 * before storing, compares instances ordinally by that string, and can be built from a token list
 * by JoinTokens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed class FeatureQuery : IEquatable<FeatureQuery>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string query;

	internal FeatureQuery(string data)
	{
		if (TextDirectionAlt.bxfi(data))
		{
			throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Feature query"), "data");
		}
		query = data;
	}

	public string GetQuery()
	{
		return query;
	}

	public void SetQuery(string value)
	{
		if (TextDirectionAlt.bxfi(value))
		{
			throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Feature query"), "value");
		}
		query = value;
	}

	public bool Equals(FeatureQuery other)
	{
		// Reference check, since FeatureQuery defines no == operator, so the same instance returns
		// true at once.
		if (this == other)
		{
			return true;
		}
		if ((object)other == null)
		{
			return false;
		}
		// Ordinal comparison, so "A" and "a" are unequal.
		return query.Equals(other.query, StringComparison.Ordinal);
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as FeatureQuery);
	}

	public override string ToString()
	{
		return query;
	}

	public static FeatureQuery JoinTokens(List<ComponentValue2> tokens)
	{
		// A null or empty list yields null rather than a query.
		if (SequenceUtilities.IsNullOrEmpty(tokens))
		{
			return null;
		}
		StringBuilder stringBuilder = StringBuilderPool.xwu();
		foreach (ComponentValue2 item in tokens)
		{
			// Append(object) adds each token's ToString text with no separator, and the joined
			// text is trimmed before use.
			stringBuilder.Append(item);
		}
		return new FeatureQuery(StringBuilderPool.xwu(stringBuilder).Trim());
	}
}
