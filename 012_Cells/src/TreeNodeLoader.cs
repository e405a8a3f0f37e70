/*
 * Holds one formula expression read from a length-prefixed, tagged binary stream. That expression
 * is used to gather cell ranges, add them to a sheet, or compile it back to bytes. Load must run
 * first; otherwise the other methods return early or null. ApplyItems reuses the ParseContext
 * stored by CollectItems or FindItemBytes. FindItemBytes finds session groups by a GUID string and
 * updates place counts in number format sections before compiling.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class TreeNodeLoader
{
	private Expression2 expression;

	internal Session session;

	internal FormulaParser ParseContext;

	private ItemRenderer renderer;

	internal TreeNodeLoader(ItemRenderer itemRenderer, Session currentSession)
	{
		renderer = itemRenderer;
		session = currentSession;
	}

	internal void CollectItems(FormulaParser context, ArrayList ranges)
	{
		FunctionToken function = expression as FunctionToken;
		if (function == null || function.arguments == null || function.arguments.Length == 0)
		{
			return;
		}
		ParseContext = context;
		Expression2[] arguments = function.arguments;
		foreach (Expression2 argument in arguments)
		{
			// Each argument is rebound in the parser context, and arguments that yield no area are
			// skipped.
			AreaToken area = OperandEncoder.ExtractReader(argument.Rebind(null, ParseContext), ParseContext);
			if (area != null)
			{
				CellRange6 value = area.brkc();
				ranges.Add(value);
			}
		}
	}

	internal void ApplyItems(Worksheet3 sheet)
	{
		FunctionToken function = expression as FunctionToken;
		if (function == null || function.arguments == null || function.arguments.Length == 0)
		{
			return;
		}
		Expression2[] arguments = function.arguments;
		foreach (Expression2 argument in arguments)
		{
			AreaToken area = OperandEncoder.ExtractReader(argument.Rebind(null, ParseContext), ParseContext);
			if (area == null)
			{
				continue;
			}
			CellRange6 range = area.brkc();
			// When the renderer flag is set, both range fields are raised by one before the range
			// is added to the sheet.
			if (renderer.bkit)
			{
				range.bhlw++;
				range.bhlx++;
			}
			sheet.opj().aiff.auad(range);
		}
	}

	internal string FormatGuid(ChunkItem chunk)
	{
		byte[] array = new byte[16];
		// The two 64-bit halves make up the 16 bytes. Reversing the first 4, the next 2 and the
		// next 2 bytes flips the Guid's three leading fields, which its byte-array constructor
		// reads little-endian.
		BitConverter.GetBytes(chunk.bznk).CopyTo(array, 0);
		BitConverter.GetBytes(chunk.bznl).CopyTo(array, 8);
		Array.Reverse(array, 0, 4);
		Array.Reverse(array, 4, 2);
		Array.Reverse(array, 6, 2);
		Guid guid = new Guid(array);
		return guid.ToString(StringPool.Lookup(-187799626)).ToUpper();
	}

	internal byte[] FindItemBytes(FormulaParser context, string id)
	{
		if (expression == null)
		{
			return null;
		}
		ParseContext = context;
		foreach (GroupNode group in session.agmd.bqjy)
		{
			ChunkItem chunk = new ChunkItem(group.aajv.bznk, group.aajv.bznl);
			if (id != FormatGuid(chunk))
			{
				continue;
			}
			int num = 0;
			foreach (cht item in group.aajz.uwc)
			{
				int num2 = context.bkye;
				// With the renderer flag set, the compared context value is taken one lower.
				if (renderer.bkit)
				{
					num2 = context.bkye - 1;
				}
				// An item matches when both context values equal its own. num counts the matches
				// and picks the arguments in order.
				if (num2 == item.afhq && context.bkyf == item.afhr && expression is FunctionToken)
				{
					FunctionToken function = expression as FunctionToken;
					if (function.arguments != null)
					{
						NumberFormatSection section = function.arguments[num] as NumberFormatSection;
						if (section != null && section.next != null)
						{
							if (section.hasIntegerGrouping)
							{
								// Each place count is the distance from the item's bound to the
								// context value; for example, bound 12 at value 10 gives 2.
								section.integerPlaces = (int)((item.afhs.bxfc.aqck - num2));
							}
							if (section.hasFractionGrouping)
							{
								section.fractionPlaces = (int)((item.afhs.bxfc.aqcj - context.bkyf));
							}
							if (section.next != null && section.next.hasIntegerGrouping)
							{
								section.next.integerPlaces = (int)((item.afhs.bxfc.aqcm - num2));
							}
							if (section.next != null && section.next.hasFractionGrouping)
							{
								section.next.fractionPlaces = (int)((item.afhs.bxfc.aqcl - context.bkyf));
							}
						}
						num++;
					}
				}
			}
		}
		// The expression is compiled even if no group matched.
		return context.CompileToBytes(expression, null, false);
	}

	internal void Load(ByteReader2 reader, FormulaParser context)
	{
		Stack<Expression2> stack = new Stack<Expression2>();
		ReadRoot(reader, stack, context);
		if (stack.Count > 0)
		{
			// Only the topmost expression is kept; an empty stack leaves any earlier expression in
			// place.
			expression = stack.Pop();
		}
	}

	private void ReadRoot(ByteReader2 reader, Stack<Expression2> stack, FormulaParser context)
	{
		// Each message starts with a length prefix. Field 1 holds nodes, field 0 ends the loop,
		// and every other field is skipped by its wire type.
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken val = reader.ReadTagWire();
			switch (val.fieldNumber)
			{
			case 0:
				break;
			case 1:
				ReadNode(reader, stack, context);
				continue;
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			default:
				reader.SkipField(val.wireType);
				continue;
			}
			break;
		}
	}

	internal void ReadNode(ByteReader2 reader, Stack<Expression2> stack, FormulaParser context)
	{
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken val = reader.ReadTagWire();
			switch (val.fieldNumber)
			{
			case 0:
				break;
			case 1:
			{
				// A new bud reader is made for each field-1 entry and given the shared stack,
				// context and renderer.
				bud nodeReader = new bud(this);
				nodeReader.acrk(reader, stack, context, renderer);
				continue;
			}
			default:
				reader.SkipField(val.wireType);
				continue;
			}
			break;
		}
	}
}
