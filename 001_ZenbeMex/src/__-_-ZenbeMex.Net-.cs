/*
 * Compares qualified names built from a BoolParser or from a name and scope. CompareTo picks
 * name-then-scope ordering when this instance is special and category-based ordering otherwise,
 * and IsSameAs and ContainsMatch treat a zero result as a match.
 */
using System.Collections.Generic;

internal sealed class QualifiedName
{
	private readonly string name;

	private readonly string scope;

	private readonly string category;

	private readonly string kind;

	internal QualifiedName(BoolParser d)
	{
		name = d.aavk();
		scope = d.aavm();
		category = d.aavt();
		kind = d.aavi();
	}

	/// <summary>
	/// Leaves category and kind null, so IsSpecial then depends only on name.
	/// </summary>
	internal QualifiedName(string d, string e)
	{
		name = d;
		scope = e;
	}

	/// <summary>
	/// Scans in order and stops at the first match; an empty sequence gives false.
	/// </summary>
	internal bool ContainsMatch(IEnumerable<QualifiedName> d)
	{
		foreach (QualifiedName item in d)
		{
			if (IsSameAs(item))
			{
				return true;
			}
		}
		return false;
	}

	internal bool IsSameAs(QualifiedName d)
	{
		return CompareTo(d) == 0;
	}

	/// <summary>
	/// Only this instance's IsSpecial chooses the rule, so a.CompareTo(b) and b.CompareTo(a) may
	/// compare differently.
	/// </summary>
	internal int CompareTo(QualifiedName d)
	{
		if (!IsSpecial())
		{
			return CompareByCategory(d);
		}
		return CompareByNameAndScope(d);
	}

	private int CompareByNameAndScope(QualifiedName d)
	{
		int num = string.CompareOrdinal(Name(), d.Name());
		if (num == 0)
		{
			return string.CompareOrdinal(Scope(), d.Scope());
		}
		return num;
	}

	private int CompareByCategory(QualifiedName d)
	{
		if (Category() == d.Category())
		{
			return string.CompareOrdinal(Name(), d.Name());
		}
		// A category passing the helper check sorts after one that does not.
		if (StringHelper.dwlf(Category()))
		{
			if (!StringHelper.dwlf(d.Category()))
			{
				return 1;
			}
			return string.CompareOrdinal(Category(), d.Category());
		}
		if (StringHelper.dwlf(d.Category()))
		{
			return -1;
		}
		return 0;
	}

	internal string Name()
	{
		return name;
	}

	internal string Scope()
	{
		return scope;
	}

	internal string Category()
	{
		return category;
	}

	internal bool IsSpecial()
	{
		if (!(kind == StringTable.cgza(1247149411)))
		{
			return name == StringTable.cgza(1247149411);
		}
		return true;
	}
}
