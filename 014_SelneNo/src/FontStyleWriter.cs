/// <summary>
/// Splits a font shorthand value into its longhand parts and writes each part. ApplyValue fetches
/// the keyword tables of the related longhand properties from the parse context. It then walks the
/// value's tokens, sorting each one into a list by token kind and keyword match. Finally it writes
/// the lists in a fixed order, adding a default weight when a size and a family are present but no
/// weight was given. Line height is written only when a kind 4 token introduced one.
/// </summary>
sealed class FontStyleWriter : PropertyBinderBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetDisplayName()
	{
		return StringDecoder.DecodeString(312675651);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetCategory()
	{
		return CssProperty.Font;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEnabled()
	{
		return true;
	}

	public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
	{
		// These keyword tables are looked up by lower-cased name to decide which longhand an
		// identifier belongs to.
		Registry<ValueBase> styleNames = ((NamedValueReader)context.csho(CssProperty.FontStyle)).GetLookup();
		Registry<ValueBase> alternatesNames = ((NamedValueReader)context.csho(CssProperty.FontVariantAlternates)).GetLookup();
		Registry<ValueBase> capsNames = ((NamedValueReader)context.csho(CssProperty.FontVariantCaps)).GetLookup();
		Registry<ValueBase> eastAsianNames = ((NamedValueReader)context.csho(CssProperty.FontVariantEastAsian)).GetLookup();
		Registry<ValueBase> ligatureNames = ((NamedValueReader)context.csho(CssProperty.FontVariantLigatures)).GetLookup();
		Registry<ValueBase> numericNames = ((NamedValueReader)context.csho(CssProperty.FontVariantNumeric)).GetLookup();
		Registry<ValueBase> positionNames = ((NamedValueReader)context.csho(CssProperty.FontVariantPosition)).GetLookup();
		Registry<ValueBase> weightNames = ((TypeNameReader)context.csho(CssProperty.FontWeight)).GetKnownTypes();
		Registry<ValueBase> stretchNames = ((NamedValueReader)context.csho(CssProperty.FontStretch)).GetLookup();
		Registry<ValueBase> sizeNames = ((TypeNameReader)context.csho(CssProperty.FontSize)).GetKnownTypes();
		Registry<ValueBase> lineHeightNames = ((TypeNameReader)context.csho(CssProperty.LineHeight)).GetKnownTypes();

		var styles = new global::System.Collections.Generic.List<Context2>();
		var variants = new global::System.Collections.Generic.List<Context2>();
		var weights = new global::System.Collections.Generic.List<Context2>();
		var stretches = new global::System.Collections.Generic.List<Context2>();
		var sizes = new global::System.Collections.Generic.List<Context2>();
		var families = new global::System.Collections.Generic.List<Context2>();
		var lineHeights = new global::System.Collections.Generic.List<Context2>();

		global::System.Collections.Generic.IEnumerator<Context2> items = ExpressionNode.Detach(value).GetEnumerator();
		while (items.MoveNext())
		{
			Context2 item = items.Current;
			switch (item.Kind())
			{
				// A kind 12 token is added to style, variant, weight, stretch and size at once.
				case 12:
					styles.Add(item);
					variants.Add(item);
					weights.Add(item);
					stretches.Add(item);
					sizes.Add(item);
					break;
				case 35:
				{
					string name = item.GetText().ToLowerInvariant();
					// Only the first style keyword counts as a style. A later match falls through
					// to the other tables and, if none matches, ends up as a family name.
					if (styles.Count == 0 && styleNames.ceqg(name) != null)
					{
						styles.Add(item);
					}
					else if (alternatesNames.ceqg(name) != null
						|| capsNames.ceqg(name) != null
						|| eastAsianNames.ceqg(name) != null
						|| ligatureNames.ceqg(name) != null
						|| numericNames.ceqg(name) != null
						|| positionNames.ceqg(name) != null)
					{
						variants.Add(item);
					}
					else if (weightNames.ceqg(name) != null)
					{
						weights.Add(item);
					}
					else if (stretchNames.ceqg(name) != null)
					{
						stretches.Add(item);
					}
					else if (sizeNames.ceqg(name) != null)
					{
						sizes.Add(item);
					}
					else if (context.cshg().cesu(name))
					{
						global::System.Drawing.Font font = context.cshg().cesv(name);
						families.Add(ExpressionNode.CreateText(null, font.FontFamily.Name));
						sizes.Add(ExpressionNode.CreateDecimal(null, 21, font.SizeInPoints));
					}
					else
					{
						families.Add(item);
					}
					break;
				}
				case 0:
				case 36:
					families.Add(item);
					break;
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
					sizes.Add(item);
					break;
				case 13:
					// Only the nine values 100 to 900 in steps of 100 count as weights; any other
					// kind 13 number is dropped without error.
					switch (item.ToInteger())
					{
						case 100:
						case 200:
						case 300:
						case 400:
						case 500:
						case 600:
						case 700:
						case 800:
						case 900:
							weights.Add(item);
							break;
					}
					break;
				// A kind 4 token makes the next token a line height; a value that ends right after
				// it is rejected.
				case 4:
					if (!items.MoveNext())
					{
						throw csdf(item.Kind());
					}
					item = items.Current;
					switch (item.Kind())
					{
						case 12:
							lineHeights.Add(item);
							break;
						case 35:
							// An identifier after it must be a known line-height keyword; kinds
							// not listed below are skipped without error.
							if (lineHeightNames.ceqg(item.GetText().ToLowerInvariant()) == null)
							{
								throw csdf(item.Kind());
							}
							lineHeights.Add(item);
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
							lineHeights.Add(item);
							break;
					}
					break;
				// Any other token kind rejects the whole value.
				default:
					throw csdf(item.Kind());
			}
		}

		// Every list except line height is written even when empty, and the order of these calls
		// sets the order of the written longhands.
		ApplyValue(writer, StringDecoder.DecodeString(312702322), styles, important);
		ApplyValue(writer, StringDecoder.DecodeString(312702211), variants, important);
		if (sizes.Count != 0 && families.Count != 0 && weights.Count == 0)
		{
			weights.Add(ExpressionNode.CreateIdentifier(null, StringDecoder.DecodeString(312695121)));
		}
		ApplyValue(writer, StringDecoder.DecodeString(312702254), weights, important);
		ApplyValue(writer, StringDecoder.DecodeString(312702311), stretches, important);
		ApplyValue(writer, StringDecoder.DecodeString(312699953), sizes, important);
		ApplyValue(writer, StringDecoder.DecodeString(312702286), families, important);
		if (lineHeights.Count != 0)
		{
			ApplyValue(writer, StringDecoder.DecodeString(312702170), lineHeights, important);
		}
	}
}
