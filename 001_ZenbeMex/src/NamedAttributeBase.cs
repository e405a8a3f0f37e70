/*
 * Extends the base attribute set with one extra entry per named part. For each of the four part
 * names that has a value in the set, an entry with the suffix "Initial" carrying that value is
 * added through AttributeBuilder.
 */
using System;
using System.Runtime.CompilerServices;

internal abstract class NamedAttributeBase : FourPartBase
{
	protected NamedAttributeBase(global::System.String name, global::System.String firstPart, global::System.String secondPart, global::System.String thirdPart, global::System.String fourthPart) : base(name, firstPart, secondPart, thirdPart, fourthPart)
	{
	}

	internal override PropertyBag2 CreateAttributeSet(DecorationSet decorations, bool firstFlag, bool secondFlag)
	{
		PropertyBag2 properties;
		properties = base.CreateAttributeSet(decorations, firstFlag, secondFlag);

		// A null set from the base is passed straight through, so no builder is created.
		if (properties == default(PropertyBag2))
		{
			return default(PropertyBag2);
		}

		AttributeBuilder builder;
		builder = new AttributeBuilder(properties);

		NamedAttributeBase.AddInitialValue(builder, properties, this.GetFirstPart());
		NamedAttributeBase.AddInitialValue(builder, properties, this.GetSecondPart());
		NamedAttributeBase.AddInitialValue(builder, properties, this.GetThirdPart());
		NamedAttributeBase.AddInitialValue(builder, properties, this.GetFourthPart());

		return builder.crpz();
	}

	private static void AddInitialValue(AttributeBuilder builder, PropertyBag2 properties, global::System.String name)
	{
		PropertyValue value;
		value = properties[name];

		// A part with no value adds nothing; a part "Width" that has a value yields
		// "WidthInitial", with the third RuleEntry argument false.
		if (value != null)
		{
			builder.crqa(new RuleEntry(name + "Initial", value.bmlt(), false));
		}
	}
}
