using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// A chain of compound selectors joined by combinators: combinators[i] sits between compounds[i]
/// and compounds[i + 1]. So "a &gt; b c" holds three compounds and two combinators.
/// </summary>
internal sealed class ComplexSelector3 : IEnumerable<ComplexSelector>, IEnumerable, IEquatableLink, IEquatable<IEquatableLink>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NonEmptyList<ComplexSelector> compounds;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<CombinatorKind> combinators = new List<CombinatorKind>();

	/// <summary>
	/// Starts a chain of one compound with no combinators.
	/// </summary>
	public ComplexSelector3(ComplexSelector firstSelector)
	{
		compounds = new NonEmptyList<ComplexSelector>(firstSelector);
	}

	public ComplexSelector3(ComplexSelector firstSelector, CombinatorKind combinator, ComplexSelector secondSelector)
	{
		if (firstSelector == null)
			throw new ArgumentNullException("firstSelector");
		if (secondSelector == null)
			throw new ArgumentNullException("secondSelector");
		compounds = new NonEmptyList<ComplexSelector>(firstSelector);
		combinators.Add(combinator);
		compounds.Append(secondSelector);
	}

	/// <summary>
	/// Sums the Link values of every compound from left to right, starting from the default
	/// PackedQuad. A chain of one compound yields that compound's value added to the default.
	/// </summary>
	public PackedQuad Link()
	{
		var result = default(PackedQuad);
		var count = compounds.Count;
		var num = 0;
		while (true)
		{
			if (num >= count)
				return result;
			result = result + compounds[num].Link();
			num++;
		}
	}

	/// <summary>
	/// Gets the number of compound selectors in this complex selector. This is
	/// always one greater than the number of combinators.
	/// </summary>
	public int CompoundCount()
	{
		return compounds.Count;
	}

	/// <summary>
	/// Gets the combinator count.
	/// </summary>
	public int CombinatorCount()
	{
		return combinators.Count;
	}

	/// <summary>
	/// Gets the left-most compound selector in this complex selector.
	/// </summary>
	public ComplexSelector FirstCompound()
	{
		return compounds.First();
	}

	/// <summary>
	/// Gets the right-most compound selector in this complex selector.
	/// </summary>
	public ComplexSelector LastCompound()
	{
		return compounds.Last();
	}

	/// <summary>
	/// Gets the compound selector at the specified index.
	/// </summary>
	[IndexerName("Compound")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ComplexSelector this[int index]
	{
		get
		{
			return compounds[index];
		}
	}

	/// <summary>
	/// Gets the combinator at the specified index.
	/// </summary>
	public CombinatorKind GetCombinator(int index)
	{
		return combinators[index];
	}

	/// <summary>
	/// Returns an enumerator that iterates through the sequence of compound
	/// selectors in this complex selector.
	/// </summary>
	public IEnumerator<ComplexSelector> GetEnumerator()
	{
		return compounds.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void AppendCompound(CombinatorKind combinator, ComplexSelector consequentCompoundSelector)
	{
		// Checked before appending, so a chain that already breaks the count rule is never
		// extended.
		EnsureValid();
		if (consequentCompoundSelector == null)
			throw new ArgumentNullException("consequentCompoundSelector");
		// The combinator and the compound are appended together, which keeps exactly one more
		// compound than combinators.
		combinators.Add(combinator);
		compounds.Append(consequentCompoundSelector);
	}

	public override string ToString()
	{
		EnsureValid();
		var stringBuilder = StringBuilderPool.Acquire();
		// compounds[0] always exists. Each later compound is written after the symbol of the
		// combinator before it, so "a", then ">", then "b".
		stringBuilder.Append(compounds[0].ToString());
		var i = 1;
		var num = 0;
		while (true)
		{
			if (i >= compounds.Count || num >= combinators.Count)
				return StringBuilderPool.ToStringAndRelease(stringBuilder);
			stringBuilder.Append(combinators[num].Symbol());
			stringBuilder.Append(compounds[i]);
			i++;
			num++;
		}
	}

	private void EnsureValid()
	{
		// Content is valid only with one compound and no combinators, or with one more compound
		// than combinators.
		if (compounds.Count == 1 && SequenceUtilities.IsNullOrEmpty(combinators))
			return;
		if (combinators != null && compounds.Count == combinators.Count + 1)
			return;
		throw new InvalidOperationException("Complex selector has invalid content");
	}

	public bool Equals(IEquatableLink other)
	{
		return new SelectorEqualityComparer().Equals(this, other);
	}

	internal static bool SequencesEqual(ComplexSelector3 left, ComplexSelector3 right)
	{
		if (ReferenceEquals(left, right))
			return true;
		if (left == null || right == null)
			return false;
		// Counts are compared first so the index loops below stay in range. Compounds and then
		// combinators are compared by position, so the same parts in another order are unequal.
		if (left.compounds.Count != right.compounds.Count)
			return false;
		if (left.combinators.Count != right.combinators.Count)
			return false;
		for (var i = 0; i < left.compounds.Count; i++)
		{
			var leftCompound = left.compounds[i];
			var rightCompound = right.compounds[i];
			if (!ComplexSelector.AreEqual(leftCompound, rightCompound))
				return false;
		}
		for (var i = 0; i < left.combinators.Count; i++)
		{
			var leftCombinator = left.combinators[i];
			var rightCombinator = right.combinators[i];
			if (!leftCombinator.Equals(rightCombinator))
				return false;
		}
		return true;
	}
}
