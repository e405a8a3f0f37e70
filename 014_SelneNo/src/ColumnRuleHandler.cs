/*
 * Splits a column-rule shorthand value into color, style and width groups. Each group is passed,
 * with its own label, to the base class's CollectBorderRules overload. Identifier tokens are
 * classified with the border-top color, style and width keyword tables.
 */
using System;
using System.Collections.Generic;

internal sealed class ColumnRuleHandler : ParameterWriterBase
{
	public ColumnRuleHandler()
		: base()
	{
	}

	public override string GetLabel()
	{
		return StringTable.GetString(1522947698);
	}

	public override CssProperty2 GetRuleKind()
	{
		return CssProperty2.ColumnRule;
	}

	public override bool IsInherited()
	{
		return false;
	}

	public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree node, bool important)
	{
		#region Body

		List<INodeTree> colors;
		List<INodeTree> styles;
		List<INodeTree> widths;
		string keyword;
		NamedDictionary<ValueCodeBase> colorKeywords;
		NamedDictionary<ValueCodeBase> styleKeywords;
		NamedDictionary<ValueCodeBase> widthKeywords;

		colorKeywords = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.BorderTopColor)).GetStyleMap();
		styleKeywords = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.BorderTopStyle)).GetStyleMap();
		widthKeywords = ((TokenResolver)resolver.GetPropertyByKey(CssProperty2.BorderTopWidth)).GetEntries();
		colors = new List<INodeTree>();
		styles = new List<INodeTree>();
		widths = new List<INodeTree>();
		// Each operand in the chain is sorted by its kind code. Kind 12 goes to all three groups,
		// 27 only to colors, and 13 through 23 only to widths. Any other kind is dropped.
		foreach (INodeTree l in OperandBase.DetachChain(node))
		{
			switch (l.GetDepth())
			{
				case 12:
					colors.Add(l);
					styles.Add(l);
					widths.Add(l);
					break;
				case 35:
					// Identifiers are lowercased and then checked against each keyword table. One
					// that matches several tables goes into each matching group, and one that
					// matches none is dropped.
					keyword = l.GetLabel().ToLowerInvariant();
					if (colorKeywords.Find(keyword) != null)
					{
						colors.Add(l);
					}
					if (styleKeywords.Find(keyword) != null)
					{
						styles.Add(l);
					}
					if (widthKeywords.Find(keyword) != null)
					{
						widths.Add(l);
					}
					break;
				case 27:
					colors.Add(l);
					break;
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 20:
				case 21:
				case 22:
				case 23:
					widths.Add(l);
					break;
			}
		}
		CollectBorderRules(writer, StringTable.GetString(1522947994), colors, important);
		CollectBorderRules(writer, StringTable.GetString(1522947692), styles, important);
		CollectBorderRules(writer, StringTable.GetString(1522947652), widths, important);
		#endregion
	}
}
