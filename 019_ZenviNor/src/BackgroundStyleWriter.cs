/*
 * Expands a shorthand background value into five longhand entries. ApplyBorder fetches keyword
 * tables from the resolver's attachment, color, image, position and repeat readers. It sorts each
 * child value into per-longhand lists by its short value code and keyword, and fills in a default
 * color when none was given. It then writes the five lists to the sink in a fixed order, all with
 * the same important flag.
 */
using System;

internal sealed class BackgroundStyleWriter : PropertyWriterBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923514787);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.Background;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override void ApplyBorder(StyleResolver resolver, IFileSink sink,
	                                 IValueAccessor values, bool important)
	{
		// Each reader cast throws InvalidCastException if the resolver holds a different reader
		// type for that longhand.
		var attachmentLookup = ((NamedValueReader2)resolver.GetProperty(CssProperty.BackgroundAttachment)).GetLookupTable();
		var colorLookup = ((NamedValueReader2)resolver.GetProperty(CssProperty.BackgroundColor)).GetLookupTable();
		var imageLookup = ((GradientParser)resolver.GetProperty(CssProperty.BackgroundImage)).GetLookupTable();
		var positionLookup = ((SymbolReferenceReader)resolver.GetProperty(CssProperty.BackgroundPosition)).CreateLookup();
		var repeatLookup = ((NamedValueReader2)resolver.GetProperty(CssProperty.BackgroundRepeat)).GetLookupTable();
		var attachments = new System.Collections.Generic.List<IValueAccessor>();
		var colors = new System.Collections.Generic.List<IValueAccessor>();
		var images = new System.Collections.Generic.List<IValueAccessor>();
		var positions = new System.Collections.Generic.List<IValueAccessor>();
		var repeats = new System.Collections.Generic.List<IValueAccessor>();
		foreach (IValueAccessor value in ChildCollector.Collect(values))
		{
			switch (value.GetShortValue())
			{
				// A value with code 12 is copied into every list, so each longhand receives it.
				case 12:
				{
					attachments.Add(value);
					colors.Add(value);
					images.Add(value);
					positions.Add(value);
					repeats.Add(value);
					break;
				}

				case 35:
				{
					// Keywords are lowercased invariantly and go to the first table that knows
					// them, checked in attachment, color, image, position, repeat order; a word
					// found in two tables lands only in the earlier one.
					var keyword = value.GetDescription().ToLowerInvariant();
					if (attachmentLookup.Find(keyword) != null)
					{
						attachments.Add(value);
					}
					else if (colorLookup.Find(keyword) != null)
					{
						colors.Add(value);
					}
					else if (imageLookup.Find(keyword) != null)
					{
						images.Add(value);
					}
					else if (positionLookup.Find(keyword) != null)
					{
						positions.Add(value);
					}
					else if (repeatLookup.Find(keyword) != null)
					{
						repeats.Add(value);
					}
					else if (ResourceStrings2.GetString(-923524676) != keyword)
					{
						throw FromShort(value.GetShortValue());
					}

					break;
				}

				case 27:
				{
					colors.Add(value);
					break;
				}

				case 24:
				case 41:
				{
					images.Add(value);
					break;
				}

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
				{
					positions.Add(value);
					break;
				}

				default:
				{
					throw FromShort(value.GetShortValue());
				}

				// Code 4 is skipped without error.
				case 4:
				{
					break;
				}
			}
		}

		// Color is the only longhand given a default; the other lists are written even when empty.
		if (colors.Count == 0)
		{
			colors.Add(ChildCollector.CreateValue(null, ResourceStrings2.GetString(-923354851)));
		}

		ApplyBorder(sink, ResourceStrings2.GetString(-923514836), attachments, important);
		ApplyBorder(sink, ResourceStrings2.GetString(-923514880), colors, important);
		ApplyBorder(sink, ResourceStrings2.GetString(-923514855), images, important);
		ApplyBorder(sink, ResourceStrings2.GetString(-923514382), positions, important);
		ApplyBorder(sink, ResourceStrings2.GetString(-923514424), repeats, important);
	}
}
