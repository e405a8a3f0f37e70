/*
 * Turns CSS-like style declarations and the surrounding HTML element tree into workbook cell
 * formats. The static ApplyAttributes walks a declaration list and sets most properties on a
 * CellFormat7 at once. It holds back per-side border text, the background, the fill pattern and
 * border width, style and colour until the loop ends, then applies them in a fixed order. Instance
 * methods find formats through mClasses, which maps class names and composed selector keys to
 * format-table indexes, and through NamedObjectByName, which maps keys to NamedStyle2 objects. A
 * colour written in the pooled parenthesized form is stored as a named reference on the format,
 * and InheritStyles later resolves it from ancestor formats' colour variables. MergeStyle copies
 * only the flagged parts of one format onto another.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

internal sealed class HtmlStyleParser
{
	/// <summary>
	/// Returned by FindStyleIndex, FindStyleIndexByPath and GetStyleIndex when no class or key
	/// matches.
	/// </summary>
	private const int DefaultStyleIndex = 15;

	/// <summary>
	/// Comes from the Workbook's GetWorksheets call; every format lookup and Add in this class goes
	/// through it.
	/// </summary>
	private Workbook3 mWorkbook;
	/// <summary>
	/// Maps class names and composed keys (tag and class names joined by pooled separators) to
	/// boxed int format indexes. FindStyleIndexByPath adds entries to it, so this shared table
	/// changes during use.
	/// </summary>
	internal Hashtable mClasses;
	/// <summary>
	/// Maps class names, or an outer class joined to an inner class, to NamedStyle2 objects; only
	/// ResolveNamedObject reads it.
	/// </summary>
	internal Hashtable NamedObjectByName;

	internal HtmlStyleParser(Workbook pWorkbook, Hashtable pClasses, Hashtable pIDs)
	{
		mWorkbook = pWorkbook.GetWorksheets();
		mClasses = pClasses;
		NamedObjectByName = pIDs;
	}

	/// <summary>
	/// Declarations are handled in list order, so a later one overwrites an earlier one wherever
	/// the branch calls a plain setter. pNamedStyle may be null, and the size and position
	/// properties are then dropped. pMeasurer is used only by the two branches that turn a length
	/// into an indent.
	/// </summary>
	internal static void ApplyAttributes(List<StyleAttribute> pAttributes, CellFormat7 pFormat, NamedStyle2 pNamedStyle, TextMeasurer pMeasurer)
	{
		pFormat.GetFont();

		string property;
		string value;
		string background = null;
		string pattern = null;
		string reference;
		// Because it is checked when an indent branch runs, only indent declarations after it are
		// skipped; the check after the loop also clears indents set before it.
		bool ignorePadding = false;
		string borderWidth = null;
		string borderStyle = null;
		string borderColor = null;
		// Each side collects text from three property names, and every value is trimmed and
		// followed by a pooled separator. Repeated declarations for one side therefore join into
		// one string, which is applied once after the loop.
		string topBorder = string.Empty;
		string bottomBorder = string.Empty;
		string leftBorder = string.Empty;
		string rightBorder = string.Empty;

		foreach (StyleAttribute attribute in pAttributes)
		{
			property = attribute.GetName().ToLower();
			value = attribute.GetValue();

			if (property == StringPool.Lookup(-187870054))
			{
				// Set again on every occurrence, so a later declaration with another value turns
				// the flag back off.
				ignorePadding = StringPool.Lookup(-187844539).Equals(value.ToLower());
			}
			else if (property == StringPool.Lookup(-187869323))
			{
				// This branch can only turn wrapping on, unlike the branch below, which can also
				// turn it off.
				if (StringPool.Lookup(-187848334).Equals(value.ToLower()))
				{
					pFormat.SetTextWrapped(true);
				}
			}
			else if (property == StringPool.Lookup(-187870325) || property == StringPool.Lookup(-187870941))
			{
				// Two property names feed the same variable, so the last one that does not equal
				// the pooled excluded value wins.
				if (value != StringPool.Lookup(-187885819))
				{
					background = value;
				}
			}
			else if (property == StringPool.Lookup(-187871169))
			{
				if (!StringHelpers.EqualsIgnoreCase(value, StringPool.Lookup(-187747833)))
				{
					StyleParser2.ApplyCellFormat(pFormat, value);
				}
			}
			else if (property == StringPool.Lookup(-187869355))
			{
				string whiteSpace = value.ToLower();
				// Wrapping is on only when the lowered value contains the first pooled token and
				// not the second; any other value turns it off.
				pFormat.SetTextWrapped(whiteSpace.IndexOf(StringPool.Lookup(-187848371)) != -1 && whiteSpace.IndexOf(StringPool.Lookup(-187848368)) == -1);
			}
			else if (property == StringPool.Lookup(-187869880))
			{
				Alignment8 alignment = StyleParser2.ParseHorizontalAlignment(value);
				pFormat.SetHorizontalAlignment(alignment);
				// The indent is cleared for any alignment other than Left or Right, and the parsed
				// alignment is then applied once more.
				if (pFormat.GetHorizontalAlignment() != Alignment8.Left && pFormat.GetHorizontalAlignment() != Alignment8.Right)
				{
					pFormat.SetIndent(0);
					pFormat.SetHorizontalAlignment(alignment);
				}
			}
			else if (property == StringPool.Lookup(-187869401))
			{
				pFormat.SetVerticalAlignment(StyleParser2.ParseVerticalAlignment(value));
			}
			else if (property == StringPool.Lookup(-187869390))
			{
				if (!ignorePadding)
				{
					// The width of a pooled sample string in the current font serves as one indent
					// unit.
					int charWidth = pMeasurer.MeasureWidth2(pFormat, StringPool.Lookup(-187721598));
					int padding = (int)StyleFormatter.ParseLength(charWidth, value.ToLower(), -1);
					if (padding > 0)
					{
						// Ceiling division: a padding of 25 with a char width of 10 gives 2 + 1 =
						// 3. Only indents from 0 to 249 are stored.
						int indent = padding / charWidth + (padding % charWidth != 0 ? 1 : 0);
						if (indent >= 0 && indent < 250)
						{
							pFormat.SetIndent(indent);
						}
					}
				}
				// Right alignment is forced even when the padding is ignored or not positive.
				pFormat.SetHorizontalAlignment(Alignment8.Right);
			}
			else if (property == StringPool.Lookup(-187869426))
			{
				if (!ignorePadding)
				{
					int charWidth = pMeasurer.MeasureWidth2(pFormat, StringPool.Lookup(-187721598));
					int padding = (int)StyleFormatter.ParseLength(charWidth, value.ToLower(), -1);
					// This branch has no positive-padding check; the indent > 0 test rejects those
					// cases instead. For example, -25 with a width of 10 gives -2 + 1 = -1, which
					// is not applied.
					int indent = padding / charWidth + (padding % charWidth != 0 ? 1 : 0);
					if (indent > 0 && indent < 250)
					{
						pFormat.SetIndent(indent);
					}
				}
				// Left alignment is forced whether or not an indent was stored.
				pFormat.SetHorizontalAlignment(Alignment8.Left);
			}
			else if (property == StringPool.Lookup(-187869247))
			{
				if (!ignorePadding)
				{
					// A plain integer indent, with no range check here, but still skipped after
					// the ignore-padding flag.
					pFormat.SetIndent(ColorCodec.ParseInt(value));
				}
			}
			else if (property == StringPool.Lookup(-187869600) || property == StringPool.Lookup(-187869574) || property == StringPool.Lookup(-187869604))
			{
				bottomBorder = string.Concat(bottomBorder, value.Trim(), StringPool.Lookup(-187746057));
			}
			else if (property == StringPool.Lookup(-187869642) || property == StringPool.Lookup(-187869682) || property == StringPool.Lookup(-187869466))
			{
				leftBorder = string.Concat(leftBorder, value.Trim(), StringPool.Lookup(-187746057));
			}
			else if (property == StringPool.Lookup(-187869275) || property == StringPool.Lookup(-187869262) || property == StringPool.Lookup(-187869301))
			{
				topBorder = string.Concat(topBorder, value.Trim(), StringPool.Lookup(-187746057));
			}
			else if (property == StringPool.Lookup(-187869442) || property == StringPool.Lookup(-187869487) || property == StringPool.Lookup(-187869528))
			{
				rightBorder = string.Concat(rightBorder, value.Trim(), StringPool.Lookup(-187746057));
			}
			else if (property == StringPool.Lookup(-187867377) || property == StringPool.Lookup(-187867183)
				|| property == StringPool.Lookup(-187867217) || property == StringPool.Lookup(-187867193)
				|| property == StringPool.Lookup(-187867157) || property == StringPool.Lookup(-187867362)
				|| property == StringPool.Lookup(-187867603))
			{
				// These names go straight to ApplyBorder with the original-case name. The buffered
				// per-side text is applied after the loop through names from this same set, so it
				// wins over a same-side declaration handled here.
				AttributeApplier.ApplyBorder(attribute.GetName(), value, pFormat);
			}
			else if (property == StringPool.Lookup(-187869413))
			{
				// Width and style are only recorded here; the combined border is applied after the
				// loop, and only when both are present.
				borderWidth = value;
			}
			else if (property == StringPool.Lookup(-187869196))
			{
				borderStyle = value;
			}
			else if (property == StringPool.Lookup(-187870073))
			{
				borderColor = value.Trim();
				// The colour is trimmed and normalized before it is held back.
				borderColor = StyleFormatter.NormalizeStyleDeclarations(borderColor);
			}
			else if (property == StringPool.Lookup(-187870604))
			{
				// The pattern is held back so it can be combined with the background after the
				// loop.
				pattern = value;
			}
			else if (property == StringPool.Lookup(-187844189))
			{
				pFormat.SetRotation(ColorCodec.ParseInt(value));
			}
			else if (property == StringPool.Lookup(-187844197))
			{
				if (value == StringPool.Lookup(-187844533))
				{
					// Two separate properties can set rotation 255, each only on its pooled value.
					pFormat.SetRotation(255);
				}
			}
			else if (property == StringPool.Lookup(-187844212))
			{
				// Substring tests: a value containing both tokens both unlocks the cell and hides
				// its formula.
				if (value.IndexOf(StringPool.Lookup(-187844513)) != -1)
				{
					pFormat.SetLocked(false);
				}
				if (value.IndexOf(StringPool.Lookup(-187748330)) != -1)
				{
					pFormat.SetFormulaHidden(true);
				}
			}
			else if (property == StringPool.Lookup(-187844174))
			{
				if (value.ToLower().Equals(StringPool.Lookup(-187747436)))
				{
					pFormat.SetRotation(255);
				}
			}
			else if (property == StringPool.Lookup(-187870036))
			{
				// Size and position values are stored as raw strings on the named style and are
				// not parsed here.
				if (pNamedStyle != null)
					pNamedStyle.Width = value;
			}
			else if (property == StringPool.Lookup(-187869850))
			{
				if (pNamedStyle != null)
					pNamedStyle.Height = value;
			}
			else if (property == StringPool.Lookup(-187748166))
			{
				if (pNamedStyle != null)
					pNamedStyle.Left = value;
			}
			else if (property == StringPool.Lookup(-187748207))
			{
				if (pNamedStyle != null)
					pNamedStyle.Right = value;
			}
			else if (property == StringPool.Lookup(-187748209))
			{
				if (pNamedStyle != null)
					pNamedStyle.Top = value;
			}
			else if (property == StringPool.Lookup(-187844492))
			{
				if (pNamedStyle != null)
					pNamedStyle.Position = value;
			}
			else if (property == StringPool.Lookup(-187870512))
			{
				if (pNamedStyle != null)
					pNamedStyle.SetZIndex(value);
			}
			else if (property.StartsWith(StringPool.Lookup(-187844564)))
			{
				// Properties with the pooled prefix are kept in the format's custom-property table
				// under the lowered name; a repeat overwrites the earlier value.
				Hashtable customProperties = pFormat.GetCustomProperties();
				if (customProperties.ContainsKey(property))
					customProperties[property] = value;
				else
					customProperties.Add(property, value);
			}
			else
			{
				// Anything else goes to ApplyNamedAttribute without a class table; names it does
				// not know have no effect.
				ApplyNamedAttribute(property, value, pFormat, null);
			}
		}

		// This runs after the loop, so it also removes indents set before the ignore-padding
		// declaration.
		if (ignorePadding && pFormat.GetIndent() != 0)
		{
			pFormat.SetIndent(0);
		}

		// Sides are applied top, right, bottom, left, each after any border applied directly in
		// the loop.
		if (!string.IsNullOrEmpty(topBorder))
			AttributeApplier.ApplyBorder(StringPool.Lookup(-187867377), topBorder.Trim(), pFormat);
		if (!string.IsNullOrEmpty(rightBorder))
			AttributeApplier.ApplyBorder(StringPool.Lookup(-187867362), rightBorder.Trim(), pFormat);
		if (!string.IsNullOrEmpty(bottomBorder))
			AttributeApplier.ApplyBorder(StringPool.Lookup(-187867157), bottomBorder.Trim(), pFormat);
		if (!string.IsNullOrEmpty(leftBorder))
			AttributeApplier.ApplyBorder(StringPool.Lookup(-187867193), leftBorder.Trim(), pFormat);

		// When the background contains the pooled marker, it is replaced by the whole regex match
		// (Groups[0]).
		if (background != null && background.IndexOf(StringPool.Lookup(-187844553)) != -1)
		{
			Match match = new Regex(StringPool.Lookup(-187844551)).Match(background);
			if (match.Groups.Count > 0)
			{
				background = match.Groups[0].Value;
			}
		}

		// An empty string means "not yet extracted" and null means "not a reference"; the block at
		// the end uses this to avoid extracting twice.
		reference = string.Empty;
		if (background != null)
		{
			// A plain fill is applied only when there is no pattern or the pattern equals the
			// pooled value.
			if (pattern == null || StringPool.Lookup(-187870854).Equals(pattern))
			{
				reference = ExtractParenthesizedValue(background);
				if (reference != null)
				{
					// The same reference is stored under both pooled keys, which
					// ResolveColorReferences later resolves into background and foreground
					// colours.
					pFormat.SetColorReference(StringPool.Lookup(-187870902), reference);
					pFormat.SetColorReference(StringPool.Lookup(-187870941), reference);
					pFormat.SetPattern(BorderStyle4.Solid);
				}
				else
				{
					Color color = StyleParser2.ParseColor(background);
					pFormat.SetBackgroundColor(color);
					// The foreground mirrors the background; an empty parsed Color means no fill,
					// and anything else gives a solid fill.
					pFormat.SetForegroundColor(pFormat.GetBackgroundColor());
					if (color.IsEmpty)
						pFormat.SetPattern(BorderStyle4.None);
					else
						pFormat.SetPattern(BorderStyle4.Solid);
				}
			}
		}

		// A pattern with no background uses the two-argument ApplyBorder.
		if (background == null && pattern != null)
		{
			StyleParser2.ApplyBorder(pattern, pFormat);
		}

		// When the pattern equals the pooled value, both this block and the fill block above run.
		if (background != null && pattern != null)
		{
			if (reference == string.Empty)
			{
				reference = ExtractParenthesizedValue(background);
			}
			if (reference != null)
			{
				StyleParser2.ApplyBorder(pattern, pFormat, reference);
			}
			else
			{
				StyleParser2.ApplyBorder(pattern, pFormat, StyleParser2.ParseColor(background));
			}
		}

		if (borderWidth != null && borderStyle != null)
		{
			// Width and style are both required; the colour may still be null.
			AttributeApplier.ApplyBorders(pFormat, null, borderWidth, borderStyle, borderColor);
		}
	}

	/// <summary>
	/// Sets the font from three sources in order: the class's font, then inline style declarations,
	/// then fixed settings for the tag. Tag settings come last, so an inline size on a heading is
	/// replaced by the heading size. The class name is used whole as a key and is not split on
	/// spaces.
	/// </summary>
	internal void ApplyTagRule(CharsetCode pTag, CellFormat7 pFormat, ElementNode2 pElement)
	{
		FontSpec font = pFormat.GetFont();

		if (pElement.ClassName != null)
		{
			string className = pElement.ClassName;
			if (mClasses[className] != null)
			{
				CellFormat7 classStyle = mWorkbook.GetFormats().GetFormat((int)mClasses[className]);
				font.CopyFrom(classStyle.GetFont(), null);
			}
		}

		if (pElement.StyleText != null)
		{
			// The inline style text is parsed here; only the pooled name is routed to
			// ApplyFlagValue, and every other property goes to ApplyNamedAttribute together with
			// the class table.
			CssParser parser = new CssParser();
			parser.Parse(pElement.StyleText);
			List<StyleAttribute> declarations = parser.GetDeclarations();
			foreach (StyleAttribute declaration in declarations)
			{
				string property = declaration.GetName().ToLower();
				string value = declaration.GetValue();
				if (property == StringPool.Lookup(-187869401))
				{
					// ApplyAttributes maps this same pooled name to vertical alignment; here it
					// can only set subscript or superscript.
					ApplyFlagValue(value.Trim().ToLower(), font);
				}
				else
				{
					ApplyNamedAttribute(property, value, pFormat, mClasses);
				}
			}
		}

		switch (pTag)
		{
			case CharsetCode.A:
				pFormat.GetFont().SetUnderline(TextAlignment.Single);
				pFormat.GetFont().SetColor(Color.Blue);
				break;
			case CharsetCode.B:
				pFormat.GetFont().SetBold(true);
				break;
			case CharsetCode.Font:
				// Colour, face and size attributes are read from the element; attributes with
				// other names are ignored.
				foreach (StyleAttribute attribute in pElement.Attributes)
				{
					string value = attribute.GetValue();
					string reference = ExtractParenthesizedValue(value);
					string name = attribute.GetName();
					if (name == StringPool.Lookup(-187747500))
					{
						if (reference != null)
							pFormat.SetColorReference(StringPool.Lookup(-187844370), reference);
						else
							font.SetColor(StyleParser2.ParseColor(value));
					}
					else if (name == StringPool.Lookup(-187844379))
					{
						FontApplier.ApplyFontFamily(value, font);
					}
					else if (name == StringPool.Lookup(-187747342))
					{
						// The current size is passed as the base for relative values. The result
						// is applied only when it is positive and the font is neither subscript
						// nor superscript.
						double size = StyleFormatter.ParseMeasure(font.GetSizeValue(), value.Trim().ToLower(), 0);
						if (!font.IsSubscript() && !font.IsSuperscript() && size > 0d)
						{
							font.SetSize(size);
						}
					}
				}
				break;
			// Each heading level sets bold and a fixed size, falling from 24 for H1 to 7.5 for H6.
			case CharsetCode.H1:
				pFormat.GetFont().SetBold(true);
				pFormat.GetFont().SetSize(24d);
				break;
			case CharsetCode.H2:
				pFormat.GetFont().SetBold(true);
				pFormat.GetFont().SetSize(18d);
				break;
			case CharsetCode.H3:
				pFormat.GetFont().SetBold(true);
				pFormat.GetFont().SetSize(13.5d);
				break;
			case CharsetCode.H4:
				pFormat.GetFont().SetBold(true);
				pFormat.GetFont().SetSize(12d);
				break;
			case CharsetCode.H5:
				pFormat.GetFont().SetBold(true);
				pFormat.GetFont().SetSize(10d);
				break;
			case CharsetCode.H6:
				pFormat.GetFont().SetBold(true);
				pFormat.GetFont().SetSize(7.5d);
				break;
			case CharsetCode.I:
				pFormat.GetFont().SetItalic(true);
				break;
			case CharsetCode.Strike:
				pFormat.GetFont().SetStrikeout(true);
				break;
			case CharsetCode.Sub:
				pFormat.GetFont().SetSubscript(true);
				break;
			case CharsetCode.Sup:
				pFormat.GetFont().SetSuperscript(true);
				break;
			case CharsetCode.U:
				pFormat.GetFont().SetUnderline(TextAlignment.Single);
				break;
		}
	}

	/// <summary>
	/// Names are compared exactly, so callers pass them lowered. pValue must not be null, because
	/// the reference is extracted before the name is checked. A colour reference is stored as a
	/// reference, and the method returns before any colour is parsed.
	/// </summary>
	internal static void ApplyNamedAttribute(string pName, string pValue, CellFormat7 pFormat, Hashtable pClasses)
	{
		FontSpec font = pFormat.GetFont();
		string reference = ExtractParenthesizedValue(pValue);
		if (pName == null)
		{
			return;
		}

		if (pName == StringPool.Lookup(-187747500))
		{
			if (reference != null)
			{
				pFormat.SetColorReference(StringPool.Lookup(-187844370), reference);
				return;
			}
			font.SetColor(StyleParser2.ParseColor(pValue));
		}
		else if (pName == StringPool.Lookup(-187748261))
		{
			FontApplier.ApplyFontShorthand(font, pValue.Trim().ToLower());
		}
		else if (pName == StringPool.Lookup(-187869832))
		{
			FontApplier.ApplyFontSize(font, pValue.Trim().ToLower());
		}
		else if (pName == StringPool.Lookup(-187869725))
		{
			FontApplier.ApplyFontFamily(pValue, font);
		}
		else if (pName == StringPool.Lookup(-187870280))
		{
			FontApplier.ApplyFontStyle(font, pValue.Trim());
		}
		else if (pName == StringPool.Lookup(-187870310))
		{
			FontApplier.ApplyFontWeight(font, pValue.ToLower());
		}
		else if (pName == StringPool.Lookup(-187870626))
		{
			StyleParser2.SetBorderStyle(font, pValue);
		}
		else if (pName == StringPool.Lookup(-187869699))
		{
			ApplyFontStyleValue(pValue, font);
		}
		else if (pName == StringPool.Lookup(-187844359) || pName == StringPool.Lookup(-187844400))
		{
			// Two names both set the underline through ParseBorderStyle.
			font.SetUnderline(StyleParser2.ParseBorderStyle(pValue));
		}
	}

	/// <summary>
	/// When the value starts with the pooled prefix, returns the trimmed text from index 4 up to
	/// the last ')'. The prefix test and the fixed offset 4 must therefore agree. If there is no
	/// ')' at index 4 or later, Substring throws ArgumentOutOfRangeException.
	/// </summary>
	internal static string ExtractParenthesizedValue(string pValue)
	{
		if (pValue.StartsWith(StringPool.Lookup(-187745433)))
		{
			int end = pValue.LastIndexOf(')');
			return pValue.Substring(4, end - 4).Trim();
		}
		return null;
	}

	/// <summary>
	/// Resolves the format's pending colour references by walking up from the element itself. It
	/// checks each ancestor whose tag name has a format index and stops once every reference is
	/// resolved. Resolved entries are removed from pFormat.ColorReferences in place, so the nearest
	/// ancestor that defines a variable wins.
	/// </summary>
	internal static void InheritStyles(CellFormat7 pFormat, ElementNode2 pElement, CellFormatTable2 pFormats, Hashtable pStyleIndexes)
	{
		if (pFormat == null || pFormat.ColorReferences == null || pFormat.ColorReferences.Count == 0)
		{
			return;
		}

		Hashtable references = pFormat.ColorReferences;
		for (ElementNode2 node = pElement; node != null; node = node.Parent)
		{
			if (pStyleIndexes.ContainsKey(node.TagName))
			{
				CellFormat7 source = pFormats.GetFormat((int)pStyleIndexes[node.TagName]);
				ResolveColorReferences(pFormat, references, source.ColorVariables);
				if (references.Count == 0)
				{
					return;
				}
			}
		}

		// Reached only while some references remain unresolved; the format under the pooled key is
		// the last fallback.
		if (pStyleIndexes.ContainsKey(StringPool.Lookup(-187844440)))
		{
			CellFormat7 source = pFormats.GetFormat((int)pStyleIndexes[StringPool.Lookup(-187844440)]);
			ResolveColorReferences(pFormat, references, source.ColorVariables);
		}
	}

	/// <summary>
	/// Each of the three pooled keys drives one target: font colour, foreground or background. A
	/// resolved key is removed, so an outer format cannot override it later.
	/// </summary>
	private static void ResolveColorReferences(CellFormat7 pFormat, Hashtable pReferences, Hashtable pVariables)
	{
		if (pVariables == null || pVariables.Count == 0)
		{
			return;
		}

		object reference = pReferences[StringPool.Lookup(-187844370)];
		if (reference != null && pVariables.ContainsKey(reference))
		{
			pFormat.GetFont().SetColor(StyleParser2.ParseColor((string)pVariables[reference]));
			pReferences.Remove(StringPool.Lookup(-187844370));
		}

		reference = pReferences[StringPool.Lookup(-187870941)];
		if (reference != null && pVariables.ContainsKey(reference))
		{
			pFormat.SetForegroundColor(StyleParser2.ParseColor((string)pVariables[reference]));
			pReferences.Remove(StringPool.Lookup(-187870941));
		}

		reference = pReferences[StringPool.Lookup(-187870902)];
		if (reference != null && pVariables.ContainsKey(reference))
		{
			pFormat.SetBackgroundColor(StyleParser2.ParseColor((string)pVariables[reference]));
			pReferences.Remove(StringPool.Lookup(-187870902));
		}
	}

	/// <summary>
	/// Returns true when the property is one of the four it handles, and the font may then have
	/// changed; false means nothing was applied, so the caller can route the declaration elsewhere.
	/// </summary>
	internal static bool ApplyTextProperty(StyleAttribute pAttribute, FontSpec pFont)
	{
		string property = pAttribute.GetName().ToLower();

		if (property == StringPool.Lookup(-187869832))
		{
			FontApplier.ApplyFontSize(pFont, pAttribute.GetValue().Trim().ToLower());
			return true;
		}
		if (property == StringPool.Lookup(-187869725))
		{
			FontApplier.ApplyFontFamily(pAttribute.GetValue(), pFont);
			return true;
		}
		if (property == StringPool.Lookup(-187870310))
		{
			string weight = pAttribute.GetValue().ToLower();
			// One keyword sets bold and two others set weight 400; any other value is parsed as a
			// number with base -1000 and is applied only when positive.
			if (weight == StringPool.Lookup(-187747496))
			{
				pFont.SetBold(true);
			}
			else if (weight == StringPool.Lookup(-187848371) || weight == StringPool.Lookup(-187844420))
			{
				pFont.SetWeight(400);
			}
			else
			{
				double value = StyleFormatter.ParseLength(-1000d, pAttribute.GetValue(), -1);
				if (value > 0d)
				{
					pFont.SetWeight((int)value);
				}
			}
			return true;
		}
		if (property == StringPool.Lookup(-187747500))
		{
			pFont.SetColor(StyleParser2.ParseColor(pAttribute.GetValue()));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Matches the value exactly and case-sensitively against three pooled values. The third clears
	/// both underline and strikeout. Returns whether any value matched.
	/// </summary>
	internal static bool ApplyFontStyleValue(string pValue, FontSpec pFont)
	{
		if (pValue == StringPool.Lookup(-187747536))
		{
			pFont.SetUnderline(StyleParser2.ParseBorderStyle(pValue));
			return true;
		}
		if (pValue == StringPool.Lookup(-187768930))
		{
			pFont.SetStrikeout(true);
			return true;
		}
		if (pValue == StringPool.Lookup(-187703450))
		{
			pFont.SetUnderline(TextAlignment.None);
			pFont.SetStrikeout(false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Setting one flag leaves the other unchanged; the return value tells whether the value
	/// matched.
	/// </summary>
	internal static bool ApplyFlagValue(string pValue, FontSpec pFont)
	{
		if (pValue == StringPool.Lookup(-187710735))
		{
			pFont.SetSubscript(true);
			return true;
		}
		if (pValue == StringPool.Lookup(-187774060))
		{
			pFont.SetSuperscript(true);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The list is split on single spaces, so a double space gives an empty entry that simply fails
	/// the lookup. The first known class is copied into a new format and later ones are merged on
	/// top. For "a b", b therefore overrides whatever parts of a it flags. Every call with at least
	/// one known class adds a new format to the table.
	/// </summary>
	internal int FindStyleIndex(string pClassNames)
	{
		CellFormat7 combined = null;
		string[] classNames = pClassNames.Split(new char[] { ' ' });

		foreach (string entry in classNames)
		{
			string className = entry.Trim();
			if (mClasses.Contains(className))
			{
				CellFormat7 style = mWorkbook.GetFormats().GetFormat((int)mClasses[className]);
				if (combined == null)
				{
					combined = new CellFormat7(mWorkbook);
					combined.CopyFrom(style, null);
				}
				else
				{
					MergeStyle(combined, style);
				}
			}
		}

		if (combined != null)
		{
			return mWorkbook.GetFormats().Add(combined);
		}
		return DefaultStyleIndex;
	}

	/// <summary>
	/// Checks the parent's cache first, keyed by the child's tag name. It then tries ancestors that
	/// have a class with the key tag+sep1+class+sep2+childTag, and after that any ancestor with
	/// tag+sep2+childTag. A class-qualified match on a distant ancestor therefore wins over a plain
	/// tag match on the parent.
	/// </summary>
	internal CellFormat7 ResolveElementStyle(ElementNode2 pElement)
	{
		if (pElement.Parent != null && pElement.Parent.StyleCache != null && pElement.Parent.StyleCache.ContainsKey(pElement.TagName))
		{
			return (CellFormat7)pElement.Parent.StyleCache[pElement.TagName];
		}

		for (ElementNode2 node = pElement.Parent; node != null; node = node.Parent)
		{
			if (!string.IsNullOrEmpty(node.ClassName))
			{
				string key = node.TagName + StringPool.Lookup(-187749589) + node.ClassName + StringPool.Lookup(-187807336) + pElement.TagName;
				CellFormat7 style = GetStyleByKey(key);
				if (style != null)
				{
					if (!pElement.Parent.GetStyleCache().ContainsKey(key))
					{
						// Cached on the parent under the child's tag name, so a later sibling with
						// the same tag returns at the first check.
						pElement.Parent.GetStyleCache().Add(pElement.TagName, style);
					}
					return style;
				}
			}
		}

		for (ElementNode2 node = pElement.Parent; node != null; node = node.Parent)
		{
			string key = node.TagName + StringPool.Lookup(-187807336) + pElement.TagName;
			CellFormat7 style = GetStyleByKey(key);
			if (style != null)
			{
				if (!pElement.Parent.GetStyleCache().ContainsKey(key))
				{
					pElement.Parent.GetStyleCache().Add(pElement.TagName, style);
				}
				return style;
			}
		}
		// No ancestor key matched, so callers must handle null.
		return null;
	}

	/// <summary>
	/// Tries the exact prefixed path first, then the first key in Hashtable enumeration order that
	/// ends with it. With several such keys, which one wins depends on that order, not on the key
	/// text. A found index is stored under the exact path, so the next call hits directly.
	/// </summary>
	internal int FindStyleIndexByPath(string pParent, string pChild)
	{
		IEnumerator keys = mClasses.Keys.GetEnumerator();
		string path = StringPool.Lookup(-187750772) + pParent + StringPool.Lookup(-187807336) + pChild;
		if (mClasses[path] != null)
		{
			return (int)mClasses[path];
		}

		int index = DefaultStyleIndex;
		while (keys.MoveNext())
		{
			string key = (string)keys.Current;
			if (key.EndsWith(path))
			{
				index = (int)mClasses[key];
				mClasses.Add(path, index);
				// The break right after Add matters: changing mClasses invalidates the enumerator,
				// and a further MoveNext would throw InvalidOperationException.
				break;
			}
		}
		return index;
	}

	/// <summary>
	/// Merges up to two formats. The first is keyed by the nearest ancestor's first class plus the
	/// tag of the nearest ancestor giving a known key. The second is keyed by that class plus the
	/// element's chosen class. Returns whether either MergeFrom reported a change; the first
	/// assigns and the second is OR-ed in.
	/// </summary>
	internal bool ApplyCascadedStyle(CellFormat7 pFormat, ElementNode2 pElement)
	{
		if (pElement == null || string.IsNullOrEmpty(pElement.ClassName))
		{
			return false;
		}

		bool applied = false;
		string[] classNames = pElement.ClassName.Split(new char[] { ' ' });
		int classIndex = 0;
		// Finds the last of the element's classes that is known; when none is known, the index
		// stays 0, the first class.
		for (int i = classNames.Length - 1; i >= 0; i--)
		{
			if (mClasses.Contains(classNames[i]))
			{
				classIndex = i;
				break;
			}
		}

		string parentClass = null;
		for (ElementNode2 node = pElement.Parent; node != null; node = node.Parent)
		{
			if (node.ClassName != null)
			{
				parentClass = node.ClassName;
				break;
			}
		}

		if (parentClass != null)
		{
			// Only the first class of the ancestor's class list is used in the keys.
			parentClass = parentClass.Split(new char[] { ' ' })[0];
			for (ElementNode2 node = pElement.Parent; node != null; node = node.Parent)
			{
				string key = parentClass + StringPool.Lookup(-187807336) + node.TagName;
				if (mClasses.ContainsKey(key))
				{
					CellFormat7 style = mWorkbook.GetFormats().GetFormat((int)mClasses[key]);
					if (style != null)
					{
						applied = pFormat.MergeFrom(style, null);
					}
					break;
				}
			}

			// Applied after the tag-based merge, so its flagged parts override that one.
			string classKey = parentClass + StringPool.Lookup(-187807336) + classNames[classIndex];
			if (mClasses.ContainsKey(classKey))
			{
				CellFormat7 style = mWorkbook.GetFormats().GetFormat((int)mClasses[classKey]);
				if (style != null)
				{
					applied |= pFormat.MergeFrom(style, null);
				}
			}
		}
		return applied;
	}

	/// <summary>
	/// Returns null for a null or unknown key; otherwise reads the format through the workbook's
	/// own GetFormat.
	/// </summary>
	internal CellFormat7 GetStyleByKey(string pKey)
	{
		if (pKey != null && mClasses.ContainsKey(pKey))
		{
			return mWorkbook.GetFormat((int)mClasses[pKey]);
		}
		return null;
	}

	/// <summary>
	/// The whole class string is the key, not split on spaces. The tag-qualified form is tried only
	/// when the bare class is missing.
	/// </summary>
	internal int GetStyleIndex(ElementNode2 pElement)
	{
		string className = pElement.ClassName;
		int index = DefaultStyleIndex;
		if (className != null)
		{
			if (mClasses.ContainsKey(className))
			{
				index = (int)mClasses[className];
			}
			else
			{
				string key = pElement.TagName + StringPool.Lookup(-187749589) + className;
				if (mClasses.ContainsKey(key))
				{
					index = (int)mClasses[key];
				}
			}
		}
		return index;
	}

	/// <summary>
	/// First walks up while nodes have a class, returning any class with a direct entry; it stops
	/// at the first node without one. Otherwise it finds the outermost class below the first node
	/// whose tag equals the pooled name, ignoring case. It then tries that outer class joined to
	/// each ancestor's class, then the outer class alone.
	/// </summary>
	internal NamedStyle2 ResolveNamedObject(ElementNode2 pElement)
	{
		for (ElementNode2 node = pElement; node != null && node.ClassName != null; node = node.Parent)
		{
			if (NamedObjectByName.ContainsKey(node.ClassName))
			{
				return (NamedStyle2)NamedObjectByName[node.ClassName];
			}
		}

		string firstClass = null;
		string outerClass = null;
		for (ElementNode2 node = pElement; node != null; node = node.Parent)
		{
			if (node.ClassName != null)
			{
				firstClass = node.ClassName;
				break;
			}
		}

		// The outer class can stay null when the walk reaches the pooled tag before any node with
		// a class.
		if (firstClass != null)
		{
			for (ElementNode2 node = pElement; node != null; node = node.Parent)
			{
				if (node.ClassName != null)
				{
					outerClass = node.ClassName;
				}
				// The tag is tested after the class is captured, so the stopping node's own class
				// still counts.
				if (string.Compare(node.TagName, StringPool.Lookup(-187815699), true) == 0)
				{
					break;
				}
			}
			if (outerClass != null)
			{
				outerClass = outerClass.Split(new char[] { ' ' })[0];
			}
		}

		if (outerClass != null)
		{
			for (ElementNode2 node = pElement; node != null; node = node.Parent)
			{
				if (node.ClassName != null)
				{
					string key = outerClass + StringPool.Lookup(-187807336) + node.ClassName;
					if (NamedObjectByName.ContainsKey(key))
					{
						return (NamedStyle2)NamedObjectByName[key];
					}
				}
			}
			if (NamedObjectByName.ContainsKey(outerClass))
			{
				return (NamedStyle2)NamedObjectByName[outerClass];
			}
		}
		return null;
	}

	/// <summary>
	/// Copies only what the source's flags mark, leaving every other target setting as it was. A
	/// null source does nothing.
	/// </summary>
	internal static void MergeStyle(CellFormat7 pTarget, CellFormat7 pSource)
	{
		if (pSource == null)
		{
			return;
		}

		if (pSource.HasFlag(BorderFlags3.Font))
		{
			FontSpec targetFont = pTarget.GetFont();
			FontSpec sourceFont = pSource.GetFont();
			if (pSource.HasFlag(BorderFlags3.FontName))
			{
				targetFont.SetName(sourceFont.GetName(), true, sourceFont.GetSchemeName());
			}
			if (pSource.HasFlag(BorderFlags3.FontStrikeType))
			{
				// Strike type and the plain strikeout flag are copied separately, each under its
				// own flag.
				targetFont.SetStrikeout(sourceFont.GetStrikeType());
			}
			if (pSource.HasFlag(BorderFlags3.FontScript))
			{
				targetFont.CopyScript(sourceFont);
				pTarget.SetFlag(BorderFlags3.FontScript);
			}
			if (pSource.HasFlag(BorderFlags3.FontColor))
			{
				targetFont.SetColor(sourceFont.GetColor());
			}
			if (pSource.HasFlag(BorderFlags3.FontSize))
			{
				targetFont.SetSize(sourceFont.GetSize());
			}
			if (pSource.HasFlag(BorderFlags3.FontUnderline))
			{
				targetFont.SetUnderline(sourceFont.GetUnderline());
			}
			if (pSource.HasFlag(BorderFlags3.FontBold))
			{
				targetFont.SetBold(sourceFont.IsBold());
			}
			if (pSource.HasFlag(BorderFlags3.FontStrikeout))
			{
				targetFont.SetStrikeout(sourceFont.IsStrikeout());
			}
		}

		if (pSource.HasFlag(BorderFlags3.Borders))
		{
			CopyBorder(pTarget, pSource, BorderSide.LeftBorder, BorderFlags3.LeftBorder);
			CopyBorder(pTarget, pSource, BorderSide.RightBorder, BorderFlags3.RightBorder);
			CopyBorder(pTarget, pSource, BorderSide.TopBorder, BorderFlags3.TopBorder);
			CopyBorder(pTarget, pSource, BorderSide.BottomBorder, BorderFlags3.BottomBorder);
			CopyBorder(pTarget, pSource, BorderSide.DiagonalUp, BorderFlags3.DiagonalUp);
			CopyBorder(pTarget, pSource, BorderSide.DiagonalDown, BorderFlags3.DiagonalDown);
		}

		if (pSource.HasFlag(BorderFlags3.Fill))
		{
			// A fill in the source drops any gradient on the target before the pattern and colours
			// are copied.
			if (pTarget.IsGradient())
			{
				pTarget.SetGradient(false);
			}
			if (pSource.HasFlag(BorderFlags3.Pattern))
			{
				pTarget.SetPattern(pSource.GetPattern());
			}
			if (pSource.HasFlag(BorderFlags3.BackgroundColor))
			{
				pTarget.BackgroundColorInfo.CopyFrom(pSource.BackgroundColorInfo);
				pTarget.SetFlag(BorderFlags3.BackgroundColor);
				// A background colour alone on an unfilled target gives a solid fill.
				if (pTarget.GetPattern() == BorderStyle4.None && !pSource.HasFlag(BorderFlags3.ForegroundColor))
				{
					pTarget.SetPattern(BorderStyle4.Solid);
				}
			}
			if (pSource.HasFlag(BorderFlags3.ForegroundColor))
			{
				// Only None or Solid targets take their pattern from the foreground colour (empty
				// gives None); any other pattern is kept as it was.
				if (pTarget.GetPattern() == BorderStyle4.None || pTarget.GetPattern() == BorderStyle4.Solid)
				{
					pTarget.SetGradient(false);
					if (pSource.GetForegroundColor().IsEmpty)
						pTarget.SetPattern(BorderStyle4.None);
					else
						pTarget.SetPattern(BorderStyle4.Solid);
				}
				pTarget.ForegroundColorInfo.CopyFrom(pSource.ForegroundColorInfo);
				pTarget.SetFlag(BorderFlags3.ForegroundColor);
			}
		}

		// A gradient source replaces the target's gradient and both colours, whatever the fill
		// flags say.
		if (pSource.IsGradient())
		{
			pTarget.SetGradient(true);
			pTarget.SetGradientType(pSource.GetGradientType());
			pTarget.SetGradientSettings(pSource.GetGradientSettings());
			pTarget.SetBackgroundColor(pSource.GetBackgroundColor());
			pTarget.SetFlag(BorderFlags3.BackgroundColor);
			pTarget.SetForegroundColor(pSource.GetForegroundColor());
			pTarget.SetFlag(BorderFlags3.ForegroundColor);
		}

		if (pSource.HasFlag(BorderFlags3.HorizontalAlignment))
		{
			pTarget.SetHorizontalAlignment(pSource.GetHorizontalAlignment());
		}
		if (pSource.HasFlag(BorderFlags3.VerticalAlignment))
		{
			pTarget.SetVerticalAlignment(pSource.GetVerticalAlignment());
		}
		if (pSource.HasFlag(BorderFlags3.Rotation))
		{
			pTarget.SetRotation(pSource.GetRotation());
		}
		// An indent of zero is never copied, even when it is flagged.
		if (pSource.HasFlag(BorderFlags3.Indent) && pSource.GetIndent() != 0)
		{
			pTarget.SetIndent(pSource.GetIndent());
		}
		if (pSource.HasFlag(BorderFlags3.NumberFormat))
		{
			pTarget.SetNumber(pSource.GetNumber());
			pTarget.SetCustomFormat(pSource.GetCustomFormat());
		}
		if (pSource.HasFlag(BorderFlags3.WrapText))
		{
			pTarget.SetTextWrapped(pSource.IsTextWrapped());
		}
		if (pSource.HasFlag(BorderFlags3.ShrinkToFit))
		{
			pTarget.SetShrinkToFit(pSource.IsShrinkToFit());
		}
		if (pSource.HasFlag(BorderFlags3.TextDirection))
		{
			pTarget.SetTextDirection(pSource.GetTextDirection());
		}
		if (pSource.ColorReferences != null)
		{
			// The Hashtable is shared, not copied, so InheritStyles removing entries from one
			// format also changes the other.
			pTarget.ColorReferences = pSource.ColorReferences;
		}
	}

	/// <summary>
	/// Copies one border side only when it is flagged and its line style is non-zero, then flags
	/// that side on the target.
	/// </summary>
	private static void CopyBorder(CellFormat7 pTarget, CellFormat7 pSource, BorderSide pSide, BorderFlags3 pFlag)
	{
		if (pSource.HasFlag(pFlag) && pSource.GetBorders()[pSide].GetLineStyle() != 0)
		{
			pTarget.GetBorders()[pSide].CopyFrom(pSource.GetBorders()[pSide]);
			pTarget.SetFlag(pFlag);
		}
	}
}
