/*
 * Maps the property stored under one fixed key to a FrameLevel code, and decides a yes/no flag for
 * a name-tree node from that same property. MatchesSelectors first computes the node's properties:
 * it walks from the node up through agtp(), then feeds the nodes into a builder from the
 * StyleBuilder, root first. It then passes the result to IsInheritedFlagSet. When the property is
 * missing or holds TextSymbol002, the decision falls back to the node's name, checked against a
 * fixed set by IsKnownElementName. The symbol-to-level table is static, built once and shared by
 * every instance.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class ChartTypeResolver
{
	private readonly StyleBuilder styleBuilder;

	/// <summary>
	/// Filled by the static constructor with sixteen pairs. Any symbol not listed here resolves to
	/// FrameLevel.enxe in GetTypeCode.
	/// </summary>
	private static readonly Dictionary<Value2, FrameLevel> levelsBySymbol;

	internal ChartTypeResolver(StyleBuilder builder)
	{
		styleBuilder = builder;
	}

	static ChartTypeResolver()
	{
		levelsBySymbol = new Dictionary<Value2, FrameLevel>();
		levelsBySymbol.Add(Value2.TextSymbol056, FrameLevel.enxe);
		levelsBySymbol.Add(Value2.TextSymbol058, FrameLevel.enxf);
		levelsBySymbol.Add(Value2.TextSymbol057, FrameLevel.enxg);
		levelsBySymbol.Add(Value2.TextSymbol059, FrameLevel.enxh);
		levelsBySymbol.Add(Value2.TextSymbol060, FrameLevel.enxi);
		levelsBySymbol.Add(Value2.ezod, FrameLevel.enxj);
		levelsBySymbol.Add(Value2.TextSymbol061, FrameLevel.enxk);
		levelsBySymbol.Add(Value2.ezol, FrameLevel.enxl);
		levelsBySymbol.Add(Value2.TextSymbol064, FrameLevel.enxm);
		levelsBySymbol.Add(Value2.TextSymbol067, FrameLevel.enxn);
		levelsBySymbol.Add(Value2.TextSymbol068, FrameLevel.enxo);
		levelsBySymbol.Add(Value2.TextSymbol063, FrameLevel.enxp);
		levelsBySymbol.Add(Value2.TextSymbol066, FrameLevel.enxq);
		levelsBySymbol.Add(Value2.TextSymbol069, FrameLevel.enxr);
		levelsBySymbol.Add(Value2.TextSymbol065, FrameLevel.enxs);
		levelsBySymbol.Add(Value2.TextSymbol002, FrameLevel.enxt);
	}

	/// <summary>
	/// A non-null value gives false for TextSymbol056 or TextSymbol057 and true for anything else.
	/// A null value or TextSymbol002 defers to the node's name, so a null name yields false.
	/// </summary>
	internal bool IsInheritedFlagSet(IEditableNameTree node, PropertyBag2 properties)
	{
		PropertyValue value = properties[StringTable.cgza(1247615198)];
		if (value == null || value.bmlt().cssb(Value2.TextSymbol002))
		{
			return IsKnownElementName(node.Value());
		}
		return !value.bmlt().cssb(Value2.TextSymbol056) && !value.bmlt().cssb(Value2.TextSymbol057);
	}

	/// <summary>
	/// A missing property, an unlisted symbol and TextSymbol056 all return enxe, so callers cannot
	/// tell these cases apart. For example, TextSymbol059 gives enxh.
	/// </summary>
	internal FrameLevel GetTypeCode(PropertyBag2 properties)
	{
		PropertyValue value = properties[StringTable.cgza(1247615198)];
		if (value == null)
		{
			return FrameLevel.enxe;
		}
		if (levelsBySymbol.ContainsKey(value.bmlt().cssi()))
		{
			return levelsBySymbol[value.bmlt().cssi()];
		}
		return FrameLevel.enxe;
	}

	internal bool MatchesSelectors(IEditableNameTree node, ICollection<CssRuleEntry> rules)
	{
		// The stack reverses the upward walk so that ancestors reach the builder before their
		// descendants. With node C under B under root A, euoz receives A, then B, then C.
		Stack<INameTree> stack = new Stack<INameTree>();
		for (INameTree current = node; current != null; current = current.agtp())
		{
			stack.Push(current);
		}
		ElementBuilder3 builder = styleBuilder.emnf(rules);
		while (stack.Count != 0)
		{
			builder.euoz(stack.Pop());
		}
		// The flag is judged on the original node, using properties that now include everything
		// inherited from its ancestors.
		return this.IsInheritedFlagSet(node, builder.eupa());
	}

	/// <summary>
	/// Filters by length first, then by one character before doing a single exact, case-sensitive
	/// comparison. It uses index 1 for lengths 7, 5, 6 and 2, and index 0 for lengths 10, 4, 3 and
	/// 8. Lengths not handled, including 0, and characters not listed fall through to false.
	/// </summary>
	internal static bool IsKnownElementName(string name)
	{
		if (name == null)
		{
			return false;
		}
		switch (name.Length)
		{
		case 7:
			switch (name[1])
			{
			case 'd':
				return name == StringTable.cgza(1247739549);
			case 'i':
				return name == StringTable.cgza(1247615866);
			case 'r':
				return name == StringTable.cgza(1247739535);
			}
			break;
		case 5:
			switch (name[1])
			{
			case 'a':
				return name == StringTable.cgza(1247037764);
			case 'f':
				return name == StringTable.cgza(1247739297);
			case 'i':
				return name == StringTable.cgza(1247739273);
			case 's':
				return name == StringTable.cgza(1247739513);
			case 'u':
				return name == StringTable.cgza(1247738906);
			}
			break;
		case 10:
			switch (name[0])
			{
			case 'b':
				return name == StringTable.cgza(1247609090);
			case 'f':
				return name == StringTable.cgza(1247739434);
			}
			break;
		case 4:
			switch (name[0])
			{
			case 'b':
				return name == StringTable.cgza(1247037775);
			case 'f':
				return name == StringTable.cgza(1247739417);
			case 'h':
				return name == StringTable.cgza(1247036432);
			}
			break;
		case 6:
			switch (name[1])
			{
			case 'a':
				return name == StringTable.cgza(1247738902);
			case 'e':
				return name == StringTable.cgza(1246944153);
			case 'g':
				return name == StringTable.cgza(1247739414);
			case 'i':
				return name == StringTable.cgza(1247618066);
			case 'o':
				return name == StringTable.cgza(1246944174);
			}
			break;
		case 3:
			switch (name[0])
			{
			case 'd':
				return name == StringTable.cgza(1247037694);
			case 'p':
				return name == StringTable.cgza(1247103568);
			case 'x':
				return name == StringTable.cgza(1247615860);
			}
			break;
		case 2:
			switch (name[1])
			{
			case '1':
				return name == StringTable.cgza(1247609144);
			case '2':
				return name == StringTable.cgza(1247609143);
			case '3':
				return name == StringTable.cgza(1247609134);
			case '4':
				return name == StringTable.cgza(1247609125);
			case '5':
				return name == StringTable.cgza(1247609116);
			case '6':
				return name == StringTable.cgza(1247609099);
			case 'd':
				return name == StringTable.cgza(1247086763);
			case 'i':
				return name == StringTable.cgza(1247618075);
			case 'l':
				// This branch alone accepts any of three strings.
				return name == StringTable.cgza(1247739460) || name == StringTable.cgza(1247618092) || name == StringTable.cgza(1247618101);
			case 'r':
				return name == StringTable.cgza(1247137388);
			}
			break;
		case 8:
			switch (name[0])
			{
			case 'f':
				return name == StringTable.cgza(1247738881);
			case 'n':
				return name == StringTable.cgza(1247736818);
			}
			break;
		// Length 1 skips the character test and compares directly.
		case 1:
			return name == StringTable.cgza(1247024177);
		}
		return false;
	}
}
