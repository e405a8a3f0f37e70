/*
 * Holds text and paragraph formatting as values in a keyed property collection addressed by
 * ChartSlot, plus a style node kept in its own field. Each typed accessor pair reads through
 * GetProperty and writes through SetProperty. The collection's parent is set to a shared default
 * set at construction and can be changed with AssignProperties or SetStyleSource. Clone makes a
 * shallow copy, then CopyPropertiesTo gives the copy its own collection, a style clone and clones
 * of the format objects it lists, so the copy does not share those objects with the original.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.XAttr;

internal sealed class TextFormat : PropertyHolderBase, IValidatable
{
    private ContainerNode style;
    /// <summary>
    /// Starts as an EmptyPropertyBag; the constructor attaches the shared Defaults as its parent.
    /// </summary>
    private INodeCollection properties = new EmptyPropertyBag();

    internal TextFormat()
    {
        properties.SetParent(Defaults);
    }

    /// <summary>
    /// Static and built once from DefaultPropertyTable's default collection.
    /// </summary>
    private static readonly ISnapshotable Defaults = new PropertyChangeSet((INodeCollection)DefaultPropertyTable.GetDefault());

    internal TextFormat Clone()
    {
        // MemberwiseClone leaves the clone pointing at this instance's collection and style, so
        // CopyPropertiesTo must run before anything is set on the clone.
        TextFormat clone = (TextFormat)MemberwiseClone();
        CopyPropertiesTo(clone);

        if (HasProperties())
            clone.TabStops = CloneProperties();

        return clone;
    }

    internal void CopyPropertiesTo(TextFormat target)
    {
        // The target's collection must be replaced first: after MemberwiseClone both instances
        // share one collection, and the SetProperty calls below would otherwise overwrite this
        // instance's values.
        target.properties = properties.Clone();
        if (style != null)
            target.style = style.Clone();

        // Each format object found is cloned, or copied for FillStyle3, into the target so the two
        // instances do not share it. Slots where FindProperty returns null keep whatever the
        // collection clone holds.
        BorderFormat border = (BorderFormat)FindProperty(ChartSlot.Border);
        if (border != null)
            target.SetProperty(ChartSlot.Border, border.Clone());

        BorderFormat outline = (BorderFormat)FindProperty(ChartSlot.Outline);
        if (outline != null)
            target.SetProperty(ChartSlot.Outline, outline.Clone());

        BorderFormat shadow = (BorderFormat)FindProperty(ChartSlot.Shadow);
        if (shadow != null)
            target.SetProperty(ChartSlot.Shadow, shadow.Clone());

        FillStyle3 frame = (FillStyle3)FindProperty(ChartSlot.Frame);
        if (frame != null)
            target.SetProperty(ChartSlot.Frame, frame.Copy());

        LineFormat language = (LineFormat)FindProperty(ChartSlot.Language);
        if (language != null)
            target.SetProperty(ChartSlot.Language, language.Clone());

        ColorConverter4 theme = (ColorConverter4)FindProperty(ChartSlot.Theme);
        if (theme != null)
            target.SetProperty(ChartSlot.Theme, theme.Clone());

        CloneableState format = (CloneableState)FindProperty(ChartSlot.AsciiFormat);
        if (format != null)
            target.SetProperty(ChartSlot.AsciiFormat, format.Clone());

        format = (CloneableState)FindProperty(ChartSlot.EastAsiaFormat);
        if (format != null)
            target.SetProperty(ChartSlot.EastAsiaFormat, format.Clone());

        format = (CloneableState)FindProperty(ChartSlot.HighAnsiFormat);
        if (format != null)
            target.SetProperty(ChartSlot.HighAnsiFormat, format.Clone());

        format = (CloneableState)FindProperty(ChartSlot.ComplexScriptFormat);
        if (format != null)
            target.SetProperty(ChartSlot.ComplexScriptFormat, format.Clone());

        BorderSettings margins = (BorderSettings)FindProperty(ChartSlot.Margins);
        if (margins != null)
            target.SetProperty(ChartSlot.Margins, margins.Clone());

        BorderSettings padding = (BorderSettings)FindProperty(ChartSlot.Padding);
        if (padding != null)
            target.SetProperty(ChartSlot.Padding, padding.Clone());

        FillStyle3 inset = (FillStyle3)FindProperty(ChartSlot.Inset);
        if (inset != null)
            target.SetProperty(ChartSlot.Inset, inset.Copy());

        LineFormat languageOverride = (LineFormat)FindProperty(ChartSlot.LanguageOverride);
        if (languageOverride != null)
            target.SetProperty(ChartSlot.LanguageOverride, languageOverride.Clone());
    }

    internal void AssignProperties(TextFormat source)
    {
        // The source's collection becomes the parent, wrapped in a PropertyChangeSet.
        properties.SetParent(new PropertyChangeSet(source.properties));
    }

    internal CloneableState GetFormatByKind(FormatKind3 kind)
    {
        switch (kind)
        {
            case FormatKind3.Ascii:
                return AsciiFormat();
            case FormatKind3.EastAsia:
                return EastAsiaFormat();
            case FormatKind3.HighAnsi:
                return HighAnsiFormat();
            case FormatKind3.ComplexScript:
                return ComplexScriptFormat();
            default:
                // Only the four script kinds are handled; any other kind throws.
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076793941));
        }
    }

    internal CloneableState GetFirstFormat()
    {
        // Checks the slots in the order Ascii, EastAsia, ComplexScript, HighAnsi and returns the
        // first one found. If none is found, AsciiFormat() reads the Ascii slot through
        // GetProperty instead.
        CloneableState ascii = (CloneableState)FindProperty(ChartSlot.AsciiFormat);
        if (ascii != null)
            return ascii;

        CloneableState eastAsia = (CloneableState)FindProperty(ChartSlot.EastAsiaFormat);
        if (eastAsia != null)
            return eastAsia;

        CloneableState complexScript = (CloneableState)FindProperty(ChartSlot.ComplexScriptFormat);
        if (complexScript != null)
            return complexScript;

        CloneableState highAnsi = (CloneableState)FindProperty(ChartSlot.HighAnsiFormat);
        if (highAnsi != null)
            return highAnsi;

        return AsciiFormat();
    }

    internal FontStyle GetFontStyle()
    {
        // Builds a System.Drawing FontStyle from four properties. For example, bold with an
        // underline style other than None gives Bold | Underline.
        FontStyle fontStyle = FontStyle.Regular;
        if (IsBold())
            fontStyle |= FontStyle.Bold;
        if (UnderlineStyle() != Underline.None)
            fontStyle |= FontStyle.Underline;
        if (IsItalic())
            fontStyle |= FontStyle.Italic;
        if (StrikeStyle() != StrikeKind.None)
            fontStyle |= FontStyle.Strikeout;
        return fontStyle;
    }

    internal void SetStyleSource(NodeReference2 node, ParagraphFormat2 format)
    {
        // StyleAdapter looks up the style for the node's style identifier and uses that style's
        // TextFormat collection as the source.
        properties.SetParent(new StyleAdapter(node, format));
    }

    internal void SetProperty(ChartSlot slot, object value)
    {
        properties.Set((int)slot, value);
    }

    internal object GetProperty(ChartSlot slot)
    {
        // GetProperty uses the collection's Get, while FindProperty uses GetDirect. The cloning
        // and first-format code treat a null from FindProperty as an unset slot.
        return properties.Get((int)slot);
    }

    internal object FindProperty(ChartSlot slot)
    {
        return properties.GetDirect((int)slot);
    }

    internal void RemoveProperty(ChartSlot slot)
    {
        properties.Remove((int)slot);
    }

    internal void ClearProperties()
    {
        properties.Clear();
    }

    internal bool HasProperty(ChartSlot slot)
    {
        return properties.Contains((int)slot);
    }

    internal bool TryApplyProperties(int[] keys)
    {
        // Passes null as the second TryApply argument.
        return properties.TryApply(keys, null);
    }

    public bool IsTrackable
    {
        // Always true.
        get { return true; }
    }

    public override LookupTable2<Extension> TabStops
    {
        // Clone also copies TabStops through CloneProperties when HasProperties is true,
        // separately from CopyPropertiesTo.
        get { return (LookupTable2<Extension>)GetProperty(ChartSlot.TabStops); }
        set { SetProperty(ChartSlot.TabStops, value); }
    }

    internal LanguageId Shading()
    {
        return (LanguageId)GetProperty(ChartSlot.Shading);
    }

    internal void Shading(LanguageId value)
    {
        SetProperty(ChartSlot.Shading, value);
    }

    internal bool IsBold()
    {
        // Value-typed getters such as this one unbox the slot's value, so it must resolve to a
        // boxed bool; a null or a differently typed value throws.
        return (bool)GetProperty(ChartSlot.Bold);
    }

    internal void IsBold(bool value)
    {
        SetProperty(ChartSlot.Bold, value);
    }

    internal double FontSize()
    {
        // Unboxes a double, so a value stored as another numeric type would throw
        // InvalidCastException.
        return (double)GetProperty(ChartSlot.FontSize);
    }

    internal void FontSize(double value)
    {
        SetProperty(ChartSlot.FontSize, value);
    }

    internal string FontName()
    {
        // Reference-type casts like this one pass a null value through, unlike the unboxing
        // getters.
        return (string)GetProperty(ChartSlot.FontName);
    }

    internal void FontName(string value)
    {
        SetProperty(ChartSlot.FontName, value);
    }

    internal CellMergeKind Color()
    {
        return (CellMergeKind)GetProperty(ChartSlot.Color);
    }

    internal void Color(CellMergeKind value)
    {
        SetProperty(ChartSlot.Color, value);
    }

    internal bool KeepWithNext()
    {
        return (bool)GetProperty(ChartSlot.KeepWithNext);
    }

    internal void KeepWithNext(bool value)
    {
        SetProperty(ChartSlot.KeepWithNext, value);
    }

    internal bool KeepTogether()
    {
        return (bool)GetProperty(ChartSlot.KeepTogether);
    }

    internal void KeepTogether(bool value)
    {
        SetProperty(ChartSlot.KeepTogether, value);
    }

    internal bool IsItalic()
    {
        return (bool)GetProperty(ChartSlot.Italic);
    }

    internal void IsItalic(bool value)
    {
        SetProperty(ChartSlot.Italic, value);
    }

    internal BorderFormat Border()
    {
        return (BorderFormat)GetProperty(ChartSlot.Border);
    }

    internal void Border(BorderFormat value)
    {
        SetProperty(ChartSlot.Border, value);
    }

    internal bool PageBreakBefore()
    {
        return (bool)GetProperty(ChartSlot.PageBreakBefore);
    }

    internal void PageBreakBefore(bool value)
    {
        SetProperty(ChartSlot.PageBreakBefore, value);
    }

    internal LanguageId SpacingBefore()
    {
        return (LanguageId)GetProperty(ChartSlot.SpacingBefore);
    }

    internal void SpacingBefore(LanguageId value)
    {
        SetProperty(ChartSlot.SpacingBefore, value);
    }

    internal bool WidowControl()
    {
        return (bool)GetProperty(ChartSlot.WidowControl);
    }

    internal void WidowControl(bool value)
    {
        SetProperty(ChartSlot.WidowControl, value);
    }

    internal bool KeepLinesTogether()
    {
        return (bool)GetProperty(ChartSlot.KeepLinesTogether);
    }

    internal void KeepLinesTogether(bool value)
    {
        SetProperty(ChartSlot.KeepLinesTogether, value);
    }

    internal bool IsVanished()
    {
        return (bool)GetProperty(ChartSlot.Vanished);
    }

    internal void IsVanished(bool value)
    {
        SetProperty(ChartSlot.Vanished, value);
    }

    internal uint Kerning()
    {
        // Unboxes to uint, so the slot must hold exactly a uint; a boxed int would throw
        // InvalidCastException.
        return (uint)GetProperty(ChartSlot.Kerning);
    }

    internal void Kerning(uint value)
    {
        SetProperty(ChartSlot.Kerning, value);
    }

    internal BorderFormat Outline()
    {
        return (BorderFormat)GetProperty(ChartSlot.Outline);
    }

    internal void Outline(BorderFormat value)
    {
        SetProperty(ChartSlot.Outline, value);
    }

    internal StrikeKind StrikeStyle()
    {
        return (StrikeKind)GetProperty(ChartSlot.StrikeStyle);
    }

    internal void StrikeStyle(StrikeKind value)
    {
        SetProperty(ChartSlot.StrikeStyle, value);
    }

    internal BorderFormat Shadow()
    {
        return (BorderFormat)GetProperty(ChartSlot.Shadow);
    }

    internal void Shadow(BorderFormat value)
    {
        SetProperty(ChartSlot.Shadow, value);
    }

    internal Underline UnderlineStyle()
    {
        return (Underline)GetProperty(ChartSlot.Underline);
    }

    internal void UnderlineStyle(Underline value)
    {
        SetProperty(ChartSlot.Underline, value);
    }

    internal FillStyle3 Frame()
    {
        return (FillStyle3)GetProperty(ChartSlot.Frame);
    }

    internal void Frame(FillStyle3 value)
    {
        SetProperty(ChartSlot.Frame, value);
    }

    internal LineFormat Language()
    {
        return (LineFormat)GetProperty(ChartSlot.Language);
    }

    internal void Language(LineFormat value)
    {
        SetProperty(ChartSlot.Language, value);
    }

    internal ColorConverter4 Theme()
    {
        return (ColorConverter4)GetProperty(ChartSlot.Theme);
    }

    internal void Theme(ColorConverter4 value)
    {
        SetProperty(ChartSlot.Theme, value);
    }

    internal CloneableState AsciiFormat()
    {
        return (CloneableState)GetProperty(ChartSlot.AsciiFormat);
    }

    internal void AsciiFormat(CloneableState value)
    {
        SetProperty(ChartSlot.AsciiFormat, value);
    }

    internal CloneableState EastAsiaFormat()
    {
        return (CloneableState)GetProperty(ChartSlot.EastAsiaFormat);
    }

    internal void EastAsiaFormat(CloneableState value)
    {
        SetProperty(ChartSlot.EastAsiaFormat, value);
    }

    internal CloneableState HighAnsiFormat()
    {
        return (CloneableState)GetProperty(ChartSlot.HighAnsiFormat);
    }

    internal void HighAnsiFormat(CloneableState value)
    {
        SetProperty(ChartSlot.HighAnsiFormat, value);
    }

    internal CloneableState ComplexScriptFormat()
    {
        return (CloneableState)GetProperty(ChartSlot.ComplexScriptFormat);
    }

    internal void ComplexScriptFormat(CloneableState value)
    {
        SetProperty(ChartSlot.ComplexScriptFormat, value);
    }

    /// <summary>
    /// The style lives in its own field rather than in the property collection, and Clone copies it
    /// through ContainerNode.Clone.
    /// </summary>
    internal ContainerNode Style()
    {
        return style;
    }

    internal void Style(ContainerNode value)
    {
        style = value;
    }

    internal BorderSettings Margins()
    {
        return (BorderSettings)GetProperty(ChartSlot.Margins);
    }

    internal void Margins(BorderSettings value)
    {
        SetProperty(ChartSlot.Margins, value);
    }

    internal BorderSettings Padding()
    {
        return (BorderSettings)GetProperty(ChartSlot.Padding);
    }

    internal void Padding(BorderSettings value)
    {
        SetProperty(ChartSlot.Padding, value);
    }

    internal FillStyle3 Inset()
    {
        return (FillStyle3)GetProperty(ChartSlot.Inset);
    }

    internal void Inset(FillStyle3 value)
    {
        SetProperty(ChartSlot.Inset, value);
    }

    internal bool IsSmallCaps()
    {
        return (bool)GetProperty(ChartSlot.SmallCaps);
    }

    internal void IsSmallCaps(bool value)
    {
        SetProperty(ChartSlot.SmallCaps, value);
    }

    internal LineFormat LanguageOverride()
    {
        return (LineFormat)GetProperty(ChartSlot.LanguageOverride);
    }

    internal void LanguageOverride(LineFormat value)
    {
        SetProperty(ChartSlot.LanguageOverride, value);
    }

    internal bool IsRightToLeft()
    {
        return (bool)GetProperty(ChartSlot.RightToLeft);
    }

    internal void IsRightToLeft(bool value)
    {
        SetProperty(ChartSlot.RightToLeft, value);
    }

    internal bool IsComplex()
    {
        return (bool)GetProperty(ChartSlot.Complex);
    }

    internal void IsComplex(bool value)
    {
        SetProperty(ChartSlot.Complex, value);
    }

    internal bool IsEmpty()
    {
        // Empty means the collection's GetCount returns zero.
        return properties.GetCount() == 0;
    }

    public int Count
    {
        [DisplayName]
        get { return properties.GetCount(); }
    }

    internal sealed class StyleAdapter : ISnapshotable
    {
        private INodeCollection source;

        public StyleAdapter(NodeReference2 node, ParagraphFormat2 format)
        {
            // Resolves the node's style identifier through the paragraph format's style lookup and
            // keeps that style's TextFormat property collection.
            source = format.GetStyle(node.GetNode().GetStyleIdentifier()).GetTextFormat().properties;
        }
    }
}
