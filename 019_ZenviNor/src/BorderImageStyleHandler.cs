/*
 * Expands a border-image shorthand value into five longhand lists (source, slice, width, outset
 * and repeat). It then writes each list to the sink under its own name, using the same important
 * flag for all five. Keyword tables for four of the longhands come from the resolver's property
 * readers. Each child token is routed by its short kind code, and a slash counter decides where
 * measures land. Any unhandled kind, or a keyword found in no table, throws before anything is
 * written.
 */
using System.Collections.Generic;

internal sealed class BorderImageStyleHandler : PropertyWriterBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512607);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.BorderImage;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
	{
		// The casts assume the resolver returns these reader types for these longhands; any other
		// reader type throws InvalidCastException before a token is read.
		Registry2<CodedValue> sourceKeywords = ((NamedValueReader2)resolver.GetProperty(CssProperty.BorderImageSource)).GetLookupTable();
		Registry2<CodedValue> sliceKeywords = ((SymbolReferenceReader)resolver.GetProperty(CssProperty.BorderImageSlice)).CreateLookup();
		Registry2<CodedValue> widthKeywords = ((SymbolReferenceReader)resolver.GetProperty(CssProperty.BorderImageWidth)).CreateLookup();
		Registry2<CodedValue> repeatKeywords = ((NamedValueReader2)resolver.GetProperty(CssProperty.BorderImageRepeat)).GetLookupTable();
		List<IValueAccessor> sourceValues = new List<IValueAccessor>();
		List<IValueAccessor> sliceValues = new List<IValueAccessor>();
		List<IValueAccessor> widthValues = new List<IValueAccessor>();
		List<IValueAccessor> outsetValues = new List<IValueAccessor>();
		List<IValueAccessor> repeatValues = new List<IValueAccessor>();
		// The enumerator is advanced by hand because the kind-4 case pulls its following token
		// itself.
		IEnumerator<IValueAccessor> enumerator = ChildCollector.bwvk(value).GetEnumerator();
		int slashCount = 0;
		while (enumerator.MoveNext())
		{
			IValueAccessor item = enumerator.Current;
			switch (item.GetShortValue())
			{
			// Kind 12 is copied into every longhand list.
			case 12:
				sourceValues.Add(item);
				sliceValues.Add(item);
				widthValues.Add(item);
				outsetValues.Add(item);
				repeatValues.Add(item);
				break;
			case 35:
			{
				// The lowercased description is tried against the tables in the fixed order
				// source, slice, width, repeat, so a keyword present in several tables goes only
				// to the first.
				string key = item.GetDescription().ToLowerInvariant();
				if (sourceKeywords.drok(key) != null)
				{
					sourceValues.Add(item);
				}
				else if (sliceKeywords.drok(key) != null)
				{
					sliceValues.Add(item);
				}
				else if (widthKeywords.drok(key) != null)
				{
					widthValues.Add(item);
				}
				else if (repeatKeywords.drok(key) != null)
				{
					repeatValues.Add(item);
				}
				else
				{
					throw FromShort(item.GetShortValue());
				}
				break;
			}
			case 27:
				sourceValues.Add(item);
				break;
			case 24:
				sourceValues.Add(item);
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
				// Measure-like values are placed by the slashes before them: none is slice,
				// one is width, two or more is outset.
				if (slashCount == 0)
				{
					sliceValues.Add(item);
				}
				else if (slashCount == 1)
				{
					widthValues.Add(item);
				}
				else
				{
					outsetValues.Add(item);
				}
				break;
			// Kind 4 must be followed by a measure, which goes to width after the first and to
			// outset after the second; a missing or other following token throws.
			case 4:
			{
				slashCount++;
				if (!enumerator.MoveNext())
				{
					throw FromShort(item.GetShortValue());
				}
				item = enumerator.Current;
				short kind = item.GetShortValue();
				// Example: tokens 1 / 2 3 give slice [1] and width [2, 3], because the counter
				// stays at 1 for later measures until another slash raises it.
				if (kind >= 13 && kind <= 23)
				{
					if (slashCount == 1)
					{
						widthValues.Add(item);
					}
					else
					{
						outsetValues.Add(item);
					}
					break;
				}
				throw FromShort(item.GetShortValue());
			}
			default:
				throw FromShort(item.GetShortValue());
			}
		}
		// All five writes follow the loop and run even for empty lists.
		__n7832ec627d04607d59145da5(sink, ResourceStrings2.GetString(-923512578), sourceValues, important);
		__n7832ec627d04607d59145da5(sink, ResourceStrings2.GetString(-923512620), sliceValues, important);
		__n7832ec627d04607d59145da5(sink, ResourceStrings2.GetString(-923512661), widthValues, important);
		__n7832ec627d04607d59145da5(sink, ResourceStrings2.GetString(-923508981), outsetValues, important);
		__n7832ec627d04607d59145da5(sink, ResourceStrings2.GetString(-923512702), repeatValues, important);
	}
}
