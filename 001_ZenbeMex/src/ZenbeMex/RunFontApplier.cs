/*
 * Copies font settings from a property bag onto a Font, both for single runs and for style
 * definitions. Runs enter through ApplyRunProperties, which runs the shared font steps and then
 * lets ShadingSettings override underline and strikethrough. Styles enter through
 * ApplyStyleTypeProperties. The shared path sets the size, then either one default font name or
 * the full set of per-script names, theme slots and locales, and then border, font features and
 * text decoration. The defaultFontNameOnly flag, fixed at construction, chooses between the two
 * name paths.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using ZenbeMex.Shaping.Harfbuzz;
using ZenbeMex.Themes;
using ns88;

namespace ZenbeMex
{
	internal sealed class RunFontApplier : FontStyleApplier
	{
		private readonly FontResolver2 fontResolver;

		/// <summary>
		/// When true, only a single resolved font name is written, and per-script names, theme
		/// slots and locales are skipped.
		/// </summary>
		private readonly bool defaultFontNameOnly;

		internal RunFontApplier(FontResolver2 d, bool e)
			: base(false)
		{
			fontResolver = d;
			defaultFontNameOnly = e;
		}

		/// <summary>
		/// On the run path, a decoration value marked as none always clears the Font's decorations,
		/// because the last argument is true. The shading overrides run last, so their underline
		/// and strikethrough win over the property bag.
		/// </summary>
		protected override void ApplyRunProperties(Font d, PropertyBag5 e, ShadingSettings x, bool y)
		{
			ApplyFontProperties(d, e, y, false, true);
			ApplyDecorationOverrides(d, x);
		}

		protected override void ApplyStyleTypeProperties(Font d, StyleType e, PropertyBag5 x)
		{
			// Only character styles clear existing decorations when the decoration value's first
			// flag is set; other style types leave them untouched.
			bool y = e == StyleType.Character;
			ApplyFontProperties(d, x, true, defaultFontNameOnly, y);
		}

		private void ApplyFontProperties(Font d, PropertyBag5 e, bool x, bool y, bool @as)
		{
			ApplyFontSize(d, e);
			if (defaultFontNameOnly)
			{
				ApplyDefaultFontName(d, e, x, y);
			}
			else
			{
				ApplyFontNames(d, e, y);
				ApplyLocales(d, e);
			}
			ApplyBorder(d, e);
			ApplyFontFeatures(d, e);
			ApplyTextDecoration(d, e, @as);
		}

		private static void ApplyTextDecoration(Font d, PropertyBag5 e, bool x)
		{
			PropertyItem2 qhg2 = e[StringTable2.Lookup(-2076432196)];
			if (qhg2 == null || !(qhg2.dosx() is BuiltInValues rpz2))
			{
				return;
			}
			bool flag = rpz2.dtep();
			bool flag2 = rpz2.dteq();
			bool flag3 = rpz2.dtes();
			// When the first flag is set, the other two flags are ignored and the Font is reset
			// only if x allows it. The other flags can only turn strikethrough and single
			// underline on and never clear them.
			if (flag)
			{
				if (x)
				{
					d.StrikeThrough = false;
					d.Underline = Underline.None;
					d.DoubleStrikeThrough = false;
					d.TextEffect = TextEffect.None;
				}
			}
			else
			{
				if (flag3)
				{
					d.StrikeThrough = true;
				}
				if (flag2)
				{
					d.Underline = Underline.Single;
				}
			}
		}

		private static void ApplyDecorationOverrides(Font d, ShadingSettings e)
		{
			// TriState.Default keeps whatever the property bag set; True gives a single underline
			// and any other value removes the underline.
			if (e.ckrv() != TriState.Default)
			{
				d.Underline = ((e.ckrv() != TriState.True) ? Underline.None : Underline.Single);
			}
			if (e.ckrx() != TriState.Default)
			{
				d.StrikeThrough = e.ckrx() == TriState.True;
			}
		}

		private static void ApplyFontSize(Font d, PropertyBag5 e)
		{
			PropertyItem2 qhg2 = e[StringTable2.Lookup(-2076936242)];
			if (qhg2 != null)
			{
				double num = FontSizeCalculator.bkhp(qhg2.dosx());
				// When MathUtil.efpt returns true for the computed size, neither Size nor SizeBi
				// is changed; otherwise both get the same value.
				if (!MathUtil.efpt(num))
				{
					d.Size = num;
					d.SizeBi = num;
				}
			}
		}

		private void ApplyDefaultFontName(Font d, PropertyBag5 e, bool x, bool y)
		{
			if (!x)
			{
				d.NameFarEast = StringTable2.Lookup(-2076888577);
			}
			string text = e.fbdz(null, fontResolver);
			if (StringHelper.IsValid(text))
			{
				d.NameAscii = text;
				d.NameOther = text;
				FontMatch fontMatch = fontResolver.FindFont(text, FontStyle.Regular);
				// NameBi is set only when the resolver finds the font and its addu().ddgi() check
				// passes, so names that cannot be resolved leave the bidi name as it was.
				if (fontMatch != null && fontMatch.addu().ddgi())
				{
					d.NameBi = text;
				}
				// On this path y carries defaultFontNameOnly, which is true here, on the style
				// path and false on the run path, so only styles make this call.
				if (y)
				{
					d.ffqi().efib(400, ScriptKind.Ascii);
				}
			}
		}

		private void ApplyFontNames(Font d, PropertyBag5 e, bool x)
		{
			string text = e.fbeb(StringTable2.Lookup(-2076429321));
			if (StringHelper.IsValid(text))
			{
				d.NameAscii = text;
			}
			string text2 = e.fbeb(StringTable2.Lookup(-2076428534));
			if (StringHelper.IsValid(text2))
			{
				d.NameFarEast = text2;
			}
			string text3 = e.fbeb(StringTable2.Lookup(-2076428443));
			if (StringHelper.IsValid(text3))
			{
				d.NameOther = text3;
			}
			string text4 = e.fbeb(StringTable2.Lookup(-2076429768));
			if (StringHelper.IsValid(text4))
			{
				d.NameBi = text4;
			}
			// The general name from fbdz fills only the ASCII and Other names that had no explicit
			// value, and the bidi name only when none was given and the resolver check passes, so
			// explicit per-script names always win.
			string text5 = e.fbdz(null, fontResolver);
			if (StringHelper.IsValid(text5))
			{
				if (!StringHelper.IsValid(text))
				{
					d.NameAscii = text5;
				}
				if (!StringHelper.IsValid(text3))
				{
					d.NameOther = text5;
				}
				FontMatch fontMatch = fontResolver.FindFont(text5, FontStyle.Regular);
				if (fontMatch != null && fontMatch.addu().ddgi() && !StringHelper.IsValid(text4))
				{
					d.NameBi = text5;
				}
				if (x)
				{
					d.ffqi().efib(400, ScriptKind.Ascii);
				}
			}
			// Theme slots are applied after the names, and each slot key passes its own fixed
			// number to efib; keys that are missing, or whose text is not a known slot, write
			// nothing.
			ApplyFontSlot(d, e, StringTable2.Lookup(-2076429805), 230);
			ApplyFontSlot(d, e, StringTable2.Lookup(-2076428415), 240);
			ApplyFontSlot(d, e, StringTable2.Lookup(-2076428463), 235);
			ApplyFontSlot(d, e, StringTable2.Lookup(-2076429633), 270);
		}

		private static void ApplyFontSlot(Font d, PropertyBag5 e, string x, int y)
		{
			string text = e.fbeb(x);
			if (StringHelper.IsValid(text))
			{
				FontSlot2 slot = ParseFontSlot(text);
				if (slot != 0)
				{
					d.ffqi().efib(y, FontInfo4.eidm(slot));
				}
			}
		}

		private static void ApplyBorder(Font d, PropertyBag5 e)
		{
			BorderSpec4 borderSpec = BorderSpec4.Create(e, BorderType.Top, false);
			// The border is built for the top side only and is copied onto Font.Border only when
			// IsResolved returns false.
			if (!borderSpec.IsResolved())
			{
				borderSpec.ApplyTo(d.Border);
			}
		}

		private static void ApplyFontFeatures(Font d, PropertyBag5 e)
		{
			FontFeatureSet featureSet = new FontFeatureSet(e);
			featureSet.ctpz(d.ffqi());
		}

		private static void ApplyLocales(Font d, PropertyBag5 e)
		{
			PropertyItem2 qhg2 = e[StringTable2.Lookup(-2076429361)];
			// Each locale is read only when the value's abbg() is exactly 1; otherwise that locale
			// id keeps its current value.
			if (qhg2 != null && qhg2.dosx().abbg() == 1)
			{
				d.LocaleId = GetLanguageId(qhg2.dosx().abbo());
			}
			PropertyItem2 qhg4 = e[StringTable2.Lookup(-2076428492)];
			if (qhg4 != null && qhg4.dosx().abbg() == 1)
			{
				d.LocaleIdFarEast = GetLanguageId(qhg4.dosx().abbo());
			}
			PropertyItem2 qhg6 = e[StringTable2.Lookup(-2076429673)];
			if (qhg6 != null && qhg6.dosx().abbg() == 1)
			{
				d.LocaleIdBi = GetLanguageId(qhg6.dosx().abbo());
			}
		}

		/// <summary>
		/// A colour-kind value counts only when its hex string has four characters and dxhm gives a
		/// number from 0 to 65535. A string value is looked up through IdentifierLookup. Every
		/// other case, including a number out of range, falls back to 127.
		/// </summary>
		internal static int GetLanguageId(ValueKind3 d)
		{
			if (d.cjkm() == ElementKind.Color)
			{
				string text = ((RgbColor2)d).HexString();
				if (text.Length == 4)
				{
					int num = NumberFormatter3.dxhm(text);
					if (num >= 0 && num <= 65535)
					{
						return num;
					}
				}
			}
			else if (d.cjkm() == ElementKind.String)
			{
				return IdentifierLookup.GetSecondaryCode(((StringArgument)d).eocf());
			}
			return 127;
		}

		private static FontSlot2 ParseFontSlot(string d)
		{
			// The input is lower-cased with the invariant culture, then compared to six table
			// strings that map in order to MinorBidi, MinorLatin, MinorEastAsia, MajorBidi,
			// MajorLatin and MajorEastAsia; anything else gives None.
			string text = d.ToLowerInvariant();
			if (!(text == StringTable2.Lookup(-2076190425)))
			{
				if (!(text == StringTable2.Lookup(-2076190379)))
				{
					if (!(text == StringTable2.Lookup(-2076190396)))
					{
						if (!(text == StringTable2.Lookup(-2076190360)))
						{
							if (!(text == StringTable2.Lookup(-2076190306)))
							{
								if (!(text == StringTable2.Lookup(-2076190323)))
								{
									return FontSlot2.None;
								}
								return FontSlot2.MajorEastAsia;
							}
							return FontSlot2.MajorLatin;
						}
						return FontSlot2.MajorBidi;
					}
					return FontSlot2.MinorEastAsia;
				}
				return FontSlot2.MinorLatin;
			}
			return FontSlot2.MinorBidi;
		}
	}
}
