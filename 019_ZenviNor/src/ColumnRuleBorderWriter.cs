/*
 * Splits a column-rule shorthand value into colour, style and width parts and writes each part
 * through the inherited ApplyBorder helper. The keyword, property and non-constant overrides
 * identify the writer. In ApplyBorder, each child value is sorted into zero or more of three
 * lists, and each list is then written under its own property name.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ColumnRuleBorderWriter : PropertyWriterBase
{
	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512474);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.ColumnRule;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
	{
		IList<IValueAccessor> list = new List<IValueAccessor>();
		IList<IValueAccessor> list2 = new List<IValueAccessor>();
		IList<IValueAccessor> list3 = new List<IValueAccessor>();
		// The lookup tables of the border-top colour, style and width readers act as the sets of
		// keywords each part accepts.
		Registry2<CodedValue> colorValues = ((NamedValueReader2)resolver.GetProperty(CssProperty.BorderTopColor)).GetLookupTable();
		Registry2<CodedValue> styleValues = ((NamedValueReader2)resolver.GetProperty(CssProperty.BorderTopStyle)).GetLookupTable();
		Registry2<CodedValue> widthValues = ((SymbolReferenceReader)resolver.GetProperty(CssProperty.BorderTopWidth)).CreateLookup();
		foreach (IValueAccessor item in ChildCollector.bwvk(value))
		{
			// Code 12 goes to all three lists. Code 27 goes only to colour, and codes 13 to 23 go
			// only to width. Any other code is dropped.
			switch (item.GetShortValue())
			{
			case 12:
				list.Add(item);
				list2.Add(item);
				list3.Add(item);
				break;
			case 35:
			{
				// An identifier is lower-cased before lookup. It joins every list whose table
				// knows it, so one word can land in more than one list.
				string text = item.GetDescription().ToLowerInvariant();
				if (colorValues.drok(text) != null)
				{
					list.Add(item);
				}
				if (styleValues.drok(text) != null)
				{
					list2.Add(item);
				}
				if (widthValues.drok(text) != null)
				{
					list3.Add(item);
				}
				break;
			}
			case 27:
				list.Add(item);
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
				list3.Add(item);
				break;
			}
		}
		// All three part writes run in fixed order whether or not any child matched that part.
		ApplyBorder(sink, ResourceStrings2.GetString(-923512434), list, important);
		ApplyBorder(sink, ResourceStrings2.GetString(-923512460), list2, important);
		ApplyBorder(sink, ResourceStrings2.GetString(-923512500), list3, important);
	}
}
