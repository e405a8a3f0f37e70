/*
 * Represents a one-unit span whose text and measured width are both chosen by m_oCode. GetText
 * maps each code to a fixed or context-dependent string, and GetCharsWidth maps codes to a
 * measured, derived or zero width. CalculateWidth short-circuits zero widths before the base
 * calculation. Width measures lazily and caches the result in m_nWidth. The RTL-related properties
 * combine the owner, the settings and the current font to decide visibility.
 */
using System;
using ZenbeMex.Rendering;

namespace ZenbeMex.Fields.Domain
{
	sealed partial class GUi : KUi
	{
		internal override int MappedGlyphChars
		{
			get
			{
				return mappedGlyphChars;
			}
		}

		/// <summary>
		/// WordLength and TextLength are both 1 for every code, so GetTextWidth always passes a
		/// word length of 1 to CalculateWidth.
		/// </summary>
		internal override int WordLength
		{
			get
			{
				return 1;
			}
		}

		internal override int TextLength
		{
			get
			{
				return 1;
			}
		}

		internal override string Text
		{
			get { return GetText(); }
		}

		internal override bool IsProperForBeautify
		{
			get
			{
				// Code 10785 shares a real-space text with 9747 but takes its width from
				// GetNoteFormatWidth, and it is the only code excluded here.
				return m_oCode != 10785;
			}
		}

		internal int GetWidth()
		{
			// A zero m_nWidth triggers recomputation from three parts; any other value, including
			// the int.MinValue marker, goes through GetWidthOverrided.
			if (m_nWidth == 0)
				return GetTextWidth() + GetAdditionalWidth() + GetWidthSpecialCase();

			return GetWidthOverrided();
		}

		internal override int Width
		{
			get
			{
				// int.MinValue marks an unmeasured width; the first read stores GetTextWidth, and
				// later reads return the stored value without measuring again.
				if (int.MinValue == m_nWidth)
					m_nWidth = GetTextWidth();

				return m_nWidth;
			}
		}

		internal override KUi Clone()
		{
			// The clone is built with the same code, so GetText and GetCharsWidth take the same
			// branch for it; CloneFields copies the remaining state.
			KUi clone = new GUi(m_oCode);
			CloneFields(clone);
			return clone;
		}

		internal override bool AreBasesValid
		{
			get
			{
				// The owner check runs first, so GetSettings and GetContext are only reached when
				// an owner exists; Items[0] is looked up only when the font has glyphs.
				return GetOwner() != null && GetSettings().IsRightToLeft() && GetContext().GetFont().HasGlyphs() && GetContext().GetFont().ContainsGlyph(Items[0]);
			}
		}

		internal override bool ShowResult
		{
			get
			{
				if (GetOwner() == null)
					return false;

				// With an owner, left-to-right layouts always show the result, while right-to-left
				// layouts show it only for code 10782.
				return !GetSettings().IsRightToLeft() || m_oCode == 10782;
			}
		}

		internal override bool ArgIsActive
		{
			get
			{
				return m_oCode == 10782 && GetSettings().UsesCompatibleSpacing();
			}
		}

		string GetText()
		{
			// Codes 11799 and 9238 share a text, as do 9747 and 10785. Any code not listed throws,
			// so reading Text on such an instance fails.
			switch (m_oCode)
			{
				case 9238:
				case 11799:
					return EncodedStrings.Get(-237873907);

				case 9250:
					return EncodedStrings.Get(-237564265);

				case 11284:
					return EncodedStrings.Get(-237713134);

				case 11285:
					return EncodedStrings.Get(-237937993);

				case 10768:
					return EncodedStrings.Get(-237713125);

				case 10769:
					return EncodedStrings.Get(-237713152);

				case 10770:
					return EncodedStrings.Get(-237713143);

				case 10782:
					return EncodedStrings.Get(-237713098);

				case 10783:
					return EncodedStrings.Get(-237713089);

				case 10784:
					return EncodedStrings.Get(-237701172);

				case 9747:
				case 10785:
					return ControlChar.RealSpace;

				case 9752:
					return EncodedStrings.Get(-237713116);

				case 9753:
					return EncodedStrings.Get(-237713107);

				case 9251:
					var properties = GetContext().GetFont().GetRunProperties();
					// Code 9251 yields the continue variant only when note numbering is on,
					// numbering does not restart, and the context's last item has type 17.
					if (GetSettings().HasNoteNumbering() && !properties.GetNumbering().IsRestart() && NodeUtil.IsOfType(GetContext().LastItem(), 17))
						return ControlChar.NoteFormatContinue;

					return ControlChar.NoteFormat;

				default:
					throw new InvalidOperationException(EncodedStrings.Get(-237713062));
			}
		}

		internal override int GetCharsWidth()
		{
			int fieldWidth;
			// Codes 10768 and 10769 measure the texts that GetText returns for 11284 and 11285.
			// Code 10770 takes a quarter of that first measurement, so a measurement of 40 gives
			// 10. Four codes contribute no width.
			switch (m_oCode)
			{
				case 10768:
					fieldWidth = GetContext().GetFont().MeasureString(EncodedStrings.Get(-237713134));
					break;

				case 10769:
					fieldWidth = GetContext().GetFont().MeasureString(EncodedStrings.Get(-237937993));
					break;

				case 10770:
					fieldWidth = GetContext().GetFont().MeasureString(EncodedStrings.Get(-237713134)) / 4;
					break;

				case 9747:
					fieldWidth = GetSpace();
					break;

				case 9752:
				case 9753:
				case 10783:
				case 10784:
					fieldWidth = 0;
					break;

				case 10785:
					fieldWidth = GetNoteFormatWidth();
					break;
					
				default:
					fieldWidth = GetContext().GetFont().MeasureString(Items);
					break;
			}
			return fieldWidth;
		}

		int GetTextWidth()
		{
			return CalculateWidth(GetCharsWidth(), WordLength);
		}

		internal override int CalculateWidth(int charsWidth, int wordLength)
		{
			// A zero width returns 0 directly instead of going through the base calculation, so
			// the zero-width codes end at 0.
			if (charsWidth == 0)
				return 0;

			return base.CalculateWidth(charsWidth, wordLength);
		}

		int GetSpace()
		{
			// Without compatible spacing, the width is one real space. With it, the non-breaking
			// space width is used if glyph 160 exists. Otherwise the em size is used, halved when
			// the font has no glyphs, so an em size of 20 gives 10.
			if (!GetSettings().UsesCompatibleSpacing())
				return GetContext().GetFont().MeasureString(ZenbeMex.ControlChar.RealSpace);

			bool hasNonBreakingSpace = GetContext().GetFont().GetRunProperties().GetFontData().HasGlyph(160, false);
			bool hasGlyphs = GetContext().GetFont().HasGlyphs();
			if (hasNonBreakingSpace)
				return GetContext().GetFont().MeasureString(ZenbeMex.ControlChar.NonBreakingSpace);

			return hasGlyphs ? GetContext().GetEmSize() : GetContext().GetEmSize() / 2;
		}

		int GetNoteFormatWidth()
		{
			// The note-format width is the width of char 0, but only when the font's number format
			// is non-empty.
			if (!LayoutUtil.IsEmpty(GetContext().GetFont().GetNumberFormat()))
				return GetContext().GetFont().MeasureChar(0);

			return 0;
		}
	}
}
