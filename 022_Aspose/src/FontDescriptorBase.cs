/*
 * Holds the metrics and naming of a font for export. Create picks a derived writer from the font
 * kind. The getters scale font units to thousandths of an em, and the display name joins an
 * optional prefix, a family name and a suffix for styles the font lacks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

internal abstract class FontDescriptorBase : AdjustmentLayerBase
{
    private FontStyle requestedStyle;
    protected FontInfo fontInfo;
    private ExportSettingsKind fontKind;
    protected string displayName;
    protected bool flagged;

    protected FontDescriptorBase(RenderContext3 context, FontStyle style, FontInfo info, ExportSettingsKind kind)
        : base(context)
    {
        requestedStyle = style;
        fontInfo = info;
        fontKind = kind;
        // Runs after the three fields are set because it reads them; flagged still holds its
        // default false here, so the base version adds the prefix.
        displayName = BuildDisplayName();
    }

    [AutoporterFlag(true)]
    public virtual void Serialize(Stream stream)
    {
    }

    public static FontDescriptorBase Create(RenderContext3 context, FontStyle style, FontInfo info, ExportSettingsKind kind, clb options)
    {
        // Type3 goes to TextFormatWriter without options, and any kind outside the four listed
        // throws.
        switch (kind)
        {
            case ExportSettingsKind.TrueType:
            case ExportSettingsKind.Type1:
            case ExportSettingsKind.Cff:
                return new FontStyleWriter(context, style, info, kind, options);
            case ExportSettingsKind.Type3:
                return new TextFormatWriter(context, style, info, kind);
            default:
                throw new InvalidOperationException("Unsupported font kind.");
        }
    }

    protected int ToThousandths(int value)
    {
        // Integer division truncates: with 2048 units per em, 1638 becomes 1638000 / 2048 = 799.
        return value * 1000 / fontInfo.GetUnitsPerEm();
    }

    public bool NeedsSyntheticItalic()
    {
        return (requestedStyle & FontStyle.Italic) != 0 && (fontInfo.GetStyle() & FontStyle.Italic) == 0;
    }

    public bool NeedsSyntheticBold()
    {
        return (requestedStyle & FontStyle.Bold) != 0 && (fontInfo.GetStyle() & FontStyle.Bold) == 0;
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public int GetDescentOffset()
    {
        // The sign is inverted, so a descent of 400 at 1000 units per em yields -400.
        return -ToThousandths(fontInfo.GetDescent());
    }

    public int GetAscentOffset()
    {
        return ToThousandths(fontInfo.GetAscent());
    }

    public int GetLineGap()
    {
        return ToThousandths(fontInfo.GetThreshold());
    }

    public int GetStyleFlags()
    {
        int flags = 0;
        // Bit 32 is always set, and italic and bold add 64 and 262144, so a bold italic font gives
        // 262240.
        flags |= 32;
        flags |= (fontInfo.GetStyle() & FontStyle.Italic) != 0 ? 64 : 0;
        flags |= (fontInfo.GetStyle() & FontStyle.Bold) != 0 ? 262144 : 0;
        return flags;
    }

    public RectangleF GetBoundsF()
    {
        // Tracking and stretch give the origin; width and height are bias minus tracking and skew
        // minus stretch, each scaled separately.
        return new RectangleF(
            ToThousandths(fontInfo.GetTracking()),
            ToThousandths(fontInfo.GetStretch()),
            ToThousandths(fontInfo.GetBias() - fontInfo.GetTracking()),
            ToThousandths(fontInfo.GetSkew() - fontInfo.GetStretch()));
    }

    public float GetEmSize()
    {
        return fontInfo.GetScale();
    }

    internal override clf GetKind()
    {
        return clf.Font;
    }

    internal ExportSettingsKind GetFontKind()
    {
        return fontKind;
    }

    internal bool IsFlagged()
    {
        return flagged;
    }

    internal void SetFlagged(bool value)
    {
        flagged = value;
    }

    protected string GetFamilyOrFallback()
    {
        string name = fontInfo.GetComment();
        if (name == null)
        {
            // Without a comment, the label is used with its spaces turned into hyphens.
            name = fontInfo.GetLabel().Replace(" ", "-");
        }

        return name;
    }

    protected virtual string BuildDisplayName()
    {
        StringBuilder builder = new StringBuilder();
        if (!IsFlagged())
        {
            builder.Append(description);
            builder.Append('+');
        }

        builder.Append(GetFamilyOrFallback());
        if (NeedsSyntheticBold() && NeedsSyntheticItalic())
        {
            builder.Append(",BoldItalic");
        }
        else if (NeedsSyntheticBold())
        {
            builder.Append(",Bold");
        }
        else if (NeedsSyntheticItalic())
        {
            builder.Append(",Italic");
        }

        // All remaining spaces, including any in the prefix or the comment, are removed. For
        // example, a label 'Sans Serif' with bold requested on a regular font ends as prefix, '+',
        // 'Sans-Serif,Bold'.
        return builder.Replace(" ", string.Empty).ToString();
    }
}
