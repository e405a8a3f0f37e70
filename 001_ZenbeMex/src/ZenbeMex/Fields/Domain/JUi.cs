/*
 * Represents a breakable, space-like span whose run length lives in m_nReserved2. That length is
 * clamped to 0..0x7fff and also drives Text, WordLength and TextLength. Standard spans measure as
 * the font's space width times m_nPercent, and non-standard ones defer to the space handler.
 * Splitting and cloning at a width also go through the space handler. Visibility, base validity
 * and indents depend on RTL settings, justification, the span's position in the line and its
 * flags.
 */
using System;
using ZenbeMex.Rendering;
using ZenbeMex.Shaping;

namespace ZenbeMex.Fields.Domain
{
	sealed partial class JUi : KUi
	{
		JUi()
		{
			// The private constructor defaults the length to 1; Clone(int) relies on it before the
			// handler splits content into the new span.
			m_nReserved2 = 1;
		}

		internal JUi(int width)
		{
			m_nReserved2 = 1;
			SetWidth(width);
		}

		static JUi()
		{
			// Strings of 0 through 9 spaces are built once so GetSpace can reuse them; any longer
			// length allocates a new string.
			spaces = new string[10];
			for (int i = 0; i < spaces.Length; i++)
				spaces[i] = new string(' ', i);
		}

		internal override int MappedGlyphChars
		{
			get { return 10754; }
		}

		internal override string Text
		{
			get { return GetSpace(m_nReserved2); }
		}

		internal static string GetSpace(int width)
		{
			if (width >= spaces.Length)
				return new string(' ', width);
			return spaces[width];
		}

		internal override int WordLength
		{
			get
			{
				return m_nReserved2;
			}
		}

		internal override bool IsBreakable()
		{
			return true;
		}

		internal void SetWidth(int width)
		{
			// Negative widths become 0 and widths above 32767 become 32767 (for example, 40000
			// gives 32767), so the short cast cannot overflow.
			if (width < 0)
				m_nReserved2 = 0;
			else if (width > 0x7fff)
				m_nReserved2 = 0x7fff;
			else
				m_nReserved2 = (short) width;
		}

		internal override KUi Clone(int width)
		{
			JUi clone = new JUi();
			// The handler divides this span's content into the clone at the given width; alignment
			// is then rechecked on this span before properties are copied to the clone.
			GetSpaceHandler().SplitInto(this, clone, width);
			CheckAlignment(0);
			CopyPropertiesTo(clone);
			return clone;
		}

		internal override bool Split(bool verticalMerge)
		{
			// A failed SetItem leaves the span unchanged and reports false; otherwise the result
			// of Twice() is merged into this span and the items are refreshed.
			if (!SetItem(Item.Split, verticalMerge))
				return false;
			
			GetSpaceHandler().MergeInto(this, (JUi)(object) Twice());
			UpdateItems();
			return true;
		}

		internal override int CalculateWidth(int leftIndent)
		{
			// The width is one space scaled as a single word, plus the right margin and the
			// boundary glyph width for the given indent.
			return CalculateWidth(GetWidthOne(), 1) + GetRightMargin() + CalculateBoundaryGlyphWidth(leftIndent);
		}

		internal override int GetCharsWidth()
		{
			// For a standard span with a space width of 5 and m_nPercent of 3, the result is 15.
			if (IsStandard())
				return GetContext().GetFont().GetSpaceWidth() * m_nPercent;

			return GetSpaceHandler().Measure(this);
		}

		internal override int TextLength
		{
			get { return m_nReserved2; }
		}

		internal int GetWidthOne()
		{
			if (!IsStandard())
				return GetContext().GetFont().MeasureChar(32);

			return GetContext().GetFont().GetSpaceWidth();
		}

		protected override bool NeedTRPosition
		{
			get { return !IsAtLineEnd() && IsStandard() && GetContext().IsLineJustified(); }
		}

		internal override bool IsSpaceLike()
		{
			return true;
		}

		internal override KUi Clone()
		{
			// The clone receives m_nPercent as its initial length through SetWidth, and
			// CloneFields then copies the remaining fields.
			KUi clone = new JUi(m_nPercent);
			CloneFields(clone);
			return clone;
		}

