/*
 * Table-cell formatting stored under fixed integer keys. Typed getters read through
 * GetEffectiveValue, or FetchValue for borders, shading and the preferred width in
 * TryApplyDefaultWidth, and setters write with SetValue. GetBaseDefinition hands the shared static
 * Defaults bag to the base class. Edits under a revisions view other than Original go into a
 * FormatRevision holding its own CellPropertyBag, created on first need. GetBaseProperties returns
 * that revision bag when one exists.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class CellPropertyBag : PropertyCollection, IPropertyAccess
{
    /// <summary>
    /// Filled once in the static constructor with one value for each cell key. It is read by
    /// GetBaseDefinition and GetDefaultValue.
    /// </summary>
    private static readonly CellPropertyBag Defaults;
    /// <summary>
    /// Covers only the six outer and diagonal sides. The inside keys 3200 and 3210 are absent, so
    /// ClearBorders and CopyBordersTo leave those two untouched.
    /// </summary>
    internal static readonly SortedList<BorderType, int> BorderIndexes;
    /// <summary>
    /// Lists all eight border keys, including the inside keys 3200 and 3210 that BorderIndexes
    /// lacks.
    /// </summary>
    internal static readonly int[] BorderKeys;

    static CellPropertyBag()
    {
        BorderIndexes = new SortedList<BorderType, int>();
        BorderKeys = new int[] { 3120, 3140, 3110, 3130, 3210, 3200, 3150, 3160 };

        // The defaults are width 0, preferred width Auto, no merge either way, horizontal text at
        // the top, zero margins, wrapping on, autofit and formatting lock off, empty borders and
        // shading, and nesting level 1.
        Defaults = new CellPropertyBag();
        Defaults.Add(3010, 0);
        Defaults.Add(3020, PreferredWidth.Auto);
        Defaults.Add(3030, CellMerge.None);
        Defaults.Add(3040, CellMerge.None);
        Defaults.Add(3050, TextOrientation.Horizontal);
        Defaults.Add(3060, CellVerticalAlignment.Top);
        Defaults.Add(3070, 0);
        Defaults.Add(3080, 0);
        Defaults.Add(3090, 0);
        Defaults.Add(3100, 0);
        Defaults.Add(3180, true);
        Defaults.Add(3220, false);
        Defaults.Add(3190, false);
        Defaults.Add(3110, new Border());
        Defaults.Add(3120, new Border());
        Defaults.Add(3130, new Border());
        Defaults.Add(3140, new Border());
        Defaults.Add(3150, new Border());
        Defaults.Add(3160, new Border());
        Defaults.Add(3200, new Border());
        Defaults.Add(3210, new Border());
        Defaults.Add(3170, new Shading());
        Defaults.Add(3900, 1);

        BorderIndexes.Add(BorderType.Top, 3110);
        BorderIndexes.Add(BorderType.Left, 3120);
        BorderIndexes.Add(BorderType.Bottom, 3130);
        BorderIndexes.Add(BorderType.Right, 3140);
        BorderIndexes.Add(BorderType.DiagonalDown, 3150);
        BorderIndexes.Add(BorderType.DiagonalUp, 3160);
    }

    internal void ClearBorders()
    {
        foreach (int key in BorderIndexes.Values)
            Remove(key);
    }

    /// <summary>
    /// Each border the source holds reaches the target as a new Border filled by CopyFrom, so the
    /// target never holds this bag's instance. A missing border is removed from the target, so for
    /// these six sides the target ends up matching this bag.
    /// </summary>
    internal void CopyBordersTo(CellPropertyBag target)
    {
        foreach (int key in BorderIndexes.Values)
        {
            if (Contains(key))
            {
                Border border = new Border();
                border.CopyFrom((Border)this[key]);
                target[key] = border;
            }
            else
            {
                target.Remove(key);
            }
        }
    }

    internal void ClearShading()
    {
        Remove(3170);
    }

    /// <summary>
    /// Acts only when the width is 0 or less and the cell is not a merge continuation, and returns
    /// true only then. An absolute, nonzero preferred width gives the width in twips. Anything
    /// else, including a null preferred width, gives 1440. For example, width 0 with a preferred
    /// width that is not absolute becomes 1440.
    /// </summary>
    internal bool TryApplyDefaultWidth()
    {
        PreferredWidth preferredWidth = (PreferredWidth)this.FetchValue(3020);
        if (GetWidthValue() <= 0 && !IsMerged())
        {
            if (preferredWidth != null && preferredWidth.IsAbsolute() && preferredWidth.IsNonZero())
                SetWidthValue(preferredWidth.ToTwips());
            else
                SetWidthValue(1440);

            return true;
        }

        return false;
    }

    /// <summary>
    /// The preferred width is always stored, but the concrete width changes only when it is
    /// absolute. Otherwise the old width stays.
    /// </summary>
    internal void ApplyPreferredWidth(PreferredWidth preferredWidth)
    {
        StorePreferredWidth(preferredWidth);
        if (preferredWidth.IsAbsolute())
            SetWidthValue(preferredWidth.ToTwips());
    }

    /// <summary>
    /// For the Original view the bag itself is written. Before that, CopyValue runs with the
    /// revision's properties for this key, but only when a revision exists and lacks the key.
    /// </summary>
    internal void SetValueWithRevisions(int key, object value, RevisionsView view)
    {
        if (view == RevisionsView.Original)
        {
            if (GetRevision() != null && !GetRevision().GetProperties().Contains(key))
                this.CopyValue(GetRevision().GetProperties(), key);

            this.SetValue(key, value);
            return;
        }

        // Writing a value equal to what the view already shows is a no-op, so no revision is
        // created for it.
        if (Equals(this.GetValueForView(key, view), value))
            return;

        // A revision is created lazily, with its own empty bag, an empty string and the current
        // local time. The value then goes into that revision bag, not into this one.
        if (GetRevision() == null)
            this.SetRevision(new FormatRevision(new CellPropertyBag(), string.Empty, DateTime.Now));

        GetRevision().GetProperties().SetValue(key, value);
    }

    internal int GetWidthValue()
    {
        return (int)this.GetEffectiveValue(3010);
    }

    internal void SetWidthValue(int value)
    {
        this.SetValue(3010, value);
    }

    internal PreferredWidth GetPreferredWidth()
    {
        return (PreferredWidth)this.GetEffectiveValue(3020);
    }

    internal void StorePreferredWidth(PreferredWidth value)
    {
        this.SetValue(3020, value);
    }

    internal CellMerge GetHorizontalMerge()
    {
        return (CellMerge)this.GetEffectiveValue(3040);
    }

    internal void SetHorizontalMerge(CellMerge value)
    {
        this.SetValue(3040, value);
    }

    internal CellMerge GetVerticalMerge()
    {
        return (CellMerge)this.GetEffectiveValue(3030);
    }

    internal void SetVerticalMerge(CellMerge value)
    {
        this.SetValue(3030, value);
    }

    /// <summary>
    /// Only Previous counts as merged, in either direction. None and any other value do not.
    /// </summary>
    internal bool IsMerged()
    {
        return GetHorizontalMerge() == CellMerge.Previous || GetVerticalMerge() == CellMerge.Previous;
    }

    internal TextOrientation GetTextOrientation()
    {
        return (TextOrientation)this.GetEffectiveValue(3050);
    }

    internal CellVerticalAlignment GetVerticalAlignment()
    {
        return (CellVerticalAlignment)this.GetEffectiveValue(3060);
    }

    internal void SetVerticalAlignment(CellVerticalAlignment value)
    {
        this.SetValue(3060, value);
    }

    internal bool IsWrappingEnabled()
    {
        return (bool)this.GetEffectiveValue(3180);
    }

    internal bool IsAutoFit()
    {
        return (bool)this.GetEffectiveValue(3220);
    }

    internal void SetAutoFit(bool value)
    {
        this.SetValue(3220, value);
    }

    internal bool IsFormattingLocked()
    {
        return (bool)this.GetEffectiveValue(3190);
    }

    internal int GetTopMargin()
    {
        return (int)this.GetEffectiveValue(3070);
    }

    internal void SetTopMargin(int value)
    {
        this.SetValue(3070, value);
    }

    internal int GetLeftMargin()
    {
        return (int)this.GetEffectiveValue(3080);
    }

    internal void SetLeftMargin(int value)
    {
        this.SetValue(3080, value);
    }

    internal int GetBottomMargin()
    {
        return (int)this.GetEffectiveValue(3090);
    }

    internal void SetBottomMargin(int value)
    {
        this.SetValue(3090, value);
    }

    internal int GetRightMargin()
    {
        return (int)this.GetEffectiveValue(3100);
    }

    internal void SetRightMargin(int value)
    {
        this.SetValue(3100, value);
    }

    internal Border GetTopBorder()
    {
        return (Border)this.FetchValue(3110);
    }

    internal void SetTopBorder(Border value)
    {
        this.SetValue(3110, value);
    }

    internal Border GetBottomBorder()
    {
        return (Border)this.FetchValue(3130);
    }

    internal void SetBottomBorder(Border value)
    {
        this.SetValue(3130, value);
    }

    internal Border GetLeftBorder()
    {
        return (Border)this.FetchValue(3120);
    }

    internal void SetLeftBorder(Border value)
    {
        this.SetValue(3120, value);
    }

    internal Border GetRightBorder()
    {
        return (Border)this.FetchValue(3140);
    }

    internal void SetRightBorder(Border value)
    {
        this.SetValue(3140, value);
    }

    internal Border GetDiagonalDownBorder()
    {
        return (Border)this.FetchValue(3150);
    }

    internal void SetDiagonalDownBorder(Border value)
    {
        this.SetValue(3150, value);
    }

    internal Border GetDiagonalUpBorder()
    {
        return (Border)this.FetchValue(3160);
    }

    internal void SetDiagonalUpBorder(Border value)
    {
        this.SetValue(3160, value);
    }

    internal Border GetHorizontalInsideBorder()
    {
        return (Border)this.FetchValue(3200);
    }

    internal void SetHorizontalInsideBorder(Border value)
    {
        this.SetValue(3200, value);
    }

    internal Border GetVerticalInsideBorder()
    {
        return (Border)this.FetchValue(3210);
    }

    internal void SetVerticalInsideBorder(Border value)
    {
        this.SetValue(3210, value);
    }

    internal Shading GetShading()
    {
        return (Shading)this.FetchValue(3170);
    }

    internal void SetShading(Shading value)
    {
        this.SetValue(3170, value);
    }

    /// <summary>
    /// Without a revision this bag is its own base. With one, the cast throws if the revision holds
    /// some other property type.
    /// </summary>
    internal CellPropertyBag GetBaseProperties()
    {
        if (!HasRevision())
            return this;

        return (CellPropertyBag)GetRevision().GetProperties();
    }

    internal int GetNestingLevel()
    {
        return (int)this.GetEffectiveValue(3900);
    }

    internal void SetNestingLevel(int value)
    {
        this.SetValue(3900, value);
    }

    protected override AttributeContainer GetBaseDefinition()
    {
        return Defaults;
    }

    /// <summary>
    /// Reads from the shared Defaults, never from an instance, so per-cell values cannot affect the
    /// result.
    /// </summary>
    internal static object GetDefaultValue(int key)
    {
        return Defaults.GetEffectiveValue(key);
    }

    /// <summary>
    /// The explicit IPropertyAccess members map one to one: FetchAttr to FetchValue, GetAttr to
    /// GetEffectiveValue, GetDirectAttr to GetDirectValue, SetAttr to SetValue and ClearAttrs to
    /// base.Clear.
    /// </summary>
    object IPropertyAccess.FetchAttr(int key)
    {
        return this.FetchValue(key);
    }

    object IPropertyAccess.GetAttr(int key)
    {
        return this.GetEffectiveValue(key);
    }

    object IPropertyAccess.GetDirectAttr(int key)
    {
        return GetDirectValue(key);
    }

    void IPropertyAccess.SetAttr(int key, object value)
    {
        this.SetValue(key, value);
    }

    void IPropertyAccess.ClearAttrs()
    {
        base.Clear();
    }
}
