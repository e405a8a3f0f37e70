/*
 * Holds a set of print and image options as plain fields with get/set pairs, and gives the class
 * value equality. Equals requires the exact same runtime type, then compares the base values
 * through SameBaseValues and every field declared here. GetHashCode starts from the base hash and
 * folds in each field with the multiply-by-397-and-xor pattern. A new field has to be added to
 * both SameValues and GetHashCode, so that it takes part in equality and equal objects keep equal
 * hashes.
 */
using System;

internal sealed class PrintSettings : ImageOptionsBase2
{
    private GridBox layout;
    private int leftMargin;
    private int rightMargin;
    private int topMargin;
    private int bottomMargin;
    private PackedColor5 header;
    private int columns;
    private int rows;
    private AffineMatrix2 footer;
    private PackedColor5 background;
    private DibColorUsage orientation;
    private uint dpiX;
    private uint dpiY;
    private uint pageWidth;
    private uint pageHeight;
    private int copies;
    private int zoom;
    private ImageBlock style;
    internal GridBox GetLayout()
    {
        return layout;
    }

    internal void SetLayout(GridBox value)
    {
        layout = value;
    }

    internal int GetLeftMargin()
    {
        return leftMargin;
    }

    internal void SetLeftMargin(int value)
    {
        leftMargin = value;
    }

    internal int GetRightMargin()
    {
        return rightMargin;
    }

    internal void SetRightMargin(int value)
    {
        rightMargin = value;
    }

    internal int GetTopMargin()
    {
        return topMargin;
    }

    internal void SetTopMargin(int value)
    {
        topMargin = value;
    }

    internal int GetBottomMargin()
    {
        return bottomMargin;
    }

    internal void SetBottomMargin(int value)
    {
        bottomMargin = value;
    }

    internal PackedColor5 GetHeader()
    {
        return header;
    }

    internal void SetHeader(PackedColor5 value)
    {
        header = value;
    }

    internal int GetColumns()
    {
        return columns;
    }

    internal void SetColumns(int value)
    {
        columns = value;
    }

    internal int GetRows()
    {
        return rows;
    }

    internal void SetRows(int value)
    {
        rows = value;
    }

    internal AffineMatrix2 GetFooter()
    {
        return footer;
    }

    internal void SetFooter(AffineMatrix2 value)
    {
        footer = value;
    }

    internal PackedColor5 GetBackground()
    {
        return background;
    }

    internal void SetBackground(PackedColor5 value)
    {
        background = value;
    }

    internal DibColorUsage GetOrientation()
    {
        return orientation;
    }

    internal void SetOrientation(DibColorUsage value)
    {
        orientation = value;
    }

    internal uint GetDpiX()
    {
        return dpiX;
    }

    internal void SetDpiX(uint value)
    {
        dpiX = value;
    }

    internal uint GetDpiY()
    {
        return dpiY;
    }

    internal void SetDpiY(uint value)
    {
        dpiY = value;
    }

    internal uint GetPageWidth()
    {
        return pageWidth;
    }

    internal void SetPageWidth(uint value)
    {
        pageWidth = value;
    }

    internal uint GetPageHeight()
    {
        return pageHeight;
    }

    internal void SetPageHeight(uint value)
    {
        pageHeight = value;
    }

    internal int GetCopies()
    {
        return copies;
    }

    internal void SetCopies(int value)
    {
        copies = value;
    }

    internal int GetZoom()
    {
        return zoom;
    }

    internal void SetZoom(int value)
    {
        zoom = value;
    }

    internal ImageBlock GetStyle()
    {
        return style;
    }

    internal void SetStyle(ImageBlock value)
    {
        style = value;
    }

    /// <summary>
    /// Checks the base part first, then each field. Reference-typed fields go through the static
    /// object.Equals, so two nulls count as equal, while a null against a non-null does not. other
    /// must not be null; Equals rules that out before calling.
    /// </summary>
    protected bool SameValues(PrintSettings other)
    {
        if (!SameBaseValues(other))
            return false;
        if (!object.Equals(layout, other.layout))
            return false;
        return leftMargin == other.leftMargin && rightMargin == other.rightMargin && topMargin == other.topMargin && bottomMargin == other.bottomMargin && object.Equals(header, other.header) && columns == other.columns && rows == other.rows && object.Equals(footer, other.footer) && object.Equals(background, other.background) && orientation == other.orientation && dpiX == other.dpiX && dpiY == other.dpiY && pageWidth == other.pageWidth && pageHeight == other.pageHeight && copies == other.copies && zoom == other.zoom && object.Equals(style, other.style);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        // Needs an exact type match, so a PrintSettings never equals an instance of any other
        // ImageOptionsBase2 type, even when the shared values match.
        if (obj.GetType() != GetType())
            return false;
        return SameValues((PrintSettings)obj);
    }

    public override int GetHashCode()
    {
        // In an unchecked context, the C# default, the multiplications here and below wrap on
        // overflow instead of throwing.
        int hash = base.GetHashCode() * 397;
        int layoutHash = layout != null ? layout.GetHashCode() : 0;
        // Folds the fields in the same order as SameValues compares them. Each step multiplies the
        // running value by 397 and xors in the next field, and null references contribute 0. For
        // example, a base hash of 1 gives 397; xor with a layout hash of 0 leaves 397; then 397 *
        // 397 = 157609, and xor with a leftMargin of 10 gives 157603. In an unchecked context, the
        // uint fields cast to int wrap past int.MaxValue, so 4294967295 contributes -1.
        return (((((((((((((((((hash ^ layoutHash) * 397 ^ leftMargin) * 397 ^ rightMargin) * 397 ^ topMargin) * 397 ^ bottomMargin) * 397 ^ (header != null ? header.GetHashCode() : 0)) * 397 ^ columns) * 397 ^ rows) * 397 ^ (footer != null ? footer.GetHashCode() : 0)) * 397 ^ (background != null ? background.GetHashCode() : 0)) * 397 ^ (int)orientation) * 397 ^ (int)dpiX) * 397 ^ (int)dpiY) * 397 ^ (int)pageWidth) * 397 ^ (int)pageHeight) * 397 ^ copies) * 397 ^ zoom) * 397 ^ (style != null ? style.GetHashCode() : 0);
    }
}
