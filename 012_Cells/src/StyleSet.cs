/*
 * Holds an ordered list of StyleOp entries plus a SequenceMatcher of cell ranges, and writes them
 * onto a worksheet as one new range group. WriteStyles creates a Cell4 per entry, turning value
 * criteria into an operator and up to two operands through ParseCriteria, SplitArgs and
 * ParseOperand, and copies the named style's format from the workbook. ApplyFormat does the same
 * style copy for a single cell.
 */
using System;
using System.Collections.Generic;

internal sealed class StyleSet
{
	internal List<StyleOp> Items = new List<StyleOp>();
	internal SequenceMatcher Styles = new SequenceMatcher(4);
	internal StyleSet()
	{
	}
	/// <summary>
	/// Appends deep copies of the source entries and cloned ranges to whatever this set already
	/// holds; nothing is cleared first.
	/// </summary>
	internal void CopyFrom(StyleSet source)
	{
		foreach (StyleOp current in source.Items)
		{
			StyleOp item = new StyleOp();
			item.CopyFrom(current);
			this.Items.Add(item);
		}
		foreach (object current2 in source.Styles)
		{
			this.Styles.Add(CellRange6.Clone((CellRange6)current2));
		}
	}
	/// <summary>
	/// Only the entries are compared, pairwise and in order; the Styles ranges play no part.
	/// </summary>
	internal bool SameAs(StyleSet other)
	{
		if (this.Items.Count == other.Items.Count)
		{
			for (int index = 0; index < this.Items.Count; index++)
			{
				StyleOp item = this.Items[index];
				StyleOp otherItem = other.Items[index];
				if (!item.SameAs(otherItem))
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}
	internal void WriteStyles(Document2 document, Worksheet3 sheet)
	{
		// The group is taken from protectedRanges at the index AddNew returns and is given this
		// set's Styles object itself, so later changes to Styles appear in the group.
		int rangeIndex = sheet.GetRangeList().AddNew();
		RangeGroup group = sheet.protectedRanges[rangeIndex];
		group.spans = this.Styles;
		foreach (StyleOp current in this.Items)
		{
			Cell4 cell = new Cell4(group);
			group.PushEntry(cell);
			cell.Kind = current.Kind;
			switch (current.Kind)
			{
			case CellKind7.CellValue:
			{
				string[] operands = new string[2];
				cell.SetOperator(StyleSet.ParseCriteria(current.Formula, operands));
				cell.SetFormulas(operands[0], operands[1], document.Settings);
				break;
			}
			case CellKind7.Expression:
				cell.SetFormulas(current.Formula, null, document.Settings);
				break;
			}
			// The named style's format is copied unless the name matches one pooled string,
			// ignoring case; the number format is copied again explicitly when the source marks it
			// modified.
			if (!StringHelpers.EqualsIgnoreCase(current.StyleName, StringPool.Lookup(-187695573)))
			{
				int styleIndex = document.IndexOfStyle(current.StyleName);
				CellFormat7 format = document.Workbook.GetStyleTable().GetFormats().GetFormat(styleIndex);
				cell.GetFormat().CopyFrom(format, null);
				if (format.IsModified(BorderFlags3.NumberFormat))
				{
					cell.GetFormat().SetModified(BorderFlags3.NumberFormat);
					cell.GetFormat().SetNumberFormat(format.GetNumberFormat());
				}
			}
		}
	}
	internal static void ApplyFormat(Cell4 cell, string styleName, Document2 document)
	{
		if (!StringHelpers.EqualsIgnoreCase(styleName, StringPool.Lookup(-187695573)))
		{
			int styleIndex = document.IndexOfStyle(styleName);
			CellFormat7 format = document.Workbook.GetStyleTable().GetFormats().GetFormat(styleIndex);
			cell.GetFormat().CopyFrom(format, null);
			if (format.IsModified(BorderFlags3.NumberFormat))
			{
				cell.GetFormat().SetModified(BorderFlags3.NumberFormat);
				cell.GetFormat().SetNumberFormat(format.GetNumberFormat());
			}
		}
	}
	/// <summary>
	/// start is the index of the opening parenthesis. Example: for "f(1,5)" start is 1 and the
	/// comma is at 3, so parts[0] is "1" and parts[1] is "5", the last character being dropped.
	/// </summary>
	internal static void SplitArgs(string text, int start, string[] parts)
	{
		int comma = SheetReader.FindUnquoted(',', text, start + 1);
		if (comma == -1)
		{
			parts[0] = text.Substring(start + 1);
			return;
		}
		parts[0] = text.Substring(start + 1, comma - start - 1);
		parts[1] = text.Substring(comma + 1, text.Length - comma - 1 - ((start != -1) ? 1 : 0));
	}
	internal static ArgumentKind ParseCriteria(string criteria, string[] operands)
	{
		// Empty criteria mean equality with an empty operand.
		if (string.IsNullOrEmpty(criteria))
		{
			operands[0] = string.Empty;
			return ArgumentKind.Equal;
		}
		if (criteria.StartsWith(StringPool.Lookup(-187954598)) || criteria.StartsWith(StringPool.Lookup(-187953447)))
		{
			criteria = criteria.Substring(3);
		}
		// ParseOperand reads from one past the index it gets, so unrecognised names start right
		// after the parenthesis, the first pooled name one character later, and text without a
		// parenthesis at index 0.
		int open = criteria.IndexOf('(');
		if (open != -1)
		{
			string name = criteria.Substring(0, open);
			if (!(name == StringPool.Lookup(-187953637)))
			{
				if (!(name == StringPool.Lookup(-187953501)))
				{
					if (name == StringPool.Lookup(-187953535))
					{
						StyleSet.SplitArgs(criteria, open, operands);
						return ArgumentKind.NotBetween;
					}
				}
				else
				{
					StyleSet.SplitArgs(criteria, open, operands);
					return ArgumentKind.Between;
				}
			}
			else
			{
				open++;
			}
		}
		return StyleSet.ParseOperand(criteria, open, operands);
	}
	/// <summary>
	/// Skips spaces, then reads a leading comparison operator. Example: "&gt;= 10" with position -1
	/// gives GreaterOrEqual and operand "10" after trimming. A '!' without '=' steps back so the
	/// '!' stays in the operand, and any other first character makes the whole text the operand.
	/// </summary>
	internal static ArgumentKind ParseOperand(string text, int position, string[] operands)
	{
		ArgumentKind result = ArgumentKind.Equal;
		position++;
		char c;
		for (c = text[position]; c == ' '; c = text[position])
		{
			position++;
		}
		switch (c)
		{
		case '=':
			result = ArgumentKind.Equal;
			operands[0] = text.Substring(position + 1);
			break;
		case '>':
			position++;
			if (position < text.Length && text[position] == '=')
			{
				result = ArgumentKind.GreaterOrEqual;
				position++;
			}
			else
			{
				result = ArgumentKind.GreaterThan;
			}
			operands[0] = text.Substring(position);
			break;
		case '<':
			position++;
			if (position < text.Length && text[position] == '=')
			{
				result = ArgumentKind.LessOrEqual;
				position++;
			}
			else
			{
				result = ArgumentKind.LessThan;
			}
			operands[0] = text.Substring(position);
			break;
		case '!':
			position++;
			if (position < text.Length && text[position] == '=')
			{
				result = ArgumentKind.NotEqual;
				position++;
			}
			else
			{
				result = ArgumentKind.Equal;
				position--;
			}
			operands[0] = text.Substring(position);
			break;
		default:
			result = ArgumentKind.Equal;
			operands[0] = text;
			break;
		}
		if (operands[0] != null)
		{
			operands[0] = operands[0].Trim();
		}
		return result;
	}
}
