/*
 * Represents a counter-increment value as a small tagged value. A byte kind selects none (0), a
 * list of named counters (1), or the inherit, initial and unset keywords (2 to 4), and only kind 1
 * carries a list. The none and keyword values exist only as the shared static instances, because
 * the constructor is private and every factory builds kind 1. GetValueText turns the kind into
 * text, and both Serialize overloads pass that text to MarkupWriter under the property name.
 * Equality, the operators and GetHashCode all compare kind first and then the counters in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class CounterIncrement : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<CounterIncrement>
{
	/// <summary>
	/// Kind tag: 0 none, 1 counter list, 2 inherit, 3 initial, 4 unset; any other value makes
	/// GetValueText throw.
	/// </summary>
	private readonly byte kind;

	/// <summary>
	/// Null for every kind except 1; FromText and FromTextWithCount give it one entry, and
	/// FromCounters gives it the caller's non-empty list.
	/// </summary>
	private readonly List<QualifiedName> counters;

	public const string Name = "counter-increment";

	public static readonly CounterIncrement None = new CounterIncrement(0, null);

	public static readonly CounterIncrement Inherit = new CounterIncrement(2, null);

	public static readonly CounterIncrement Initial = new CounterIncrement(3, null);

	public static readonly CounterIncrement Unset = new CounterIncrement(4, null);

	public string GetCssName()
	{
		return "counter-increment";
	}

	public bool HasContent()
	{
		return false;
	}

	public ValueKind2 GetValueType()
	{
		return ValueKind2.Counter;
	}

	public bool IsNone()
	{
		return kind == 0;
	}

	public bool IsKeyword()
	{
		if (kind >= 2 && kind <= 4)
		{
			return true;
		}
		return false;
	}

	public string GetValueText()
	{
		switch (kind)
		{
		case 0:
			return "none";
		// Joins each counter's ToString with ", " and appends the last one without a separator, so
		// counters a and b give "a, b". The factories never build an empty kind-1 list, so
		// counters.Count - 1 is never negative here.
		case 1:
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < counters.Count - 1; i++)
			{
				QualifiedName counter = counters[i];
				stringBuilder.Append(counter.ToString() + ", ");
			}
			stringBuilder.Append(counters[counters.Count - 1].ToString());
			return stringBuilder.ToString();
		}
		case 2:
			return "inherit";
		case 3:
			return "initial";
		case 4:
			return "unset";
		default:
			throw new InvalidOperationException(string.Format("implementation error: invalid value: {0}", kind));
		}
	}

	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag("counter-increment", GetValueText(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag("counter-increment", GetValueText(), state, writer);
	}

	/// <summary>
	/// Throws for none and the keywords, whose list is null, so callers that need the list should
	/// first rule those out with IsNone or IsKeyword.
	/// </summary>
	public List<QualifiedName> GetCounters()
	{
		if (counters == null)
		{
			throw new InvalidOperationException("The list-style-type is not list.");
		}
		return counters;
	}

	private static bool AreEqual(CounterIncrement left, CounterIncrement right)
	{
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
		// Kinds are compared first, and values of different kinds return here, so the null lists
		// of none and keyword values are never read. Two distinct objects of the same keyword kind
		// cannot exist, because those are singletons already matched by the reference check above.
		if (left.kind != right.kind)
		{
			return false;
		}
		if (left.counters.Count != right.counters.Count)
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

	public bool Equals(CounterIncrement other)
	{
		return AreEqual(this, other);
	}

	/// <summary>
	/// Goes through the object overload, so any node that is not a CounterIncrement compares
	/// unequal.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return Equals(other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		CounterIncrement other = obj as CounterIncrement;
		return AreEqual(this, other);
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
		// Starts from kind * 397, then folds in each counter's Name in order as hash * 31 + name
		// hash, wrapping on overflow; the per-counter count does not enter the hash.
		int hash = kind.GetHashCode() * 397;
		if (counters != null)
		{
			foreach (QualifiedName counter in counters)
			{
				hash = unchecked(hash * 31 + counter.Name.GetHashCode());
			}
		}
		return hash;
	}

	/// <summary>
	/// Builds a kind-1 value holding one counter; the collection initializer adds it to the fresh
	/// list passed to the constructor.
	/// </summary>
	public static CounterIncrement FromText(string name)
	{
		return new CounterIncrement(1, new List<QualifiedName>())
		{
			counters = { new QualifiedName(name) }
		};
	}

	public static CounterIncrement FromTextWithCount(string name, int count)
	{
		return new CounterIncrement(1, new List<QualifiedName>())
		{
			counters = { new QualifiedName(name, count) }
		};
	}

	/// <summary>
	/// Rejects empty input, then keeps the caller's list itself rather than a copy, so later
	/// changes to that list change this value and its hash.
	/// </summary>
	public static CounterIncrement FromCounters(List<QualifiedName> value)
	{
		if (EnumerableExtensions.IsEmptySequence(value))
		{
			throw new ArgumentException("value's Count property value is zero", "value");
		}
		return new CounterIncrement(1, value);
	}

	private CounterIncrement(byte kind, List<QualifiedName> counters)
	{
		this.kind = kind;
		this.counters = counters;
	}
}
