using System;
using System.Collections.Generic;

/// <summary>
/// Matches style selectors against document elements.
/// </summary>
internal static class SelectorMatcher
{
	/// <summary>
	/// Returns the rule sets whose selectors match the specified element.
	/// </summary>
	/// <param name="element">The element.</param>
	/// <param name="source">The source.</param>
	/// <returns>The matching rule sets.</returns>
	/// <exception cref="T:System.ArgumentOutOfRangeException">
	/// <paramref name="element" />
	///             or <paramref name="source" /> is null.
	/// </exception>
	internal static RulesetList2 FilterElements(DocumentNode element, CssTextCollection source)
	{
		// Null arguments raise ArgumentOutOfRangeException, not ArgumentNullException.
		if (element == null)
		{
			throw new ArgumentOutOfRangeException("element");
		}
		if (source == null)
		{
			throw new ArgumentOutOfRangeException("source");
		}
		RulesetList2 retValue = new RulesetList2();
		// Results keep stylesheet order, then rule order within each sheet.
		foreach (StyleSheet item in source)
		{
			global::System.Collections.Generic.IEnumerator<StyleEntry> enumerator2 = item.GetRuleSets().GetEnumerator();
			try
			{
				while (((global::System.Collections.IEnumerator)enumerator2).MoveNext())
				{
					StyleEntry current = enumerator2.Current;
					if (MatchesSelector(element, current.xcn()))
					{
						retValue.Add(current);
					}
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					((global::System.IDisposable)enumerator2).Dispose();
				}
			}
		}
		return retValue;
	}

	/// <summary>
	/// Returns a value indicating whether the specified element matches specified selector
	/// </summary>
	/// <param name="element">Element to match</param>
	/// <param name="selector">Selector to match agains</param>
	/// <returns>Returns a value indicating whether the specified element matches specified selector.</returns>
	/// <exception cref="T:System.ArgumentOutOfRangeException">
	/// selector is null
	///             or
	///             element is null.
	/// </exception>
	internal static bool MatchesSelector(DocumentNode element, IEquatableLink selector)
	{
		if (element == null)
		{
			throw new ArgumentOutOfRangeException("element");
		}
		if (selector == null)
		{
			throw new ArgumentOutOfRangeException("selector");
		}
		// The type checks run in this order, and the first one that fits decides the result.
		if (selector is SelectorList2 value)
		{
			SelectorList2 group = value;
			return MatchesGroup(element, group);
		}
		if (selector is ComplexSelector3 extended)
		{
			ComplexSelector3 extended2 = extended;
			return MatchesComplex(element, extended2);
		}
		if (selector is ComplexSelector compound)
		{
			ComplexSelector compound2 = compound;
			return MatchesCompound(element, compound2);
		}
		if (selector is IIdentifierItem simple)
		{
			return MatchesSimple(element, simple);
		}
		// A pseudo-element selector on its own matches every element.
		if (selector is PseudoElement)
		{
			return true;
		}
		throw new ArgumentException(string.Format("Specified selector is an unknown implementation of ISelector interface: '{0}'", selector.GetType().FullName));
	}

	/// <summary>
	/// Determines whether the specified element matches the Group selector
	/// </summary>
	/// <param name="element">Element to match selector</param>
	/// <param name="selector">Selector to match</param>
	/// <returns>
	///   Returns a value indicating whether the specified element matches the Group selector.
	/// </returns>
	private static bool MatchesGroup(DocumentNode element, SelectorList2 selector)
	{
		// A group matches when any of its complex selectors matches. An empty group never matches.
		global::System.Collections.Generic.IEnumerator<ComplexSelector3> enumerator = selector.GetEnumerator();
		try
		{
			ComplexSelector3 items;
			while (((global::System.Collections.IEnumerator)enumerator).MoveNext())
			{
				items = enumerator.Current;
				if (MatchesComplex(element, items))
				{
					return true;
				}
			}
			return false;
		}
		finally
		{
			if (enumerator != null)
			{
				((global::System.IDisposable)enumerator).Dispose();
			}
		}
	}

	/// <summary>
	/// Determines whether the specified element matches the Extended selector
	/// </summary>
	/// <param name="element">Element to match selector</param>
	/// <param name="selector">Selector to match</param>
	/// <returns>
	///   Returns a value indicating whether the specified element matches the Extended selector.
	/// </returns>
	private static bool MatchesComplex(DocumentNode element, ComplexSelector3 selector)
	{
		return MatchesComplex(element, selector, selector.CompoundCount() - 1);
	}

