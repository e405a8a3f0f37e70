/// <summary>
/// Represents a run of space characters in text layout, holding a space count kept between 0 and
/// 32767. Text, CharCount and TextStart all report that count, and short runs reuse cached space
/// strings. Width comes from the font's fixed advance when the run is "leading", and from the
/// layout options otherwise. IsLeading works its result out on the first call and stores it in
/// entity flags. The other spacing and ratio members read that result together with the
/// justification state of the line.
/// </summary>
internal sealed class BookmarkCheck : LayoutEntity
{
	/// <summary>
	/// Kept in range by SetIndent, so the cast to short never wraps.
	/// </summary>
	private short count = 1;
	private BookmarkCheck()
	{
	}
	internal BookmarkCheck(int count)
	{
		// Routed through SetIndent so that a negative count becomes 0 and anything above 32767
		// becomes 32767.
		this.SetIndent(count);
	}
	static BookmarkCheck()
	{
		// Strings of 0 to 9 spaces are built once, so Text does not allocate for short runs.
		BookmarkCheck.spaceCache = new string[10];
		for (int i = 0; i < BookmarkCheck.spaceCache.Length; i++)
		{
			BookmarkCheck.spaceCache[i] = new string(' ', i);
		}
	}
	internal override int EntityKind
	{
		get
		{
			return 10754;
		}
	}
	internal override string Text
	{
		get
		{
			return BookmarkCheck.Spaces((int)this.count);
		}
	}
	internal static string Spaces(int length)
	{
		// Lengths of 10 or more fall outside the cache and build a new string on each call.
		if (length >= BookmarkCheck.spaceCache.Length)
		{
			return new string(' ', length);
		}
		return BookmarkCheck.spaceCache[length];
	}
	internal override int CharCount
	{
		get
		{
			return (int)this.count;
		}
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsInline()
	{
		return true;
	}
	internal void SetIndent(int value)
	{
		// For example, SetIndent(-5) stores 0 and SetIndent(40000) stores 32767.
		if (value < 0)
		{
			this.count = 0;
			return;
		}
		if (value > 32767)
		{
			this.count = 32767;
			return;
		}
		this.count = (short)value;
	}
	internal override LayoutEntity GetChildAt(int position)
	{
		// The new entity starts with the field default count of 1 until SplitSpaces works on both
		// entities at position. This entity's custom spacing is then reset to 0, and the new
		// entity is linked right after it.
		BookmarkCheck split = new BookmarkCheck();
		this.GetLayoutOptions().SplitSpaces(this, split, position);
		this.SetCustomSpacing(0);
		this.InsertAfter(split);
		return split;
	}
	internal override bool IsWrappable(bool force)
	{
		// When the base refuses a merge with a space neighbour, nothing changes and false is
		// returned.
		if (!base.CanMergeWith(CharType.Space, force))
		{
			return false;
		}
		// The previous entity is cast to BookmarkCheck, so a merge expects a space run before this
		// one. ReplaceNode runs only after MergeSpaces.
		this.GetLayoutOptions().MergeSpaces(this, (BookmarkCheck)this.GetPrev());
		this.ReplaceNode();
		return true;
	}
	internal override int GetPositionAt(int index)
	{
		// The per-space width from GetIndent goes through ComputeWidth, and then custom and edge
		// spacing are added.
		return this.ComputeWidth(this.GetIndent(), 1) + this.GetCustomSpacing() + this.GetEdgeSpacing(index);
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override int MeasureText()
	{
		if (this.IsLeading())
		{
			// Leading runs scale with the character count: a fixed advance of 10 and a count of 3
			// give 30.
			return this.Document().GetFontInfo().GetFixedAdvance() * this.CharCount;
		}
		return this.GetLayoutOptions().MeasureEntity(this);
	}
	internal override int TextStart
	{
		get
		{
			return (int)this.count;
		}
	}
	internal int GetIndent()
	{
		if (!this.IsLeading())
		{
			// Non-leading runs use the font's width for character 32, the space.
			return this.Document().GetFontInfo().GetCharWidth(32);
		}
		return this.Document().GetFontInfo().GetFixedAdvance();
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetExtraSpacing()
	{
		// This applies only with no layout settings, a leading run and a fixed-pitch document.
		// With font size 12 and base spacing 2 the result is 12 + 6 + 2×2 = 22 when HasDoubleEnd
		// is true, else 20.
		if (this.GetLayoutSettings() == null && this.IsLeading() && this.Document().IsFixedPitch())
		{
			return this.Document().GetFontSize() + this.Document().GetFontSize() / 2 + this.GetBaseSpacing() * (this.HasDoubleEnd ? 2 : 1);
		}
		return base.GetExtraSpacing();
	}
	protected override bool UsesScale
	{
		get
		{
			// Same test as GetExtraSpacing, except that a spacing override, not layout settings,
			// switches it off.
			return !this.HasSpacingOverride() && this.IsLeading() && this.Document().IsFixedPitch();
		}
	}
	protected override float ScaleFactor
	{
		get
		{
			if (this.UsesScale)
			{
				return this.Document().GetFontInfo().GetFixedScale();
			}
			return base.ScaleFactor;
		}
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool SupportsCustomSpacing()
	{
		return true;
	}
	internal override LayoutEntity Clone()
	{
		// The constructor copies the count, which passes through the clamp again, and CopyTo
		// carries over the remaining state.
		LayoutEntity clone = new BookmarkCheck(this.CharCount);
		this.CopyTo(clone);
		return clone;
	}
	internal override bool IsFloating
	{
		get
		{
			return this.GetFontKind() == CharType.FloatingSpace;
		}
	}
	[ZenbeMex.XAttr.DisplayNameAttribute]
	internal bool IsLeading()
	{
		// Flag 512 marks the result as computed and flag 1024 holds it. Later changes to font
		// options or line state are not picked up while flag 512 stays set.
		if (!base.TestFlag(512))
		{
			// Leading requires font options without proportional spacing, a true HasDoubleStart
			// and a non-compact entity.
			bool leading = !this.Document().GetFontInfo().GetOptions().IsProportionalSpacing() && this.HasDoubleStart && !this.IsCompact;
			base.SetFlag(1024, leading);
			base.SetFlag(512, true);
		}
		return base.TestFlag(1024);
	}
	internal override bool HasDoubleStart
	{
		get
		{
			// With no run, or on a line that is not justified, the result is false.
			if (this.GetRun() == null)
			{
				return false;
			}
			if (!this.GetLineInfo().IsJustified())
			{
				return false;
			}
			// The result is true if any of these holds: the run is last on the line, the language
			// is CJK with a non-bidi block, the run is on the last line and visible in a field,
			// the run is not plain, or it is edge or collapsed. Only when none of them holds does
			// the AfterTab filter decide.
			if (!this.IsLastOnLine() && (!LanguageTests.IsCjkLanguage(this.Document().GetLanguageId()) || this.GetBlockOwner().GetFormat().IsBidi()) && (!this.GetLineInfo().IsLastLine() || !this.IsVisibleInField()) && this.IsPlain() && !base.MatchesFilter(EntityFilter.EdgeOrCollapsed))
			{
				return base.MatchesFilter(EntityFilter.AfterTab);
			}
			return true;
		}
	}
	internal override bool HasDoubleEnd
	{
		get
		{
			// On a line that is not justified, any run counts. On a justified line, the run must
			// be fixed pitch, plain, not at the line start and not last on the line.
			return this.GetRun() != null && (!this.GetLineInfo().IsJustified() || (this.Document().IsFixedPitch() && this.IsPlain() && !base.MatchesFilter(EntityFilter.LineStart) && !this.IsLastOnLine()));
		}
	}
	[ZenbeMex.XAttr.DisplayNameAttribute]
	private bool IsLastOnLine()
	{
		return this.GetLine().GetLastEntity() == this;
	}
	internal override float GetRatio(MeasureArgs side)
	{
		if (this.GetLayoutSettings() != null)
		{
			return 0f;
		}
		// Layout settings, or a collapsed run in superscript, give no ratio on either side.
		if (base.Document().GetEmphasis() == FontEmphasis.Superscript && base.MatchesFilter(EntityFilter.Collapsed))
		{
			return 0f;
		}
		float result = 0f;
		bool justified = base.GetLineInfo().IsJustified();
		bool notJustified = !justified;
		switch (side)
		{
		case MeasureArgs.Start:
			if (notJustified || (this.IsPlain() && !base.MatchesFilter(EntityFilter.LineEdge)))
			{
				// For example, a ContentWidth of 40 gives 10.
				result = this.ContentWidth / 4f;
			}
			break;
		case MeasureArgs.End:
			// Distributed justified lines skip this unless the font options keep the space width.
			// The proportional flag is true only for justified text without fixed pitch.
			if (!(base.GetLineInfo().IsDistributed() && base.GetLineInfo().IsJustified() && !base.Document().GetFontInfo().GetOptions().KeepsSpaceWidth()) && (notJustified || this.IsPlain()))
			{
				bool proportional = justified && !base.Document().IsFixedPitch();
				result = FontUtilities.ComputeGlyphWidth(this.ContentWidth, base.Document().GetFontInfo(), proportional);
			}
			break;
		}
		return result;
	}
	internal float MeasureWidth(MeasureArgs side)
	{
		// The End side always gives 0. The Start side gives half of ContentWidth, so 40 becomes
		// 20, under the same condition as the Start side of GetRatio.
		if (this.GetLayoutSettings() != null || base.MatchesFilter(EntityFilter.Collapsed) || side == MeasureArgs.End)
		{
			return 0f;
		}
		float result = 0f;
		if (!this.GetLineInfo().IsJustified() || (this.IsPlain() && !base.MatchesFilter(EntityFilter.LineEdge)))
		{
			result = this.ContentWidth / 2f;
		}
		return result;
	}
	[ZenbeMex.XAttr.DisplayNameAttribute]
	internal bool IsPlain()
	{
		// Plain means exactly one space that is not marked.
		return (int)this.count == 1 && !base.MatchesFilter(EntityFilter.Marked);
	}
	[ZenbeMex.XAttr.DisplayNameAttribute]
	private bool IsVisibleInField()
	{
		return !this.IsHiddenByDisplay() && base.MatchesFilter(EntityFilter.FieldCode);
	}
	internal override bool HasLineAlignment
	{
		get
		{
			// Leading runs opt out of line alignment.
			return !this.IsLeading();
		}
	}
	internal override ZenbeMex.Shaping.UnicodeScript Script
	{
		get
		{
			return ZenbeMex.Shaping.UnicodeScript.Common;
		}
	}
	private static readonly string[] spaceCache;
}
