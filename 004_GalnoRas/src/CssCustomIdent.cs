/*
 * Holds a CSS custom identifier and an optional integer sort key, and checks the identifier in
 * both constructors and in SetIdent. int.MinValue means the key is unspecified: the one-argument
 * constructor stores it, SetSortKey refuses it, GetSortKey throws while it is there, and ToString
 * then prints only the identifier. Equals compares the identifier ordinally and the key exactly.
 */
using System;
using System.Diagnostics;

internal sealed class CssCustomIdent : IEquatable<CssCustomIdent>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string ident;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int sortKey;

	public CssCustomIdent(string ident)
	{
		if (!IsValid(ident))
		{
			throw new ArgumentException(string.Format("Specified custom ident '{0}' is invalid", ident), "customIdent");
		}
		this.ident = ident;
		// Marks the key as unspecified, so two instances with unspecified keys and the same
		// identifier compare equal in Equals.
		sortKey = int.MinValue;
	}

	public CssCustomIdent(string ident, int sortKey)
	{
		if (ident == null)
		{
			throw new ArgumentNullException("customIdent");
		}
		if (!IsValid(ident))
		{
			throw new ArgumentException(string.Format("Specified custom ident '{0}' is invalid", ident), "customIdent");
		}
		this.ident = ident;
		this.sortKey = sortKey;
	}

	public string GetIdent()
	{
		return ident;
	}

	public void SetIdent(string value)
	{
		if (!IsValid(value))
		{
			throw new ArgumentException(string.Format("Specified custom ident '{0}' is invalid", value), "value");
		}
		ident = value;
	}

	public bool IsUnspecified()
	{
		return sortKey == int.MinValue;
	}

	public int GetSortKey()
	{
		if (IsUnspecified())
		{
			throw new InvalidOperationException("Value is not specified and thus cannot be obtained; each agent determines the default value on its own");
		}
		return sortKey;
	}

	public void SetSortKey(int value)
	{
		if (value == int.MinValue)
		{
			throw new ArgumentOutOfRangeException("value");
		}
		sortKey = value;
	}

	public override string ToString()
	{
		if (IsUnspecified())
		{
			return ident;
		}
		return ident + " " + sortKey.ToString();
	}

	public bool Equals(CssCustomIdent other)
	{
		if (this == other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		// The comparison is ordinal, so 'Foo' and 'foo' differ.
		return ident.Equals(other.ident, StringComparison.Ordinal) && sortKey == other.sortKey;
	}

	private static bool IsValid(string value)
	{
		if (TextDirectionAlt.IsNullOrEmpty(value))
		{
			return false;
		}
		// The CSS-wide keywords and 'none' are refused in any letter case.
		if (value.Equals("inherit", StringComparison.OrdinalIgnoreCase) || value.Equals("initial", StringComparison.OrdinalIgnoreCase) || value.Equals("unset", StringComparison.OrdinalIgnoreCase) || value.Equals("none", StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}
		if (value.IndexOf('\'') >= 0 || value.IndexOf('"') >= 0)
		{
			return false;
		}
		// An identifier of one character must be a letter: 'a' passes, while '-' or '1' fails.
		if (value.Length == 1 && !char.IsLetter(value[0]))
		{
			return false;
		}
		for (int i = 0; i < value.Length; i++)
		{
			char c = value[i];
			// The second character may not be a digit, so 'x9y' fails.
			if (i == 1 && char.IsDigit(c))
			{
				return false;
			}
			// A hyphen in the third place fails when the first character is also a hyphen, as in
			// '-a-b'; '--b' passes this check.
			if (i == 2 && c == '-' && value[0] == '-')
			{
				return false;
			}
			if (char.IsWhiteSpace(c))
			{
				return false;
			}
		}
		return true;
	}
}
