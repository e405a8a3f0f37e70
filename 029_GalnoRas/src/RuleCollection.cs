/*
 * Read-only collection of named rules that can render them as CSS text, one rule per line. The
 * shared Empty instance stays empty for good: Add ignores rules, the indexer returns null, Count
 * is 0 and enumeration yields nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class RuleCollection : IReadOnlyCollection<INamed2>, IEnumerable<INamed2>, IEnumerable
{
	private readonly bool isEmpty;

	private readonly List<INamed2> rules = new List<INamed2>();

	public static readonly RuleCollection Empty = new RuleCollection(true);

	public RuleCollection()
		: this(false)
	{
	}

	private RuleCollection(bool empty)
	{
		isEmpty = empty;
	}

	public bool IsEmpty()
	{
		return isEmpty;
	}

	public void Add(INamed2 rule)
	{
		// On the Empty instance, Add does nothing, and a null rule is rejected only on normal
		// instances.
		if (!isEmpty)
		{
			if (rule == null)
			{
				throw new ArgumentNullException(StringTable.Lookup(678607709));
			}
			rules.Add(rule);
		}
	}

	public INamed2 this[int index]
	{
		get
		{
			if (isEmpty)
			{
				return null;
			}
			return rules[index];
		}
	}

	public IEnumerator<INamed2> GetEnumerator()
	{
		if (isEmpty)
		{
			return Enumerable.Empty<INamed2>().GetEnumerator();
		}
		return rules.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public int Count
	{
		get
		{
			if (isEmpty)
			{
				return 0;
			}
			return rules.Count;
		}
	}

	public string ToCssText()
	{
		if (isEmpty)
		{
			// The Empty instance returns a fixed looked-up string instead of building one.
			return StringTable.Lookup(678607530);
		}
		StringBuilder builder = StringBuilderPool.RentBuilder();
		foreach (INamed2 current in rules)
		{
			// Each rule's ToString text goes on its own line.
			builder.AppendLine(current.ToString());
		}
		return StringBuilderPool.ReturnBuilder(builder);
	}
}
