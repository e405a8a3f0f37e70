/*
 * Mutable record of one drawing shape's settings, layered on BorderFormatBase, with fields read
 * and written directly. The constructor sets a few explicit defaults. Every other field keeps the
 * language default: strings are null, sizes, offsets and Index are 0, and flags such as IsAnchored
 * are false.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeProperties2 : BorderFormatBase
{
    internal string ShapeId;
    internal bool IsHidden;
    internal ArrowWidth StartArrowWidth;
    internal ArrowWidth EndArrowWidth;
    internal int ZOrder;
    internal int Rotation;
    internal bool IsLocked;
    internal DashSettings Fill;
    /// <summary>
    /// A readonly reference: the ArrowSettings object is created once in the constructor, and it
    /// can be changed but not replaced.
    /// </summary>
    internal readonly ArrowSettings Arrows;
    internal int Index;
    internal string Description;
    internal string RelativeHeightFrom;
    internal string RelativeWidthFrom;
    internal string Name;
    internal string HorizontalRelativeTo;
    internal string Title;
    internal string VerticalRelativeTo;
    internal double Width;
    internal double Height;
    internal double Top;
    internal double Left;
    internal string PositionHorizontal;
    internal string PositionVertical;
    internal string PositionHorizontalAlignment;
    internal string PositionVerticalAlignment;
    internal string Href;
    internal WrapType WrapMode;
    internal WrapSide WrapSide;
    internal string Caption;
    internal string Tooltip;
    internal string Placement;
    internal string Zone;
    internal string StyleName;
    internal string Category;
    internal string Origin;
    internal string Target;
    internal string Source;
    internal string Format;
    internal string Role;
    internal string Label;
    internal string Summary;
    internal string Note;
    internal string Reference;
    internal string Footer;
    /// <summary>
    /// Defaults to true, while IsHidden defaults to false; the two are separate fields, each set on
    /// its own.
    /// </summary>
    internal bool IsVisible;
    internal string Prefix;
    internal string Suffix;
    internal string Separator;
    internal string Marker;
    internal bool IsAnchored;

    internal ShapeProperties2()
    {
        Arrows = new ArrowSettings();
        Fill = null;
        // Both relative-to anchors start from the same string-table entry.
        VerticalRelativeTo = StringTable.Get(1247021708);
        HorizontalRelativeTo = StringTable.Get(1247021708);
        IsVisible = true;
        ShapeId = null;
        IsHidden = false;
        StartArrowWidth = ArrowWidth.Medium;
        EndArrowWidth = ArrowWidth.Medium;
        ZOrder = 0;
        Rotation = 0;
        IsLocked = false;
    }

    internal bool HasCaption()
    {
        // Only null counts as no caption; an empty string counts as present.
        return Caption != null;
    }
}