		internal override bool IsProperForKerning
		{
			get
			{
				return GetCode() == Item.Vector;
			}
		}

		internal override bool AreBasesValid
		{
			get
			{
				// The checks run in order: no owner or a non-RTL layout gives false. The last item
				// in the line, a break in a non-bidi paragraph, or an allowed stretch gives true.
				// A single space without LineStart, LineEnd or Raised depends on Trailing.
				// Anything else gives true.
				if (GetOwner() == null)
					return false;

				if (!GetSettings().IsRightToLeft())
					return false;

				if (IsLastInLine())
					return true;

				if (LineUtil.IsBreak(GetContext().LastItem()) && !GetParagraph().GetFormat().IsBidi())
					return true;

				if (GetSettings().AllowsStretching() && IsStretched())
					return true;

				if (IsSingle() && !HasFlag(SpanFlags.LineStart | SpanFlags.LineEnd | SpanFlags.Raised))
					return HasFlag(SpanFlags.Trailing);

				return true;
			}
		}

		internal override bool ShowResult
		{
			get
			{
				// In RTL, the result shows only for a single space in a justified line that is
				// neither at the line start nor the last item.
				return GetOwner() != null && (!GetSettings().IsRightToLeft() || GetContext().IsLineJustified() && IsSingle() && !HasFlag(SpanFlags.LineStart) && !IsLastInLine());
			}
		}

		bool IsLastInLine()
		{
			// The comparison is by reference, testing whether this exact instance is the line's
			// last item.
			return (object) GetLine().LastItem() == (object) this;
		}

		internal override float GetLeftIndent(Alignment alignment)
		{
			// Left alignment uses a quarter of m_nMinHeight (12 gives 3) for LTR or for an inner
			// single space in RTL. Center alignment is skipped when spaces are justified in RTL
			// without complex script. Other alignments give 0.
			if (GetOwnedNote() != null)
				return 0f;

			if (GetContext().GetVerticalPosition() == CaretView.Superscript && HasFlag(SpanFlags.Raised))
				return 0f;

			float leftIndent = 0f;
			bool isRightToLeft = GetSettings().IsRightToLeft();
			bool nonRTL = !isRightToLeft;
			switch (alignment)
			{
				case Alignment.Left:
					if (nonRTL || (IsSingle() && !HasFlag(SpanFlags.LineStart | SpanFlags.LineEnd)))
						leftIndent = m_nMinHeight / 4f;

					break;

				case Alignment.Center:
					bool skip = GetSettings().JustifiesSpaces() && GetSettings().IsRightToLeft() && !GetContext().GetFont().GetRunProperties().IsComplexScript();
					if (!skip && (nonRTL || IsSingle()))
					{
						bool notJustified = isRightToLeft && !GetContext().IsLineJustified();
						leftIndent = LayoutUtil.GetSpaceIndent(m_nMinHeight, GetContext().GetFont(), notJustified);
					}

					break;
			}

			return leftIndent;
		}

		internal float GetLeftIndentFromBase(Alignment alignment)
		{
			if (GetOwnedNote() != null || HasFlag(SpanFlags.Raised) || alignment == Alignment.Center)
				return 0f;

			float leftIndent = 0f;
			// Half of m_nMinHeight is used, so 12 gives 6, under the same LTR or
			// inner-single-space condition as the Left case of GetLeftIndent.
			if (!GetSettings().IsRightToLeft() || (IsSingle() && !HasFlag(SpanFlags.LineStart | SpanFlags.LineEnd)))
				leftIndent = m_nMinHeight / 2f;

			return leftIndent;
		}

		internal bool IsSingle()
		{
			return m_nPercent == 1 && !HasFlag(SpanFlags.Custom);
		}

		bool IsStretched()
		{
			// A leading span never counts as stretched, whatever its Stretched flag says.
			if (IsLeading())
				return false;

			return HasFlag(SpanFlags.Stretched);
		}

		internal override bool IsProperForBeautify
		{
			get { return !IsStandard(); }
		}

		internal override UnicodeScript Script
		{
			get { return UnicodeScript.Common; }
		}
	}
}