	/// <summary>
	/// Checks the compounds from startIndex leftwards, with element as the one that must match
	/// the compound at startIndex.
	/// </summary>
	private static bool MatchesComplex(DocumentNode element, ComplexSelector3 selector, int startIndex)
	{
		// Compounds are checked right to left. At each step, either rootNode holds the single
		// element to test or elements holds the candidates, never both.
		DocumentNode rootNode = element;
		global::System.Collections.Generic.List<DocumentNode> elements = new global::System.Collections.Generic.List<DocumentNode>();
		// There is one combinator fewer than compounds. With 3 compounds, index 2 pairs with
		// combinator 1, index 1 with combinator 0, and index 0 has none.
		int combinatorIndex = selector.CombinatorCount() - 1 - (selector.CompoundCount() - 1 - startIndex);
		for (int index = startIndex; index >= 0; index--, combinatorIndex--)
		{
			ComplexSelector tail = selector[index];
			// The leftmost compound ends the walk. It tests the single current element, or
			// succeeds if any collected candidate matches.
			if (index == 0)
			{
				if (rootNode != null && elements.Count == 0)
				{
					return MatchesCompound(rootNode, tail);
				}
				if (rootNode == null && elements.Count > 0)
				{
					return FindMatch(elements, tail) != null;
				}
				if (rootNode == null && elements.Count == 0)
				{
					return false;
				}
				throw new global::System.InvalidOperationException(string.Format("Internal error — Code flow should not reach such conditions at last iteration: currentElem = '{0}', currentList = '{1}', current Compound selector = '{2}''", (rootNode != null) ? rootNode.GetName2() : "null", elements.Count + " items", tail.ToString()));
			}
			// Read here, but it is used only after the current compound has matched.
			CombinatorKind combinator = selector.GetCombinator(combinatorIndex);
			// For compounds right of the leftmost, no element and no candidates means the previous
			// combinator found no parent or sibling, so the selector fails.
			if (rootNode == null && elements.Count == 0)
			{
				return false;
			}
			if (rootNode != null && elements.Count == 0)
			{
				if (!MatchesCompound(rootNode, tail))
				{
					return false;
				}
			}
			else if (rootNode == null && elements.Count > 0)
			{
				// Each candidate is tried in turn, so a farther one is used when a nearer one fails
				// a later compound. Each call first tests its candidate against this compound.
				for (int i = 0; i < elements.Count; i++)
				{
					if (MatchesComplex(elements[i], selector, index))
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				throw new global::System.InvalidOperationException(string.Format("Internal error — Code flow should not reach such conditions: currentElem = '{0}', currentList = '{1}', current Compound selector = '{2}', left Combinator = '{3}'", (rootNode != null) ? rootNode.GetName2() : "null", elements.Count + " items", tail.ToString(), combinator.DisplayName() + " " + combinator.Symbol().ToString()));
			}
			if (combinator == CombinatorKind.ChildCombinator)
			{
				// The parent becomes the single element that the next compound must match.
				rootNode = rootNode.GetParentElement();
			}
			else if (combinator == CombinatorKind.NextSiblingCombinator)
			{
				// The node from FindPreviousOfType becomes the single element to test next.
				rootNode = rootNode.FindPreviousOfType();
			}
			else if (combinator == CombinatorKind.SubsequentSiblingCombinator)
			{
				// Earlier siblings are collected nearest first, so the closest one that matches is
				// tried first.
				for (DocumentNode sibling = rootNode.FindPreviousOfType(); sibling != null; sibling = sibling.FindPreviousOfType())
				{
					elements.Add(sibling);
				}
				rootNode = null;
			}
			else if (combinator == CombinatorKind.DescendantCombinator)
			{
				// Ancestors are collected nearest first, from the parent up to the root.
				for (DocumentNode ancestor = rootNode.GetParentElement(); ancestor != null; ancestor = ancestor.GetParentElement())
				{
					elements.Add(ancestor);
				}
				rootNode = null;
			}
		}
		// The loop returns at index 0 whenever there is at least one compound, so this line is
		// reached only when CompoundCount is zero.
		throw new global::System.InvalidOperationException("Something went wrong - Code flow should not reach this line - return should be done in the loop above");
	}

	/// <summary>
	/// Returns the first candidate in list order that matches, or null when the list is empty or
	/// nothing matches.
	/// </summary>
	private static DocumentNode FindMatch(global::System.Collections.Generic.List<DocumentNode> elements, ComplexSelector rootNode)
	{
		for (int i = 0; i < elements.Count; i++)
		{
			DocumentNode candidate = elements[i];
			if (MatchesCompound(candidate, rootNode))
			{
				return candidate;
			}
		}
		return null;
	}

	/// <summary>
	/// Determines whether the specified element matches the Compound selector
	/// </summary>
	/// <param name="element">Element to match selector</param>
	/// <param name="selector">Selector to match</param>
	/// <returns>
	///   Returns a value indicating whether the specified element matches the Compound selector.
	/// </returns>
	private static bool MatchesCompound(DocumentNode element, ComplexSelector selector)
	{
		// A compound matches only when every simple selector in it does. An empty compound
		// matches.
		global::System.Collections.Generic.IEnumerator<IIdentifierItem> enumerator = selector.GetEnumerator();
		try
		{
			IIdentifierItem value2;
			while (((global::System.Collections.IEnumerator)enumerator).MoveNext())
			{
				value2 = enumerator.Current;
				if (MatchesSimple(element, value2))
				{
					continue;
				}
				return false;
			}
			return true;
		}
		finally
		{
			if (enumerator != null)
			{
				((global::System.IDisposable)enumerator).Dispose();
			}
		}
	}

	/// <summary>
	/// Determines if specified element matches specified simple selector
	/// </summary>
	/// <param name="element">Node to match</param>
	/// <param name="selector">Selector to match</param>
	/// <returns>
	///   Returns a value indicating whether the specified element matches the Simple selector.
	/// </returns>
	/// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException"></exception>
	/// <exception cref="T:System.NotImplementedException"></exception>
	private static bool MatchesSimple(DocumentNode element, IIdentifierItem selector)
	{
		if (selector is FragmentId fragment)
		{
			// The FragmentId and StringKey comparisons are ordinal, so case must match exactly.
			return string.Equals(element.GetContext().bebb(false), fragment.Identifier(), global::System.StringComparison.Ordinal);
		}
		if (selector is StringKey key)
		{
			return string.Equals(element.GetName2(), key.Identifier(), global::System.StringComparison.Ordinal);
		}
		if (selector is Wildcard2)
		{
			return true;
		}
		if (selector is ClassName n)
		{
			return element.GetContext().bebf().uqw(n.Identifier());
		}
		if (selector is AttributeSelector3 i)
		{
			switch (i.GetRelation())
			{
			case AttributeMatchMode.AttributeNameIsSet:
				return element.GetContext().Contains(i.GetName());
			case AttributeMatchMode.AttributeAndValue:
				// The exact-value and list-value tests are ordinal and case-sensitive. The prefix,
				// suffix, substring and dash tests below ignore case.
				return element.GetContext().Contains(i.GetName()) && string.Equals(element.GetContext()[i.GetName()].__n3986650ff5624796dec5124f(), i.GetValue(), global::System.StringComparison.Ordinal);
			case AttributeMatchMode.OneValueInList:
				if (element.GetContext().Contains(i.GetName()))
				{
					// Only spaces separate list items, and empty entries are dropped. For example,
					// "a  b" gives "a" and "b", while tabs stay inside an item.
					string[] split = element.GetContext()[i.GetName()].__n3986650ff5624796dec5124f().Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					for (int m = 0; m < split.Length; m++)
					{
						string x = split[m];
						if (string.Equals(x, i.GetValue(), global::System.StringComparison.Ordinal))
						{
							return true;
						}
					}
				}
				return false;
			case AttributeMatchMode.ValueStart:
				return element.GetContext().Contains(i.GetName()) && element.GetContext()[i.GetName()].__n3986650ff5624796dec5124f().StartsWith(i.GetValue(), global::System.StringComparison.OrdinalIgnoreCase);
			case AttributeMatchMode.ValueEnd:
				return element.GetContext().Contains(i.GetName()) && element.GetContext()[i.GetName()].__n3986650ff5624796dec5124f().EndsWith(i.GetValue(), global::System.StringComparison.OrdinalIgnoreCase);
			case AttributeMatchMode.ValueSubstring:
				return element.GetContext().Contains(i.GetName()) && element.GetContext()[i.GetName()].__n3986650ff5624796dec5124f().IndexOf(i.GetValue(), 0, global::System.StringComparison.OrdinalIgnoreCase) > -1;
			case AttributeMatchMode.ValueIsOrPrefix:
				if (element.GetContext().Contains(i.GetName()))
				{
					IEquatableCssValue attributeValue = element.GetContext()[i.GetName()];
					// With value "en", the attribute values "en" and "EN-us" match, but "english"
					// does not.
					return attributeValue.__n3986650ff5624796dec5124f().Equals(i.GetValue(), global::System.StringComparison.OrdinalIgnoreCase) || attributeValue.__n3986650ff5624796dec5124f().StartsWith(i.GetValue() + "-", global::System.StringComparison.OrdinalIgnoreCase);
				}
				return false;
			default:
				// Any other relation value raises an exception instead of returning false.
				throw new global::System.ComponentModel.InvalidEnumArgumentException("AttributeRelationTypes", (int)i.GetRelation(), i.GetRelation().GetType());
			}
		}
		if (selector is PseudoClassSelector c)
		{
			// Pseudo-classes are not supported. Any selector that contains one throws instead of
			// failing to match.
			throw new global::System.NotImplementedException(string.Format("Pseudo-class Simple selectors, including current '{0}', are not implemented yet", c.GetType().FullName));
		}
		throw new global::System.NotImplementedException(string.Format("Unknown implementation of the ISimpleSelector has occured = '{0}'", selector.GetType().FullName));
	}
}
