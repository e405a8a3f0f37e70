/*
 * Collapses and expands a property that is made of twelve named parts, grouped as three sets of
 * four. ApplyRules merges four related properties into one entry under this rule's own name when
 * all four values are equal. BuildResult runs three BuildGroup passes over a shared copy of the
 * input, and each pass removes the values it claims. It returns null for empty input or when any
 * value is left unclaimed. Definitions lists the twelve parts, marking only the first four true,
 * and caches the array after the first call.
 */
using System;
using System.Collections.Generic;

internal sealed class PairingRule : ValidatorBase
{
	private RuleDefinition[] definitions;
	internal PairingRule() : base(StringTable.Get(1247620481), false)
	{
	}

	internal override void ApplyRules(AttributeBuilder builder)
	{
		PropertyValue first = builder[StringTable.Get(1247620464)];
		PropertyValue second = builder[StringTable.Get(1247620443)];
		PropertyValue third = builder[StringTable.Get(1247620986)];
		PropertyValue fourth = builder[StringTable.Get(1247620567)];
		// First must be non-null and equal to each of the others. Four equal values collapse into
		// one entry that carries first's value and importance; any difference leaves all four
		// untouched.
		if (first != null && first.Equals(second) && first.Equals(third) && first.Equals(fourth))
		{
			builder.Remove(first.Name());
			builder.Remove(second.Name());
			builder.Remove(third.Name());
			builder.Remove(fourth.Name());
			builder.Add(new RuleEntry(this.PropertyName(), first.Value(), first.IsImportant()));
		}
	}

	protected override PropertyBag2 BuildResult(DecorationSet source, bool important, bool strict)
	{
		if (source.Count() == 0)
		{
			return null;
		}
		AttributeBuilder builder = new AttributeBuilder();
		// Working copy, so the passes can remove what they claim without touching source; its
		// count after the three passes decides success.
		DecorationSet remaining = new DecorationSet(source);
		// Group order matters, because an earlier group scans and removes values before a later
		// group sees them.
		PropertyBag2 firstGroup = BuildGroup(ValueResolver.Resolve(StringTable.Get(1247620428)), ValueResolver.Resolve(StringTable.Get(1247620393)), ValueResolver.Resolve(StringTable.Get(1247620940)), ValueResolver.Resolve(StringTable.Get(1247620517)), remaining, important, strict);
		if (firstGroup.Count() != 0)
		{
			builder.AddRange(firstGroup);
		}
		PropertyBag2 secondGroup = BuildGroup(ValueResolver.Resolve(StringTable.Get(1247620372)), ValueResolver.Resolve(StringTable.Get(1247620337)), ValueResolver.Resolve(StringTable.Get(1247620962)), ValueResolver.Resolve(StringTable.Get(1247620537)), remaining, important, strict);
		if (secondGroup.Count() != 0)
		{
			builder.AddRange(secondGroup);
		}
		PropertyBag2 thirdGroup = BuildGroup(ValueResolver.Resolve(StringTable.Get(1247620887)), ValueResolver.Resolve(StringTable.Get(1247620860)), ValueResolver.Resolve(StringTable.Get(1247621016)), ValueResolver.Resolve(StringTable.Get(1247620831)), remaining, important, strict);
		if (thirdGroup.Count() != 0)
		{
			builder.AddRange(thirdGroup);
		}
		// Each group claims at most one run of values. Input with more runs than groups, or with
		// values that no leading evaluator accepts, ends here with null.
		if (remaining.Count() != 0)
		{
			return null;
		}
		return builder.ToBag();
	}

	/// <summary>
	/// Scans from the left for the first position where the first evaluator succeeds. The values it
	/// consumed move out of values into taken, and the other three evaluators compute their parts
	/// from those values alone. If no position matches, each evaluator's non-null fallback is added
	/// instead.
	/// </summary>
	private static PropertyBag2 BuildGroup(FormulaEvaluatorBase first, FormulaEvaluatorBase second, FormulaEvaluatorBase third, FormulaEvaluatorBase fourth, DecorationSet values, bool important, bool strict)
	{
		AttributeBuilder builder = new AttributeBuilder();
		int index = 0;
		while (index < values.Count())
		{
			int consumed;
			PropertyValue value = first.Evaluate(values, index, important, strict, out consumed);
			if (value == null)
			{
				// A miss only advances the position; nothing is removed.
				index++;
			}
			else
			{
				DecorationSet taken = new DecorationSet();
				// Removing at the same index shifts the next value into place, so consumed 2 at
				// index 1 takes the values originally at 1 and 2.
				for (; consumed != 0; consumed--)
				{
					taken.Add(values[index]);
					values.RemoveAt(index);
				}
				builder.Add(value);
				foreach (FormulaEvaluatorBase evaluator in new FormulaEvaluatorBase[] { second, third, fourth })
				{
					builder.AddRange(evaluator.Calculate(taken, important, strict));
				}
				return builder.ToBag();
			}
		}
		foreach (FormulaEvaluatorBase evaluator in new FormulaEvaluatorBase[] { first, second, third, fourth })
		{
			PropertyValue fallback = evaluator.CreateFallbackResult(important);
			if (fallback != null)
			{
				builder.Add(fallback);
			}
		}
		return builder.ToBag();
	}

	protected override MergeResult BuildMapping(PropertyBag2 bag)
	{
		return null;
	}

	protected override RuleDefinition[] Definitions()
	{
		// The array is built once and reused by later calls.
		if (this.definitions != null)
		{
			return this.definitions;
		}
		this.definitions = new RuleDefinition[]
		{
			new RuleDefinition(StringTable.Get(1247620428), true),
			new RuleDefinition(StringTable.Get(1247620393), true),
			new RuleDefinition(StringTable.Get(1247620940), true),
			new RuleDefinition(StringTable.Get(1247620517), true),
			new RuleDefinition(StringTable.Get(1247620372), false),
			new RuleDefinition(StringTable.Get(1247620337), false),
			new RuleDefinition(StringTable.Get(1247620962), false),
			new RuleDefinition(StringTable.Get(1247620537), false),
			new RuleDefinition(StringTable.Get(1247620887), false),
			new RuleDefinition(StringTable.Get(1247620860), false),
			new RuleDefinition(StringTable.Get(1247621016), false),
			new RuleDefinition(StringTable.Get(1247620831), false)
		};
		return this.definitions;
	}
}
