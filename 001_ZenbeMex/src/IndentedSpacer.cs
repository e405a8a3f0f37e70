/*
 * A run standing for a block of spaces whose count, held in indent, is exposed as Depth and
 * CurrentDepth. It supplies the matching padding string from a small cache, derives widths from
 * the run's font, and for list items decides whether a label or bullet shows and how far it is
 * offset. Whether the run counts as measured is computed once and cached in flag bits, and most
 * width choices branch on it.
 */
using ZenbeMex.Shaping;


internal sealed class IndentedSpacer : IRunCollection
{
    /// <summary>
    /// Strings of 0 to 9 spaces, built once in the static constructor; longer indents allocate a
    /// new string each time.
    /// </summary>
    private static readonly string[] cachedIndents;

    /// <summary>
    /// Stays 1 for runs made by the private constructor, as SplitAt does; SetIndent clamps every
    /// other value.
    /// </summary>
    private short indent = 1;
    private IndentedSpacer() { }

    internal IndentedSpacer(int indent)
    {
        this.SetIndent(indent);
    }

    static IndentedSpacer()
    {
        IndentedSpacer.cachedIndents = new string[10];
        for (int i = 0; i < IndentedSpacer.cachedIndents.Length; ++i)
            IndentedSpacer.cachedIndents[i] = new string(' ', i);
    }

    internal override int CodeValue
    {
        get => 10754;
    }

    internal override string Padding
    {
        get => IndentedSpacer.GetIndentString((int) this.indent);
    }

    internal static string GetIndentString(int length)
    {
        // length must not be negative; SetIndent keeps indent at 0 or above, so Padding never
        // passes one.
        if (length >= IndentedSpacer.cachedIndents.Length)
            return new string(' ', length);
        return IndentedSpacer.cachedIndents[length];
    }

