/*
 * Parses CSS counter-increment and counter-reset values into property objects. Each public method
 * reads one component value first: a length yields null, the CSS-wide keywords inherit, initial
 * and unset map to shared instances, and "none" maps to the None instance. Any other keyword falls
 * through to TryParseCounters, which scans the rest of the declaration for counter names with
 * optional numbers. A null from TryParseCounters makes the whole value null.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;


internal static class CountersParser
{
	internal static CounterIncrement2 ParseCounterIncrement(CssTokenReader valueContainer)
	{
		CssValue4 simple = CssRuleParser.ParseComponentValue(valueContainer);
		if (simple == null)
		{
			return null;
		}
		CssValue4.ValueKind contentType;
		// Every value kind not handled here throws, so a new ValueKind must be added to this
		// switch.
		switch (contentType = simple.auas())
		{
		case CssValue4.ValueKind.Length:
			return null;
		case CssValue4.ValueKind.Inherit:
			return CounterIncrement2.Inherit;
		case CssValue4.ValueKind.Initial:
			return CounterIncrement2.Initial;
		case CssValue4.ValueKind.Unset:
			return CounterIncrement2.Unset;
		case CssValue4.ValueKind.Keyword:
			if (string.Equals("none", simple.auau(), StringComparison.OrdinalIgnoreCase))
			{
				return CounterIncrement2.None;
			}
			break;
		default:
			throw new InvalidOperationException($"Internal error - Unknown value '{simple.auas()}' ('{(byte)simple.auas()}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{"CountersRecognizer.TryParseCounterIncrement"}'");
		}
		// Only a keyword other than "none" reaches this point; the counter list is then read by
		// TryParseCounters.
		valueContainer.azuj(1);
		List<CustomIdent> list = TryParseCounters(valueContainer);
		if (list == null)
		{
			return null;
		}
		return CounterIncrement2.CreateFromCounters(list);
	}

	/// <summary>
	/// Mirrors ParseCounterIncrement case for case, differing only in the result type and its
	/// factory.
	/// </summary>
	internal static CounterResetProperty ParseCounterReset(CssTokenReader valueContainer)
	{
		CssValue4 simple = CssRuleParser.ParseComponentValue(valueContainer);
		if (simple == null)
		{
			return null;
		}
		CssValue4.ValueKind contentType;
		switch (contentType = simple.auas())
		{
		case CssValue4.ValueKind.Length:
			return null;
		case CssValue4.ValueKind.Inherit:
			return CounterResetProperty.Inherit;
		case CssValue4.ValueKind.Initial:
			return CounterResetProperty.Initial;
		case CssValue4.ValueKind.Unset:
			return CounterResetProperty.Unset;
		case CssValue4.ValueKind.Keyword:
			if (string.Equals("none", simple.auau(), StringComparison.OrdinalIgnoreCase))
			{
				return CounterResetProperty.None;
			}
			break;
		default:
			throw new InvalidOperationException($"Internal error - Unknown value '{simple.auas()}' ('{(byte)simple.auas()}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{"CountersRecognizer.TryParseCounterReset"}'");
		}
		valueContainer.azuj(1);
		List<CustomIdent> list = TryParseCounters(valueContainer);
		if (list == null)
		{
			return null;
		}
		return CounterResetProperty.FromCounters(list);
	}

	/// <summary>
	/// Returns null on any function, simple block or unexpected token, and on a number that has no
	/// preceding name. Otherwise it returns the names read up to the first semicolon or end of
	/// input, paired with any numbers. A semicolon or end of input as the first token gives an
	/// empty list, not null.
	/// </summary>
	private static List<CustomIdent> TryParseCounters(CssTokenReader valueContainer)
	{
		List<CustomIdent> list = new List<CustomIdent>();
		// While flag is true, text holds a name not yet added to the list because a number may
		// still follow it.
		bool flag = false;
		string text = null;
		while (true)
		{
			ComponentValue componentValue = valueContainer.azuf();
			switch (componentValue.ReadContentType())
			{
			case ComponentValueType.FunctionBlock:
				return null;
			case ComponentValueType.SimpleBlock:
				return null;
			}
			IShapeProvider token = componentValue.GetPreservedToken();
			switch (token.Shape())
			{
			case CssTokenType.IdentToken:
			{
				IdentifierToken2 identToken = (IdentifierToken2)token;
				// A second name in a row means the pending one had no number, so it is added
				// without a value. For "a b 3", a is added here and b is paired with 3 later.
				if (!flag)
				{
					text = identToken.GetName();
					flag = true;
				}
				else
				{
					CustomIdent item = new CustomIdent(text);
					text = identToken.GetName();
					list.Add(item);
				}
				break;
			}
			case CssTokenType.NumberToken:
			{
				NumericTokenNode numberToken = (NumericTokenNode)token;
				// A number whose kind is NumericKind.Number is rejected; only other numeric kinds
				// can give a counter its value.
				if (numberToken.Value().aldc() == NumericValue2.NumericKind.Number)
				{
					return null;
				}
				if (!flag)
				{
					return null;
				}
				flag = false;
				// The pending name and this number form one entry, after which no name is pending
				// again.
				CustomIdent item2 = new CustomIdent(text, numberToken.Value().aldg());
				text = null;
				list.Add(item2);
				break;
			}
			case CssTokenType.WhitespaceToken:
				break;
			case CssTokenType.SemicolonToken:
			case CssTokenType.EofToken:
				// A name still pending at the end has no number, so it is added without one.
				if (text != null)
				{
					CustomIdent item3 = new CustomIdent(text);
					list.Add(item3);
				}
				if (token.Shape() == CssTokenType.SemicolonToken)
				{
					valueContainer.azuj(1);
				}
				return list;
			default:
				return null;
			}
		}
	}
}
