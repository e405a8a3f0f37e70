/*
 * Represents a counter-increment value with a state byte: 0 is none, 1 holds a list of counters,
 * and 2, 3 and 4 are inherit, initial and unset. None and the keywords are shared static instances
 * with no list, while the From* factories build state 1 with at least one counter.
 * GetValueAsString turns the state into text, which ToCssString and WriteCss pass to
 * HtmlSerializer with the property name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class CounterIncrement : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CounterIncrement>
{
	public const string Name = "counter-increment";

	private readonly byte state;

	/// <summary>
	/// Null for none and the keyword instances, which is why GetCounters throws for them instead of
	/// returning it.
	/// </summary>
	private readonly List<CssCustomIdent> counters;

	private CounterIncrement(byte state, List<CssCustomIdent> counters)
	{
		this.state = state;
		this.counters = counters;
	}

	public static readonly CounterIncrement None = new CounterIncrement(0, null);

	public static readonly CounterIncrement Inherit = new CounterIncrement(2, null);

	public static readonly CounterIncrement Initial = new CounterIncrement(3, null);

	public static readonly CounterIncrement Unset = new CounterIncrement(4, null);

	public string PropertyName()
	{
		return Name;
	}

	public bool IsValid()
	{
		return false;
	}

	public CssValueKind GetValueKind()
	{
		return default(CssValueKind);
	}

	public bool IsNone()
	{
		return state == 0;
	}

	public bool IsInheritOrInitialOrUnset()
	{
		// Only states 2, 3 and 4 are keywords; 0 and 1 return false here.
		if (state < 2)
		{
			return false;
		}
		return state <= 4;
	}

	public string GetValueAsString()
	{
		switch (state)
		{
			case 0:
				return "none";
			case 1:
			{
				StringBuilder builder = new StringBuilder();
				// Every counter but the last gets a trailing space, so counters a and b give "a
				// b"; the final read at Count - 1 relies on the factories never storing an empty
				// list.
				for (int i = 0; i < counters.Count - 1; i++)
				{
					CssCustomIdent counter = counters[i];
					builder.Append(counter.ToString() + " ");
				}
				builder.Append(counters[counters.Count - 1].ToString());
				return builder.ToString();
			}
			case 2:
				return "inherit";
			case 3:
				return "initial";
			case 4:
				return "unset";
		}
		throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", state));
	}

	public string ToCssString(IStringAttributes attributes)
	{
		return HtmlSerializer.FormatCssDeclaration(Name, GetValueAsString(), attributes);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, GetValueAsString(), attributes, writer);
	}

	public List<CssCustomIdent> GetCounters()
	{
		if (counters != null)
		{
			return counters;
		}
		throw new InvalidOperationException("Cannot return a set of counters, because this instance is in specific state");
	}

	private static bool AreEqual(CounterIncrement left, CounterIncrement right)
	{
		// Identical references, including two nulls, are equal; the state test below runs before
		// counters.Count, so only two state-1 instances reach the list comparison.
		if ((object)left == right)
		{
			return true;
		}
		if ((object)right == null)
		{
			return false;
		}
		if ((object)left == null)
		{
			return false;
		}
		if (left.state != right.state || left.counters.Count != right.counters.Count)
		{
			return false;
		}
		for (int i = 0; i < left.counters.Count; i++)
		{
			// Order counts: [a, b] and [b, a] compare unequal.
			if (!left.counters[i].Equals(right.counters[i]))
			{
				return false;
			}
		}
		return true;
	}

	public bool Equals(CounterIncrement other)
	{
		return AreEqual(this, other);
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Resolves to Equals(object), so an item that is not a CounterIncrement gives false.
		return Equals(other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return AreEqual(this, obj as CounterIncrement);
	}

	public static bool operator ==(CounterIncrement left, CounterIncrement right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(CounterIncrement left, CounterIncrement right)
	{
		return !AreEqual(left, right);
	}

	public override int GetHashCode()
	{
		// State 2 with no counters hashes to 2 * 397 = 794; each counter then folds in as hash *
		// 31 plus its ident's hash, wrapping on overflow.
		int hash = state.GetHashCode() * 397;
		if (counters != null)
		{
			foreach (CssCustomIdent counter in counters)
			{
				hash = unchecked(hash * 31 + counter.GetIdent().GetHashCode());
			}
		}
		return hash;
	}

	public static CounterIncrement FromName(string name)
	{
		CounterIncrement result = new CounterIncrement(1, new List<CssCustomIdent>());
		result.counters.Add(new CssCustomIdent(name));
		return result;
	}

	public static CounterIncrement FromNameAndCount(string name, int count)
	{
		CounterIncrement result = new CounterIncrement(1, new List<CssCustomIdent>());
		result.counters.Add(new CssCustomIdent(name, count));
		return result;
	}

	public static CounterIncrement FromCounters(List<CssCustomIdent> entities)
	{
		// The caller's list is stored as given, not copied, so later changes to it show up in this
		// value.
		if (SequenceUtilities.IsNullOrEmpty(entities))
		{
			throw new ArgumentException("List of entities cannot be NULL or empty", "entities");
		}
		return new CounterIncrement(1, entities);
	}
}
