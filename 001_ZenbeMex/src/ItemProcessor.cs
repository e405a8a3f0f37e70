/*
 * Normalizes an ArgumentSet of effects in two passes: ReplaceEffects rewrites ClassAttribute
 * entries, then CompleteFill adds four derived entries from one line entry. ReplaceEffects splits
 * ClassAttribute entries by their value's cssg flag. Flagged entries are only re-added by name.
 * The others are replaced by uca wrappers built against a kgz context that carries the neighbour
 * sets and a blur value. When modifiesLineWidth is true, the blur stays at its default and
 * CompleteFill returns its input unchanged. Both passes build a FieldCollection from their input
 * and return its snapshot.
 */
using System.Collections.Generic;

internal sealed class ItemProcessor
{
	/// <summary>
	/// Indicates whether line width is modified by effect.
	/// </summary>
	private readonly bool modifiesLineWidth;

	internal ItemProcessor(bool isEffectModifiesLineWidth)
	{
		this.modifiesLineWidth = isEffectModifiesLineWidth;
	}

	internal ArgumentSet Normalize(ArgumentSet effects)
	{
		// No neighbour sets are given, so the kgz contexts get null for both and canDrawZeroShadow
		// is false.
		return this.NormalizeWithBounds(effects, null, null, false);
	}

	internal ArgumentSet NormalizeWithBounds(ArgumentSet effects, ArgumentSet prevEffects, ArgumentSet nextEffects, bool canDrawZeroShadow)
	{
		ArgumentSet result = this.ReplaceEffects(effects, prevEffects, nextEffects, canDrawZeroShadow);
		return this.CompleteFill(result);
	}

	#region Privates
	private ArgumentSet ReplaceEffects(ArgumentSet effects, ArgumentSet prevEffects, ArgumentSet nextEffects, bool canDrawZeroShadow)
	{
		// An empty set returns the shared ArgumentSet.byxq, not the input.
		if (effects.byxy() == 0)
			return ArgumentSet.byxq;

		// Default blur. It is kept when modifiesLineWidth is true, when the named entry is absent,
		// or when MathUtil.adyr flags the value derived from it.
		double shapeBlur = 12;

		List<ClassAttribute> shadowEffects = new List<ClassAttribute>();
		List<PropertyEntry> cancellableShadeEffects = new List<PropertyEntry>();

		// Entries that are not ClassAttribute are not collected here.
		foreach (PropertyEntry effectItem in effects)
		{
			if (effectItem is ClassAttribute)
			{
				ClassAttribute shadowEffect = (ClassAttribute)effectItem;

				if (shadowEffect.bmlt().cssg())
				{
					cancellableShadeEffects.Add(effectItem);
				}
				else
				{
					shadowEffects.Add(shadowEffect);
				}
			}
		}

		// With no ClassAttribute entry at all, the input is returned as is.
		if ((shadowEffects.Count == 0) && (cancellableShadeEffects.Count == 0))
		{
			return effects;
		}

		{
			if (!this.modifiesLineWidth)
			{
				PropertyEntry attr = effects[StringTable.cgza(1247103544)];
				if (attr != null)
				{
					ClassAttribute outerShadowEffective = attr as ClassAttribute;
					PropertyEntry outerShadowEffectiveAttr;
					if (outerShadowEffective != null)
					{
						// When the blur source is itself a ClassAttribute, it is first replaced
						// using a zero-blur context, so the blur is read from that replacement
						// rather than from the raw entry.
						kgz positionContext = new kgz(nextEffects, prevEffects, 0, canDrawZeroShadow);
						outerShadowEffectiveAttr = CreateReplacement(outerShadowEffective, positionContext);
					}
					else
					{
						outerShadowEffectiveAttr = attr;
					}
					shapeBlur = EnumNames.enxw(outerShadowEffectiveAttr.bmlt().cssi());
					if (MathUtil.adyr(shapeBlur)) shapeBlur = 12;
				}
			}

			{
				kgz positionContext = new kgz(nextEffects, prevEffects, shapeBlur, canDrawZeroShadow);
				FieldCollection result = new FieldCollection(effects);
				// Flagged entries are only passed to AddName; no replacement is built for them.
				foreach (PropertyEntry attribute in cancellableShadeEffects)
				{
					result.AddName(attribute.bmls());
				}
				foreach (ClassAttribute attribute in shadowEffects)
				{
					result.Replace((PropertyEntry)CreateReplacement(attribute, positionContext));
				}
				return result.ToSnapshot();
			}
		}
	}

	/// <summary>
	/// Looks up the descriptor by the effect's name and computes a new value from the effect's
	/// value and the context through akmj. It then packs the descriptor, the new value, the bmlu
	/// flag and the original value into a uca.
	/// </summary>
	private static uca CreateReplacement(ClassAttribute effect, kgz positionContext)
	{
		pue elementMetaDescriptor = MatcherFactory.dhvi(effect.bmls());
		AttributeValue2 pathContourMetaDescriptor = elementMetaDescriptor.akmj(effect.bmlt(), positionContext);
		uca decoratedEffect = new uca(elementMetaDescriptor, pathContourMetaDescriptor, effect.bmlu(), effect.bmlt());

		return decoratedEffect;
	}

	private ArgumentSet CompleteFill(ArgumentSet effects)
	{
		if (this.modifiesLineWidth)
			return effects;
		PropertyEntry line = effects[StringTable.cgza(1247139333)];
		PropertyEntry fillLine = effects[StringTable.cgza(1247617221)];
		PropertyEntry fillLineEnd = effects[StringTable.cgza(1247617055)];
		PropertyEntry fillBackgroundLine = effects[StringTable.cgza(1247618927)];
		PropertyEntry fillBackgroundLineEnd = effects[StringTable.cgza(1247618751)];
		// There is nothing to add when the line entry is missing or all four names exist. For
		// example, with the line entry and two of the four present, only the other two are added.
		if (line == null || (fillLine != null && fillLineEnd != null &&
			fillBackgroundLine != null && fillBackgroundLineEnd != null))
		{
			return effects;
		}
		FieldCollection tmpEffects = new FieldCollection(effects);
		AddIfAbsent(tmpEffects, line.bmlt(), StringTable.cgza(1247617221));
		AddIfAbsent(tmpEffects, line.bmlt(), StringTable.cgza(1247617055));
		AddIfAbsent(tmpEffects, line.bmlt(), StringTable.cgza(1247618927));
		AddIfAbsent(tmpEffects, line.bmlt(), StringTable.cgza(1247618751));
		return tmpEffects.ToSnapshot();
	}

	private static void AddIfAbsent(FieldCollection pathMetaDescriptor, AttributeValue2 vector, string name)
	{
		if (pathMetaDescriptor[name] != null)
			return;

		pue elementMetaDescriptor = MatcherFactory.dhvi(name);
		// The same vector fills both value slots of the uca, with false between them, and the name
		// is then passed to AddNameFlagged.
		pathMetaDescriptor.Add((PropertyEntry)new uca(elementMetaDescriptor, vector, false, vector));
		pathMetaDescriptor.AddNameFlagged(name);
	}
	#endregion
}
