/*
 * Models a counter-reset CSS value in which a byte state selects either one of four keywords
 * (none, inherit, initial, unset) or a list of counter idents. Keyword values are shared static
 * instances with a null list, while the factories create list-state instances. Serialization turns
 * the state into CSS text and hands it, with the property name, to HtmlSerializer. Equality and
 * hashing compare the state first and then the counters in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class CounterReset : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CounterReset>
{
	/// <summary>
	/// The constructor is private, so instances come only from the factories and the static keyword
	/// fields; state 1 pairs with a non-null list, and states 0 and 2–4 pair with null.
	/// </summary>
	private CounterReset(byte state, List<CssCustomIdent> counters)
	{
		this.state = state;
		this.counters = counters;
	}

	[SpecialName]
	public string PropertyName()
	{
		return CounterReset.Name;
	}

	[SpecialName]
	public bool IsValid()
	{
		return false;
	}

	[SpecialName]
	public CssValueKind __nfb9d046310cca442fefa2fb4()
	{
		return default(CssValueKind);
	}

	[SpecialName]
	public bool __n9b037eefa6ad24a08c8fa0b7()
	{
		return this.state == 0;
	}

	[SpecialName]
	public bool __n791e4493dbad0d69066f52db()
	{
		// Returns true only for states 2 through 4, which are inherit, initial and unset.
		if (this.state < 2)
		{
			return false;
		}
		if (this.state > 4)
		{
			return false;
		}
		return true;
	}

	[SpecialName]
	public string __n8b160fd812a032edac2bc60a()
	{
		byte b = this.state;
		switch (b)
		{
		default:
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.state));
		case 0:
			return "none";
		// Joins the counters with single spaces, so idents a and b give "a b". The last counter is
		// appended with no trailing space, so the list needs at least one entry, which
		// FromCounters enforces.
		case 1:
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < this.counters.Count - 1; i++)
			{
				CssCustomIdent counter = this.counters[i];
				stringBuilder.Append(counter.ToString() + " ");
			}
			stringBuilder.Append(this.counters[this.counters.Count - 1].ToString());
			return stringBuilder.ToString();
		}
		case 2:
			return "inherit";
		case 3:
			return "initial";
		case 4:
			return "unset";
		}
	}

	public string ToCssString(IStringAttributes attributes)
	{
		string propertyName = CounterReset.Name;
		string cssText = this.__n8b160fd812a032edac2bc60a();
		return HtmlSerializer.FormatCssDeclaration(propertyName, cssText, attributes);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		string propertyName = CounterReset.Name;
		string cssText = this.__n8b160fd812a032edac2bc60a();
		HtmlSerializer.WriteCssDeclaration(propertyName, cssText, attributes, writer);
	}

	public List<CssCustomIdent> GetCounters()
	{
		// Keyword instances carry no list, so asking them for counters throws instead of returning
		// null.
		if (this.counters == null)
		{
			throw new InvalidOperationException("Cannot return a set of counters, because this instance is in specific state");
		}
		return this.counters;
	}

	private static bool AreEqual(CounterReset left, CounterReset right)
	{
		if ((object)left == (object)right)
		{
			return true;
		}
		if ((object)right == null || (object)left == null)
		{
			return false;
		}
		// The states must match and the counters must match pairwise by position, so the same
		// idents in a different order compare unequal.
		if (left.state != right.state || left.counters.Count != right.counters.Count)
		{
			return false;
		}
		for (int i = 0; i < left.counters.Count; i++)
		{
			if (!left.counters[i].Equals(right.counters[i]))
			{
				return false;
			}
		}
		return true;
	}

	public bool Equals(CounterReset other)
	{
		return CounterReset.AreEqual(this, other);
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// The argument is typed as IValueItem, so this call resolves to Equals(object), where a
		// non-CounterReset item becomes null and compares unequal.
		return this.Equals(other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		CounterReset other = obj as CounterReset;
		return CounterReset.AreEqual(this, other);
	}

	public static bool operator ==(CounterReset left, CounterReset right)
	{
		return CounterReset.AreEqual(left, right);
	}

	public static bool operator !=(CounterReset left, CounterReset right)
	{
		return !CounterReset.AreEqual(left, right);
	}

	public override int GetHashCode()
	{
		// Seeds the hash with state times 397, then folds in each ident hash as hash*31+h,
		// unchecked so overflow wraps; for example, state 0 with no list hashes to 0.
		int hash = (int)this.state * 397;
		if (this.counters != null)
		{
			foreach (CssCustomIdent counter in this.counters)
			{
				hash = unchecked(hash * 31 + counter.GetIdent().GetHashCode());
			}
		}
		return hash;
	}

	public static CounterReset FromName(string name)
	{
		return new CounterReset(1, new List<CssCustomIdent>
		{
			new CssCustomIdent(name)
		});
	}

	public static CounterReset FromNameAndValue(string name, int value)
	{
		return new CounterReset(1, new List<CssCustomIdent>
		{
			new CssCustomIdent(name, value)
		});
	}

	public static CounterReset FromCounters(List<CssCustomIdent> entities)
	{
		if (SequenceUtilities.IsNullOrEmpty<CssCustomIdent>(entities))
		{
			throw new ArgumentException("List of entities cannot be NULL or empty", "entities");
		}
		return new CounterReset(1, entities);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CounterReset None = new CounterReset(0, null);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CounterReset Inherit = new CounterReset(2, null);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CounterReset Initial = new CounterReset(3, null);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CounterReset Unset = new CounterReset(4, null);

	public const string Name = "counter-reset";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte state;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<CssCustomIdent> counters;
}
