/// <summary>
/// Lays out a text run whose string is stored in elm. Its text is upper-cased by language culture
/// when cr().S3() is set, and its char class is cached in packed bits. The width adds an
/// auto-spacing value and an extra-spacing value to the base width. Auto-spacing adds a gap where
/// this run and an adjacent run with code 9217 meet across a boundary that IsScriptBoundary
/// accepts, and subtracts punctuation compression when CanCompressPunctuation allows it. A net zero
/// sets the suppression bit 512, so later calls return 0 without recomputing it.
/// </summary>
internal sealed class vU0 : KUi
{
	private vU0()
	{
	}

	internal vU0(string text)
	{
		elm = text;
	}

	internal vU0(string text, MU0 charClass)
		: this(text)
	{
		SetCharClass(charClass);
	}

	internal override int d => 9217;

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool KUiiFU()
	{
		return true;
	}

	internal override string v
	{
		get
		{
			// Upper-cases only when cr() exists and S3() is set; otherwise the stored text is
			// returned as is.
			if (cr() != null && cr().S3())
			{
				return GetUpperCaseText();
			}
			return elm;
		}
	}

	private string GetUpperCaseText()
	{
		string language = MJ.m(cr().y3());
		// The language's culture is used only when yN.t accepts the name and Au.w returns a
		// culture; every other case falls back to invariant upper-casing.
		if (yN.t(language))
		{
			System.Globalization.CultureInfo culture = Au.w(language);
			if (culture != null)
			{
				return elm.ToUpper(culture);
			}
		}
		return elm.ToUpperInvariant();
	}

	internal override MU0 c
	{
		get
		{
			MU0 val = (MU0)WK(3072, 10);
			// A zero in the packed bits means the class has not been set yet, so it is derived
			// from the first character and stored for later reads.
			if ((int)val == 0)
			{
				val = TU0.d(((KUi)this).n[0]);
				SetCharClass(val);
			}
			return val;
		}
	}

	private void SetCharClass(MU0 charClass)
	{
		Mr(3072, 10, (int)charClass);
	}

	internal override bool KUiiFzK(bool d)
	{
		// If br refuses the flag, nothing changes and the method returns false.
		if (!br((fU0)1024, d))
		{
			return false;
		}
		vU0 other = a3() as vU0;
		Vr().DUoiFm(this, other);
		if (other != null)
		{
			// Takes over the following run's auto-spacing value before base.N() runs.
			SetAutoSpacing(other.GetAutoSpacing());
		}
		base.N();
		return true;
	}

	internal override ZenbeMex.Shaping.UnicodeScript t => yU5.g(((KUi)this).n);

	internal void SetText(string text)
	{
		elm = text;
	}

	internal override bool n => true;

	internal override int B => Vr().DUoiFd(this);

	internal override int b => Vr().DUoiFd(this);

	[System.Runtime.CompilerServices.SpecialName]
	internal override int KUiiFcK()
	{
		return Vr().DUoiFv(this);
	}

	private int MeasureRange(int start, int end)
	{
		return Vr().DUoiFc(this, start, end);
	}

	internal int GetRangeWidth(int start, int end)
	{
		// The range is inclusive: start 2 and end 4 give 3 characters. An end below start - 1
		// gives a negative count and returns 0.
		int count = end - start + 1;
		if (count < 0)
		{
			return 0;
		}
		if (start == 0 && count == ((KUi)this).m)
		{
			// The whole-run case uses OU5iFz minus auto-spacing, so extra spacing stays in the
			// result and auto-spacing does not.
			return OU5iFz() - GetAutoSpacing();
		}
		int glyphs = MeasureRange(start, end);
		int width = KUiiFCK(glyphs, count);
		// kK is added at both ends, so a one-character range (start == end) adds kK twice.
		int spacing = kK(start) + kK(end);
		return width + spacing;
	}

	internal override int KUiiFlK(int index)
	{
		if (index < 0)
		{
			// A negative index counts from the end: -1 with m = 5 becomes 4.
			index = ((KUi)this).m + index;
		}
		int glyph = Vr().DUoiFt(this, index);
		return KUiiFCK(glyph, 1) + kK(index);
	}