    internal override int Depth
    {
        get => (int) this.indent;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsTerminal()
    {
        return true;
    }

    internal void SetIndent(int value)
    {
        // Clamps instead of throwing: -3 becomes 0 and 40000 becomes 32767.
        if (value < 0)
        {
            this.indent = (short) 0;
        }
        else
        {
            if (value > (int) short.MaxValue)
            {
                this.indent = short.MaxValue;
            }
            else
            {
                this.indent = (short) value;
            }
        }
    }

    internal override IRunCollection SplitAt(int position)
    {
        // The new run keeps the default indent of 1; the run manager splits at position, this
        // run's length drops to 0, and the new run is inserted after it.
        IndentedSpacer s = new IndentedSpacer();
        this.GetRunManager().SplitRun(this, s, position);
        this.SetLength(0);
        this.InsertAfter(s);
        return s;
    }

    internal override bool TryMark(bool value)
    {
        // Returns false when Flag refuses the Merged state; otherwise the next run is cast to
        // IndentedSpacer, which throws for any other run type, and merged into this one.
        if (!this.Flag(RunState.Merged, value))
            return false;
        IndentedSpacer next = (IndentedSpacer) this.GetNext();
        this.GetRunManager().MergeRun(this, next);
        this.RemoveNext();
        return true;
    }

    internal override int CalcSize(int position)
    {
        return this.AdjustWidth(this.GetIndent(), 1) + this.GetExtraWidth() + this.GetTrailingWidth(position);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int MeasureLength()
    {
        // Measured runs take one space width per level: width 250 at depth 3 gives 750; others are
        // measured by the run manager.
        if (this.IsMeasured()) return this.GetFormatting().GetFontInfo().GetSpaceWidth() * this.Depth;
        return this.GetRunManager().MeasureRun(this);
    }

    internal override int CurrentDepth
    {
        get => (int) this.indent;
    }

    internal int GetIndent()
    {
        // Unmeasured runs use the font's width for character code 32, measured ones its space
        // width.
        if (!this.IsMeasured()) return this.GetFormatting().GetFontInfo().GetCharWidth(32);
        return this.GetFormatting().GetFontInfo().GetSpaceWidth();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetIndentWidth()
    {
        if (this.GetReplacement() != null || !this.IsMeasured() || !this.GetFormatting().IsFixedPitch())
            return base.GetIndentWidth();
        // Font size 20, three spaces and a shown bullet give 20 + 10 + 3 * 2 = 36.
        return this.GetFormatting().GetFontSize() + this.GetFormatting().GetFontSize() / 2 + this.GetSpaceCount() * (this.ShouldShowBullet ? 2 : 1);
    }

    protected override bool CanUseFixedWidth => !this.IsCollapsed() && this.IsMeasured() && this.GetFormatting().IsFixedPitch();

    protected override float LineSpacing
    {
        get
        {
            if (!this.CanUseFixedWidth) return base.LineSpacing;
            return this.GetFormatting().GetFontInfo().GetLineHeight();
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsContainer()
    {
        return true;
    }

    internal override IRunCollection Clone()
    {
        // The clone gets this run's depth first, then CopyTo carries over the remaining run data.
        IRunCollection clone = new IndentedSpacer(this.Depth);
        this.CopyTo(clone);
        return clone;
    }

    internal override bool IsByteRun
    {
        get => this.GetKind() == RunState.ByteSpacer;
    }

    [ZenbeMex.XAttr.MethodHint]
    internal bool IsMeasured()
    {
        // Bit 512 records that the answer exists and bit 1024 holds it, so later formatting
        // changes go unseen while bit 512 stays set.
        if (!this.Flag((ushort) 512))
        {
            bool measured = !this.GetFormatting().GetFontInfo().GetFontFlags().IsSymbolFont() &&
                     (this.ShouldShowLabel && !this.IsHiddenRun);
            this.Flag((ushort) 1024, measured);
            this.Flag((ushort) 512, true);
        }

        return this.Flag((ushort) 1024);
    }

    internal override bool ShouldShowLabel
    {
        get
        {
            // A run without an owner or outside a list item never shows a label; the line's first
            // run always does.
            if (this.GetOwner() == null)
                return false;
            if (!this.GetListState().IsListItem())
                return false;
            if (!this.IsFirstRun())
            {
                if (!ScriptUtil.IsComplex(this.GetFormatting().GetScriptCode()) || this.GetContainer().GetParagraphInfo().IsBidi())
                {
                    if (!this.GetListState().IsNumbered() || !this.IsMarked())
                    {
                        // Only a non-first, first-level run that passes the script, numbering and
                        // flag tests takes its answer from ShowLabel; every other path falls
                        // through to true.
                        if (this.IsFirstLevel() && !this.Flag(LabelFlags.NoBullet | LabelFlags.NoIndent | LabelFlags.Raised))
                            return this.Flag(LabelFlags.ShowLabel);
                    }
                }
            }

            return true;
        }
    }

    internal override bool ShouldShowBullet
    {
        // Outside a list item any owned run shows a bullet; inside one it needs fixed pitch, first
        // level, no NoBullet flag and not being the first run.
        get =>
            this.GetOwner() != null && (!this.GetListState().IsListItem() ||
                                    (this.GetFormatting().IsFixedPitch() && this.IsFirstLevel() && !this.Flag(LabelFlags.NoBullet) && !this.IsFirstRun()));
    }

    [ZenbeMex.XAttr.MethodHint]
    private bool IsFirstRun()
    {
        return (object) this.GetLineOwner().GetFirstRun() == this;
    }

    internal override float GetOffset(LabelSide side)
    {
        // A run with a replacement, or a raised superscript, gets no offset on either side.
        if (this.GetReplacement() != null)
            return 0.0f;
        if (this.GetFormatting().GetVerticalPosition() == VerticalPosition.Superscript && this.Flag(LabelFlags.Raised))
            return 0.0f;
        float offset = 0.0f;
        bool isListItem = this.GetListState().IsListItem();
        bool isPlain = !isListItem;
        switch (side)
        {
            case LabelSide.Before:
                // A quarter of BaseWidth, 3 for a BaseWidth of 12, for plain runs or unflagged
                // first-level ones.
                if (isPlain || (this.IsFirstLevel() && !this.Flag(LabelFlags.NoBullet | LabelFlags.NoIndent)))
                    offset = this.BaseWidth / 4f;
                break;
            case LabelSide.After:
                // Bulleted list items in a non-East-Asian font get 0; otherwise plain or
                // first-level runs get BaseWidth scaled by CharMapper.
                if (!(this.GetListState().IsBulleted() && this.GetListState().IsListItem() &&
                      !this.GetFormatting().GetFontInfo().GetFontFlags().IsEastAsian()) &&
                    (isPlain || this.IsFirstLevel()))
                    offset = CharMapper.ScaleWidth(this.BaseWidth, this.GetFormatting().GetFontInfo(), isListItem && !this.GetFormatting().IsFixedPitch());
                break;
        }

        return offset;
    }

    internal float GetIndentOffset(LabelSide side)
    {
        // Only the Before side can be non-zero, at half of BaseWidth: 6 for 12.
        if (this.GetReplacement() != null || this.Flag(LabelFlags.Raised) || side == LabelSide.After) return 0.0f;
        float offset = 0.0f;
        if (!this.GetListState().IsListItem() || (this.IsFirstLevel() && !this.Flag(LabelFlags.NoBullet | LabelFlags.NoIndent)))
            offset = this.BaseWidth / 2f;
        return offset;
    }

    [ZenbeMex.XAttr.MethodHint]
    internal bool IsFirstLevel()
    {
        // First level means a depth of exactly 1 without the Continuation flag.
        if (this.Depth == 1)
            return !this.Flag(LabelFlags.Continuation);
        return false;
    }

    [ZenbeMex.XAttr.MethodHint]
    private bool IsMarked()
    {
        // The last run is never marked.
        if (this.IsLast()) return false;
        return this.Flag(LabelFlags.Marked);
    }

    internal override bool IsFlat => !this.IsMeasured();

    internal override UnicodeScript Script => UnicodeScript.Common;
}
