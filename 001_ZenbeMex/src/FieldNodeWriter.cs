/*
 * Builds the default attribute set that this RuleBase rule reports for a node. The shared static
 * defaults come first, followed by two single attributes that depend on the node's own attribute
 * and name. Next come groups of four attributes that depend on a properties node found by climbing
 * the node's ancestors. Content attributes come last, and they depend on the MatchContext passed
 * to the constructor. Each step only adds entries to the RuleSink, in that fixed order. The
 * attribute names and values are resolved through StringTable2 and ValueKind3.
 */
using ZenbeMex;
using ZenbeMex.XAttr;
using System.Linq;

internal sealed class FieldNodeWriter : RuleBase
{
	internal FieldNodeWriter(MatchContext matchContext) => this.matchContext = matchContext;
	/// <summary>
	/// Returning false tells the base rule that this node kind does not accept empty content.
	/// </summary>
	protected override bool AllowsEmptyContent() => false;

	protected override void AddDefaultAttributes(IStyledNode2 node, RuleSink sink)
	{
		// The shared static defaults are added first, before any of the node-dependent entries
		// that follow.
		sink.AddAll(defaultAttributes);
		if (((INode2)node).GetAttribute(StringTable2.Lookup(-2076936620)) != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076324768), ValueKind3.Present));
		}

		if (node.GetName() == StringTable2.Lookup(-2076873777))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076939850), ValueKind3.Block));
		}

		// Marker attributes are added before content attributes. When both paths find the node's
		// lock-related attribute, the same lock attribute name is written twice.
		AddMarkerAttributes(node, sink);
		this.AddContentAttributes(node, sink);
	}

	private static void AddMarkerAttributes(IStyledNode2 node, RuleSink sink)
	{
		// Without a properties node, no marker attributes are added.
		INode2 properties = FindPropertiesNode(node);

		if (properties == null)
			return;

		string binding = properties.GetAttribute(StringTable2.Lookup(-2076936698));
		// A binding counts only when it is present and CharMap.Parse gives a nonzero result. The
		// same twelve names get three values, four names each: Off, the neutral language, and
		// Placeholder.
		if (binding != null && CharMap.Parse(binding) != 0)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438592), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438940), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442315), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442117), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438551), neutralLanguage));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438909), neutralLanguage));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442285), neutralLanguage));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442141), neutralLanguage));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438561), ValueKind3.Placeholder));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438915), ValueKind3.Placeholder));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442353), ValueKind3.Placeholder));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442157), ValueKind3.Placeholder));
		}

		// A missing attribute reads as an empty string. Lowercasing makes the comparisons below
		// case-insensitive.
		string appearance = properties.GetAttributeOrDefault(StringTable2.Lookup(-2076431800), string.Empty).ToLowerInvariant();

		// Three appearance values share one pattern: four names set to Off and four set to On. The
		// fourth appearance value sets two of those four to Half, and the fifth sets all four to
		// Half.
		if (appearance == StringTable2.Lookup(-2076936680) || appearance == StringTable2.Lookup(-2076355088) || appearance == StringTable2.Lookup(-2076190636))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438592), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438940), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442315), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442117), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438561), ValueKind3.On));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438915), ValueKind3.On));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442353), ValueKind3.On));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442157), ValueKind3.On));
		}
		else if (appearance == StringTable2.Lookup(-2076190655))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438592), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438940), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442315), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442117), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438561), ValueKind3.On));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438915), ValueKind3.Half));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442353), ValueKind3.On));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442157), ValueKind3.Half));
		}
		else if (appearance == StringTable2.Lookup(-2076936327))
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438592), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438940), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442315), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442117), ValueKind3.Off));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438561), ValueKind3.Half));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438915), ValueKind3.Half));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442353), ValueKind3.Half));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442157), ValueKind3.Half));
		}

		string languageValue = properties.GetAttribute(StringTable2.Lookup(-2076190594));
		ValueKind3 language = ValueKind3.FromLanguage(languageValue);
		// For any of the five appearance values, the four language attributes are always written,
		// using ValueKind3.Default when the language text cannot be mapped.
		if (appearance == StringTable2.Lookup(-2076936680) || appearance == StringTable2.Lookup(-2076355088) || appearance == StringTable2.Lookup(-2076190636) || appearance == StringTable2.Lookup(-2076190655) || appearance == StringTable2.Lookup(-2076936327))
		{
			if (language == null)
				language = ValueKind3.Default;

			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438551), language));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438909), language));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442285), language));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442141), language));
		}
		else
		{
			// Outside those appearances, the language attributes are written only when a language
			// was recognised. They then get Inherit, not the parsed value.
			if (language != null)
			{
				sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438551), ValueKind3.Inherit));
				sink.Add(new NamedAttribute(StringTable2.Lookup(-2076438909), ValueKind3.Inherit));
				sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442285), ValueKind3.Inherit));
				sink.Add(new NamedAttribute(StringTable2.Lookup(-2076442141), ValueKind3.Inherit));
			}
		}

		string spacingValue = properties.GetAttribute(StringTable2.Lookup(-2076190612));
		ValueKind3 spacing = ValueKind3.FromSpacing(spacingValue);

		// Spacing writes the same four names that the defaults set to Off, and only when
		// FromSpacing returns a value.
		if (spacing != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076431879), spacing));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441863), spacing));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076431914), spacing));
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076441945), spacing));
		}

		// The lock attribute is checked on the node itself, not on the properties node.
		if (((INode2)node).GetAttribute(StringTable2.Lookup(-2076431828)) != null)
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076936272), ValueKind3.Locked));
	}

	/// <summary>
	/// Returns the properties node of the marker that contains the given node, or null.
	/// </summary>
	private static INode2 FindPropertiesNode(INode2 node)
	{
		INode2 parent = node.Parent2();
		// The climb goes up one level, then one more if the parent has the first expected name,
		// then one more if that grandparent has one of three wrapper names. The result is accepted
		// only if the node reached has the properties name.
		if (parent != null && parent.GetName() == StringTable2.Lookup(-2076874521))
		{
			parent = parent.Parent2();

			if (parent != null)
			{
				if (parent.GetName() == StringTable2.Lookup(-2076190443) || parent.GetName() == StringTable2.Lookup(-2076432644) || parent.GetName() == StringTable2.Lookup(-2076190439))
					parent = parent.Parent2();
			}
		}

		if (parent == null || parent.GetName() != StringTable2.Lookup(-2076873820))
			return null;
		return parent;
	}

	private void AddContentAttributes(IStyledNode2 node, RuleSink sink)
	{
		ElementStyleApplier.ApplyAlignment(node, sink);
		ElementStyleApplier.ApplyLanguage(node, sink);
		RuleBase.AddCommonAttributes(node, sink, true);
		RuleBase.AddExtraAttributes(node, sink);

		// An unrecognised type gives null, and then no type attribute is written.
		ValueKind3 type = ValueKind3.FromType(((INode2)node).GetAttribute(StringTable2.Lookup(-2076904362)));
		if (type != null)
		{
			sink.Add(new NamedAttribute(StringTable2.Lookup(-2076904362), type));
		}

		if (((INode2)node).GetAttribute(StringTable2.Lookup(-2076431828)) != null)
		{
			// Only a strict match context with a picture-type node gets ContentLocked; every other
			// locked node gets Locked.
			if (matchContext == MatchContext.Strict && type != null && type.GetElementKind() == ElementKind.Picture)
			{
				sink.Add(new NamedAttribute(StringTable2.Lookup(-2076936272), ValueKind3.ContentLocked));
			}
			else
			{
				sink.Add(new NamedAttribute(StringTable2.Lookup(-2076936272), ValueKind3.Locked));
			}
		}
	}

	private readonly MatchContext matchContext;
	/// <summary>
	/// Both static fields are shared by all instances and built once, so every rule reports the
	/// same default set.
	/// </summary>
	private static readonly ValueKind3 neutralLanguage = ValueKind3.Neutral;
	private static readonly PropertyBag5 defaultAttributes = new PropertyBag5(new PropertyItem2[] {
					new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Auto),
					new NamedAttribute(StringTable2.Lookup(-2076431879), ValueKind3.Off),
					new NamedAttribute(StringTable2.Lookup(-2076441863), ValueKind3.Off),
					new NamedAttribute(StringTable2.Lookup(-2076431914), ValueKind3.Off),
					new NamedAttribute(StringTable2.Lookup(-2076441945), ValueKind3.Off),
					new NamedAttribute(StringTable2.Lookup(-2076432183), ValueKind3.Inherit),
				});
}