	internal override char KUiiFSK(int index)
	{
		return Vr().DUoiFe(this, index);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int OU5iFz()
	{
		return base.OU5iFz() + GetAutoSpacing() + GetExtraSpacing();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override System.Drawing.Rectangle KUiiFOr()
	{
		// Bounds are widened unless auto-spacing is suppressed and extra spacing is zero.
		if (!IsAutoSpacingSuppressed() || !HasNoExtraSpacing())
		{
			System.Drawing.Rectangle bounds = base.KUiiFOr();
			return new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width + GetAutoSpacing() + GetExtraSpacing(), bounds.Height);
		}
		return base.KUiiFOr();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool KUiiFi()
	{
		return true;
	}

	internal void NormalizeText()
	{
		// Replaces elm only when it exactly matches the first looked-up string.
		if (elm == YFP.O(-237879725))
		{
			elm = YFP.O(-237713220);
		}
	}

	internal void ResolveText()
	{
		if (elm == YFP.O(-237835230))
		{
			// The replacement depends on N8.d's answer for the first character of the alternative
			// string.
			bool supported = N8.d(YFP.O(-237713243)[0], cr().Br().X());
			elm = (supported ? YFP.O(-237879725) : YFP.O(-237713243));
		}
	}

	internal int GetAutoSpacing()
	{
		// The order matters. The suppression bit is checked first, then the value cached in bxp.
		// Only after both is the spacing recomputed, and a zero sets the bit so later calls skip
		// the recomputation.
		if (IsAutoSpacingSuppressed())
		{
			return 0;
		}
		if (c3() && bxp.f())
		{
			return bxp.p();
		}
		int spacing = ComputeAutoSpacing();
		if (spacing == 0)
		{
			SetAutoSpacingSuppressed(true);
		}
		else
		{
			base.M();
			bxp.r(spacing);
		}
		return spacing;
	}

	internal void SetAutoSpacing(int spacing)
	{
		// Zero only sets the suppression bit. int.MinValue clears the bit and caches without
		// calling base.M().
		if (spacing == 0)
		{
			SetAutoSpacingSuppressed(true);
			return;
		}
		SetAutoSpacingSuppressed(false);
		if (spacing != int.MinValue)
		{
			base.M();
		}
		if (c3())
		{
			bxp.r(spacing);
		}
	}

	internal override float KUiiFJK(RUq d)
	{
		// Only RUq.z gets a value, half the gap: a gap of 7 gives 3.5f.
		if (d != RUq.z || !NeedsScriptSpacing())
		{
			return 0f;
		}
		return ComputeScriptGap() / 2f;
	}

	internal void UpdateAutoSpacing()
	{
		// This never clears suppression; only SetAutoSpacing with a nonzero value does.
		if (IsAutoSpacingSuppressed())
		{
			return;
		}
		int spacing = ComputeAutoSpacing();
		if (spacing != 0)
		{
			SetAutoSpacing(spacing);
			return;
		}
		SetAutoSpacingSuppressed(true);
	}

	private bool IsAutoSpacingSuppressed()
	{
		return gr(512);
	}

	private void SetAutoSpacingSuppressed(bool suppressed)
	{
		er(512, suppressed);
	}

	internal override bool m
	{
		get
		{
			if (JUZiFn() != null && ((JUZ)this).N().S3())
			{
				return h();
			}
			return false;
		}
	}

	internal override bool O
	{
		get
		{
			if (JUZiFn() == null)
			{
				return false;
			}
			// Under S3, the result falls back to cr().tK() when h() is false, the first character
			// is special, or the scale is below 0.9.
			if (((JUZ)this).N().S3() && (!h() || StartsWithSpecialChar() || !IsScaleNearFull()))
			{
				return cr().tK();
			}
			return true;
		}
	}

	private bool IsScaleNearFull()
	{
		return cr().Br().P() >= 0.9f;
	}

	private bool StartsWithSpecialChar()
	{
		if (!((JUZ)this).N().S3())
		{
			return false;
		}
		return FU5.u(((KUi)this).n[0]);
	}

	internal override bool u => KUiiFXK() == (fU0)5121;

	private int ComputeAutoSpacing()
	{
		// The net value can be negative: a gap of 5 with compression 8 gives -3, which is nonzero
		// and so does not set suppression.
		int spacing = 0;
		if (NeedsScriptSpacing())
		{
			spacing += ComputeScriptGap();
		}
		if (CanCompressPunctuation())
		{
			spacing -= GetPunctuationCompression();
		}
		return spacing;
	}

	private int ComputeScriptGap()
	{
		bool fullGap = JUZiFn() != null && ((JUZ)this).N().S3();
		int fontSize = Ru.C(cr().Br().Q());
		// Example: font 20, scale 1, fullGap and r3 of 4 give (20 + 8) / 4 = 7. Without fullGap or
		// h() and with scale 0.9, the result is (18 + 4) / 4 = 5.5, truncated to 5.
		float scale = ((h() || fullGap) ? 1f : cr().Br().P());
		int extra = (fullGap ? 2 : 1) * cr().r3();
		return (int)((fontSize * scale + extra) / 4f);
	}

	private bool NeedsScriptSpacing()
	{
		if (((KUi)this).I || !IsAutoSpaceEnabled() || OU5iFn3() == null)
		{
			return false;
		}
		KUi adjacent = GetAdjacentTextSpan();
		if (adjacent == null || !yN.t(adjacent.n) || (h() && adjacent.h()))
		{
			return false;
		}
		// Compares this run's last character with the adjacent run's first character.
		char lastChar = ((KUi)this).n[((KUi)this).n.Length - 1];
		char firstChar = adjacent.n[0];
		return IsScriptBoundary(lastChar, firstChar, vr().Q().vK(), vr().Q().cK());
	}

	private int GetPunctuationCompression()
	{
		return cr().Br().d3();
	}

	internal bool CanCompressPunctuation()
	{
		// After all the exclusions, true is returned only when lastKind is C and firstKind is not
		// z, or when lastKind is y or O and firstKind is y.
		if (!cr().l3() || !IsAutoSpaceEnabled() || !((JUZ)JUZiFt().A()).N().R3())
		{
			return false;
		}
		char lastChar = ((KUi)this).n[((KUi)this).n.Length - 1];
		if (FU5.u(lastChar))
		{
			return false;
		}
		FU5.d lastKind = FU5.I(lastChar, P3());
		if (lastKind == FU5.d.z)
		{
			return false;
		}
		KUi adjacent = GetAdjacentTextSpan();
		if (adjacent == null)
		{
			return false;
		}
		if (!adjacent.cr().l3())
		{
			return false;
		}
		if (!jU5.b(adjacent.P3()) && vr().Q().dK())
		{
			return false;
		}
		if (!cr().Br().s() || !adjacent.cr().Br().s())
		{
			return false;
		}
		if (!cr().Br().A() && FU5.e(lastChar))
		{
			return false;
		}
		char firstChar = adjacent.n[0];
		if (!adjacent.cr().Br().A() && FU5.e(firstChar))
		{
			return false;
		}
		if (FU5.u(firstChar))
		{
			return false;
		}
		FU5.d firstKind = FU5.I(firstChar, adjacent.P3());
		if (lastKind == FU5.d.C && firstKind != FU5.d.z)
		{
			return true;
		}
		if ((lastKind == FU5.d.y || lastKind == FU5.d.O) && firstKind == FU5.d.y)
		{
			return true;
		}
		return false;
	}

	private KUi GetAdjacentTextSpan()
	{
		// The neighbour comes from w3 when the container's JUZiFv() is true and from a3 otherwise;
		// only runs with code 9217 count.
		KUi adjacent = XU5.A(OU5iFn3().JUZiFv() ? w3() : a3());
		if (adjacent == null || adjacent.d != 9217)
		{
			return null;
		}
		return adjacent;
	}

	internal bool HasScriptSpacing()
	{
		if (NeedsScriptSpacing())
		{
			return !IsAutoSpacingSuppressed();
		}
		return false;
	}

	internal override void KUiiFg()
	{
		// int.MinValue resets the extra spacing without calling base.M(), and auto-spacing is
		// refreshed before the base update.
		SetExtraSpacing(int.MinValue);
		UpdateAutoSpacing();
		base.KUiiFg();
	}

	internal int GetExtraSpacing()
	{
		if (c3() && bxp.Q())
		{
			return bxp.s();
		}
		return 0;
	}

	internal void SetExtraSpacing(int spacing)
	{
		if (spacing != int.MinValue)
		{
			base.M();
		}
		if (c3())
		{
			bxp.i(spacing);
		}
	}

	private bool HasNoExtraSpacing()
	{
		return GetExtraSpacing() == 0;
	}

	private bool IsAutoSpaceEnabled()
	{
		if (JUZiFn() != null)
		{
			return ((JUZ)this).N().w3();
		}
		return false;
	}

	private static bool IsScriptBoundary(char first, char second, bool spaceLetters, bool spaceDigits)
	{
		// Both switches off, or both characters classed the same by FU5.B, gives false. With only
		// spaceDigits set, only a digit on the other side qualifies.
		if (!spaceLetters && !spaceDigits)
		{
			return false;
		}
		bool firstIsEastAsian = FU5.B(first);
		bool secondIsEastAsian = FU5.B(second);
		if (firstIsEastAsian == secondIsEastAsian)
		{
			return false;
		}
		char eastAsianChar = (firstIsEastAsian ? first : second);
		char otherChar = ((first == eastAsianChar) ? second : first);
		if (FU5.O(otherChar))
		{
			return false;
		}
		if (FU5.g(eastAsianChar))
		{
			return false;
		}
		if (spaceLetters && O4.c(otherChar))
		{
			return true;
		}
		if (spaceDigits && O4.d(otherChar))
		{
			return true;
		}
		return false;
	}

	internal bool IsDefaultSizeAt(int index)
	{
		// Compares the rounded size at index with the rounded base size, so small differences that
		// round away still count as equal.
		return Ru.C(cr().Br().e3(index)) == Ru.C(cr().Br().Q());
	}
}
