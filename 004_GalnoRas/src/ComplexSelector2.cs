/*
 * Holds a chain of selectors joined by combinators, kept in two parallel lists where the
 * combinator at index i sits between selectors i and i+1. The constructors and AppendSelector
 * accept only ContentElement values, which they wrap in a new AttributeSelector2, or
 * AttributeSelector2 values, which they store as they are. So every stored part is an
 * AttributeSelector2. AppendSelector and ToString call Validate first, which requires exactly one
 * more selector than combinators. Specificity is the sum over the parts, and equality compares
 * both lists position by position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed class ComplexSelector2 : IEnumerable<AttributeSelector2>, IEnumerable, ISelector, System.IEquatable<ISelector>
{
	/// <summary>
	/// Ordered parts of the chain. Both constructors start it with one selector, so it is never
	/// empty.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly PointList<AttributeSelector2> selectors;

	/// <summary>
	/// Combinator i links selector i to selector i+1, so a valid instance holds one fewer
	/// combinator than selectors.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<SelectorCombinator> combinators = new List<SelectorCombinator>();

	public ComplexSelector2(ISelector initialSelector)
	{
		if (initialSelector == null)
		{
			throw new System.ArgumentNullException("initialSelector");
		}
		ContentElement contentElement;
		// A ContentElement is wrapped in a new AttributeSelector2, an AttributeSelector2 is used
		// directly, and any other ISelector falls through to the ArgumentException.
		if ((contentElement = initialSelector as ContentElement) != null)
		{
			selectors = new PointList<AttributeSelector2>(new AttributeSelector2(contentElement));
			return;
		}
		AttributeSelector2 selector;
		if ((selector = initialSelector as AttributeSelector2) != null)
		{
			selectors = new PointList<AttributeSelector2>(selector);
			return;
		}
		throw new System.ArgumentException($"Cannot create a new complex selector from specified initial selector, because it is of type '{initialSelector.GetType().Name}', while only simple and compound selectors are allowed here", "initialSelector");
	}

	/// <summary>
	/// Builds a two-part chain of first, combinator and second, so the selector count already
	/// exceeds the combinator count by one.
	/// </summary>
	public ComplexSelector2(AttributeSelector2 firstSelector, SelectorCombinator combinator, AttributeSelector2 secondSelector)
	{
		if (firstSelector == null)
		{
			throw new System.ArgumentNullException("firstSelector");
		}
		if (secondSelector == null)
		{
			throw new System.ArgumentNullException("secondSelector");
		}
		selectors = new PointList<AttributeSelector2>(firstSelector);
		combinators.Add(combinator);
		selectors.zzp(secondSelector);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Specificity Total()
	{
		Specificity specificity = default(Specificity);
		int count = selectors.Count;
		for (int i = 0; i < count; i++)
		{
			specificity += selectors[i].Total();
		}
		return specificity;
	}

	public int GetSelectorCount()
	{
		return selectors.Count;
	}

	public int GetCombinatorCount()
	{
		return combinators.Count;
	}

	public AttributeSelector2 GetFirstSelector()
	{
		return selectors.zzj();
	}

	public AttributeSelector2 GetLastSelector()
	{
		return selectors.zzl();
	}

	/// <summary>
	/// The index goes straight to the selector list, so 0 is the first selector and out-of-range
	/// values fail there.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public AttributeSelector2 this[int index]
	{
		get
		{
			return selectors[index];
		}
	}

	/// <summary>
	/// Combinator i is the one ToString writes just before selector i+1.
	/// </summary>
	public SelectorCombinator GetCombinator(int index)
	{
		return combinators[index];
	}

	public IEnumerator<AttributeSelector2> GetEnumerator()
	{
		return selectors.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Validate runs before the null check, so a malformed instance throws
	/// InvalidOperationException even for a null argument. Each accepted branch adds the combinator
	/// and then the selector, keeping both counts in step.
	/// </summary>
	public void AppendSelector(SelectorCombinator combinator, ISelector consequentSelector)
	{
		Validate();
		if (consequentSelector == null)
		{
			throw new System.ArgumentNullException("consequentSelector");
		}
		ContentElement contentElement;
		if ((contentElement = consequentSelector as ContentElement) != null)
		{
			combinators.Add(combinator);
			selectors.zzp(new AttributeSelector2(contentElement));
			return;
		}
		AttributeSelector2 selector;
		if ((selector = consequentSelector as AttributeSelector2) != null)
		{
			combinators.Add(combinator);
			selectors.zzp(selector);
			return;
		}
		throw new System.ArgumentException($"Cannot create a new complex selector from specified initial selector, because it is of type '{consequentSelector.GetType().Name}', while only simple and compound selectors are allowed here", "consequentSelector");
	}

	/// <summary>
	/// Writes the first selector, then for each later selector its preceding combinator's symbol
	/// and the selector. For parts A, B, C with combinators X, Y the text is A, X's symbol, B, Y's
	/// symbol, C. The builder is rented from StringBuilderPool2, and Return yields the string.
	/// </summary>
	public override string ToString()
	{
		Validate();
		StringBuilder stringBuilder = StringBuilderPool2.Rent();
		stringBuilder.Append(selectors[0].ToString());
		int i = 1;
		int num = 0;
		// Both indices advance together. The combinator bound also ends the loop, although
		// Validate has already made the counts match.
		for (; i < selectors.Count && num < combinators.Count; i++, num++)
		{
			stringBuilder.Append(combinators[num].ToSymbol());
			stringBuilder.Append(selectors[i]);
		}
		return StringBuilderPool2.Return(stringBuilder);
	}

	/// <summary>
	/// A single selector with no combinators passes. Otherwise the selector count must equal the
	/// combinator count plus one, so 3 selectors need 2 combinators, and any other mix throws.
	/// </summary>
	private void Validate()
	{
		if (selectors.Count == 1 && CollectionExtensions.IsNullOrEmpty<SelectorCombinator>(combinators))
		{
			return;
		}
		if (combinators == null || selectors.Count != combinators.Count + 1)
		{
			throw new System.InvalidOperationException("Complex selector has invalid content");
		}
	}

	/// <summary>
	/// A new SelectorEqualityComparer2 is created on each call and decides the result.
	/// </summary>
	public bool Equals(ISelector other)
	{
		return new SelectorEqualityComparer2().Equals(this, other);
	}

	/// <summary>
	/// Reference-equal arguments, including two nulls, are equal, and a single null is not. After
	/// that, both list lengths must match, each selector pair must pass AttributeSelector2.rdy, and
	/// each combinator pair must be Equals, checked in position order.
	/// </summary>
	internal static bool AreEqual(ComplexSelector2 first, ComplexSelector2 second)
	{
		if (first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.selectors.Count != second.selectors.Count)
		{
			return false;
		}
		if (first.combinators.Count != second.combinators.Count)
		{
			return false;
		}
		for (int i = 0; i < first.selectors.Count; i++)
		{
			AttributeSelector2 x = first.selectors[i];
			AttributeSelector2 y = second.selectors[i];
			if (!AttributeSelector2.rdy(x, y))
			{
				return false;
			}
		}
		for (int j = 0; j < first.combinators.Count; j++)
		{
			if (!first.combinators[j].Equals(second.combinators[j]))
			{
				return false;
			}
		}
		return true;
	}
}
