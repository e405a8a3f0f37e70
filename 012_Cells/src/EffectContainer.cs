/*
 * Holds three algorithm identifiers that fall back to defaults, set from the defaults, from
 * explicit values or from a decoded element set whose entries are routed by what GetCount returns,
 * 0, 1 or 2. GetIdentity encodes them as a DER sequence, context-tagged 0, 1 and 2, that skips
 * each value equal to its default.
 */
using System;

internal sealed class EffectContainer : SerializableBase
{
	private Algorithm first;

	private Algorithm second;

	private Algorithm third;

	public static readonly Algorithm DefaultFirstEffect = new Algorithm(StringTags.tagNine, Defaults.NullValue);

	/// <summary>
	/// Wraps DefaultFirstEffect, so it must stay declared after it, because static initializers run
	/// in text order.
	/// </summary>
	public static readonly Algorithm DefaultSecondEffect = new Algorithm(ResourceKeys.ResourceKey009, DefaultFirstEffect);

	public static readonly Algorithm DefaultThirdEffect = new Algorithm(ResourceKeys.ResourceKey010, new AsnOctetString(new byte[0]));

	public EffectContainer()
	{
		first = DefaultFirstEffect;
		second = DefaultSecondEffect;
		third = DefaultThirdEffect;
	}

	public EffectContainer(Algorithm firstEffect, Algorithm secondEffect, Algorithm thirdEffect)
	{
		first = firstEffect;
		second = secondEffect;
		third = thirdEffect;
	}

	public EffectContainer(ElementSet elements)
	{
		first = DefaultFirstEffect;
		second = DefaultSecondEffect;
		third = DefaultThirdEffect;
		// Slots with no entry keep the defaults set above; a repeated slot keeps the last entry,
		// and a slot number outside 0..2 throws.
		for (int i = 0; i != elements.Count(); i++)
		{
			Source source = (Source)elements[i];
			switch (source.GetCount())
			{
			case 0:
				first = Algorithm.CreateFromTagged(source, true);
				break;
			case 1:
				second = Algorithm.CreateFromTagged(source, true);
				break;
			case 2:
				third = Algorithm.CreateFromTagged(source, true);
				break;
			default:
				throw new ArgumentException(StringPool.Lookup(-188231985));
			}
		}
	}

	/// <summary>
	/// An existing instance is returned as is; anything that is neither kind throws
	/// ArgumentException naming its type.
	/// </summary>
	public static EffectContainer FromObject(object value)
	{
		if (value is EffectContainer)
		{
			return (EffectContainer)value;
		}
		if (value is ElementSet)
		{
			return new EffectContainer((ElementSet)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188346313));
	}

	public Algorithm GetFirstEffect()
	{
		return first;
	}

	public Algorithm GetSecondEffect()
	{
		return second;
	}

	public Algorithm GetThirdEffect()
	{
		return third;
	}

	/// <summary>
	/// A container holding only defaults encodes as an empty sequence.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection();
		if (!first.Equals(DefaultFirstEffect))
		{
			elements.Add(new AsnContextTag(true, 0, first));
		}
		if (!second.Equals(DefaultSecondEffect))
		{
			elements.Add(new AsnContextTag(true, 1, second));
		}
		if (!third.Equals(DefaultThirdEffect))
		{
			elements.Add(new AsnContextTag(true, 2, third));
		}
		return new DerSequence(elements);
	}
}
