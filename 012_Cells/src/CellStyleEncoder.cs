/*
 * Builds a 16-byte record of kind 4106 describing a cell fill. Bytes 0-2 and 12 hold the fill RGB
 * and palette index, bytes 4-6 and 14 the font RGB and index, byte 8 a pattern code, and byte 10
 * flag bits. The constructor writes defaults, and the preset setters overwrite selected bytes.
 * SetStyle stores a CellFormat8 and recomputes the payload from it: fill color, then font color,
 * then kind, then pattern, then flag, each step able to overwrite bytes set by earlier ones.
 * IsTransparent reports whether that pass met a color or ratio it marked as transparent.
 */
using Aspose.Cells;
using System.Drawing;
using System.Web;
using Aspose.Cells.GridDesktop;

internal sealed class CellStyleEncoder : PayloadRecord
{
    /// <summary>
    /// Palette lookups used by UpdatePayload: pwg first, pwh as a second try for fills, each
    /// returning -1 when no index is found.
    /// </summary>
    private ColorDefaults colors;
    /// <summary>
    /// Set true by UpdatePayload and never reset to false by any shown code, so it stays true
    /// across later SetStyle calls.
    /// </summary>
    private bool transparent;
    private CellFormat8 style;

    internal CellStyleEncoder(ColorDefaults thmcolorcollection)
    {
        colors = thmcolorcollection;
        this.SetKind(4106);
        this.SetSize(16);
        this.payload = new byte[16];
        this.payload[0] = 255;
        this.payload[1] = 255;
        this.payload[2] = 255;
        this.payload[8] = 1;
        this.payload[10] = 1;
        this.payload[12] = 78;
        this.payload[14] = 77;
    }

    /// <summary>
    /// Zeros the fill RGB and pattern byte and puts 77 in the fill index slot, the value the font
    /// slot uses for its default.
    /// </summary>
    internal void SetEmptyFill()
    {
        this.payload[0] = 0;
        this.payload[1] = 0;
        this.payload[2] = 0;
        this.payload[8] = 0;
        this.payload[12] = 77;
    }

    internal void SetHighlightStyle()
    {
        this.payload[0] = 153;
        this.payload[1] = 153;
        this.payload[4] = 255;
        this.payload[5] = 255;
        this.payload[6] = 255;
        this.payload[12] = 24;
        this.payload[14] = 9;
    }

    internal void SetClearStyle()
    {
        this.payload[0] = 0;
        this.payload[1] = 0;
        this.payload[2] = 0;
        this.payload[10] = 1;
    }

    /// <summary>
    /// Only option 1 has an effect: it sets bit 1 of byte 10 and keeps the other bits. Any other
    /// value leaves the payload unchanged.
    /// </summary>
    internal void ApplyLevelFlag(int option)
    {
        if (option == 1)
        {
            this.payload[10] |= 2;
        }
    }

    internal CellFormat8 GetStyle()
    {
        return style;
    }

    /// <summary>
    /// Each call fully recomputes the payload. A null argument fails inside UpdatePayload, which
    /// calls methods on style.
    /// </summary>
    internal void SetStyle(CellFormat8 fillParam)
    {
        style = fillParam;
        UpdatePayload();
    }

    internal bool IsTransparent()
    {
        return transparent;
    }

    private void UpdatePayload()
    {
        bool noFill = style.GetKind() == AccessKind.None;
        Color fillColor = style.GetFillColor();
        Color fontColor = style.GetFontColor();
        double ratio = style.GetRatio();
        int index;

        // When the helper test holds for the fill color but not the font color, the fill becomes
        // white and then goes through the palette lookup below.
        if (ColorHelper.alkd(fillColor) && !ColorHelper.alkd(fontColor))
        {
            fillColor = Color.White;
        }
        // Only a ratio strictly between 0 and 1 marks transparency. Values of 0 and 1 leave the
        // flag as it was.
        if (ratio > 0 && ratio < 1d)
        {
            transparent = true;
        }
        // A palette hit writes the RGB and index and clears bit 0 of byte 10. For example, index 5
        // sets payload[12] to 5 and, being below 9, also marks transparency.
        if (!noFill && !ColorHelper.alkd(fillColor))
        {
            index = colors.pwg(fillColor);
            if (index != -1)
            {
                this.payload[0] = fillColor.R;
                this.payload[1] = fillColor.G;
                this.payload[2] = fillColor.B;
                this.payload[12] = (byte)index;
                this.payload[10] &= 254;
                if (index < 9)
                {
                    transparent = true;
                }
            }
            else
            {
                // A miss in pwg always marks transparency, even when pwh then finds an index. A
                // miss in both falls back to white with index 78.
                transparent = true;
                index = colors.pwh(fillColor);
                if (index != -1)
                {
                    this.payload[0] = fillColor.R;
                    this.payload[1] = fillColor.G;
                    this.payload[2] = fillColor.B;
                    this.payload[12] = (byte)index;
                    this.payload[10] &= 254;
                }
                else
                {
                    this.payload[0] = 255;
                    this.payload[1] = 255;
                    this.payload[2] = 255;
                    this.payload[12] = 78;
                }
            }
        }
        else
        {
            this.payload[0] = 255;
            this.payload[1] = 255;
            this.payload[2] = 255;
            this.payload[12] = 78;
        }
        // Font colors get only the pwg lookup. A miss or no fill yields black with index 77.
        if (!noFill && !ColorHelper.alkd(fontColor))
        {
            index = colors.pwg(fontColor);
            if (index != (-1))
            {
                this.payload[4] = fontColor.R;
                this.payload[5] = fontColor.G;
                this.payload[6] = fontColor.B;
                this.payload[14] = (byte)index;
                this.payload[10] &= 254;
            }
            else
            {
                transparent = true;
                this.payload[4] = 0;
                this.payload[5] = 0;
                this.payload[6] = 0;
                this.payload[14] = 77;
            }
        }
        else
        {
            this.payload[4] = 0;
            this.payload[5] = 0;
            this.payload[6] = 0;
            this.payload[14] = 77;
        }
        // The kind switch runs after the color steps, so None and Gradient overwrite byte 10 with
        // 0 and discard the bit-0 clears made above. Automatic forces byte 10 to 1. Kinds not
        // listed leave bytes 8 and 10 as they stand.
        switch (style.GetKind())
        {
            case AccessKind.None:
                this.payload[8] = 0;
                this.payload[10] = 0;
                break;
            case AccessKind.Gradient:
                this.payload[8] |= 1;
                this.payload[10] = 0;
                break;
            case AccessKind.Automatic:
                this.payload[10] = 1;
                break;
        }
        // Runs after the kind switch, so a pattern code from MapFormatCode replaces the pattern
        // byte that Gradient may have ORed.
        if (style.GetStyleObject() != null && style.GetFormat().aaam() == FillKind2.Pattern)
        {
            this.MapFormatCode();
        }
        // Applied last, so bit 1 survives the switch, which may have reset byte 10.
        if (style.IsFlagged())
        {
            this.payload[10] |= 2;
        }
    }

    /// <summary>
    /// Repeats the pattern guard, so a direct call with no style object or a non-pattern fill
    /// leaves byte 8 unchanged. The switch groups several format codes onto one byte value: for
    /// example, Code13 writes 4, while Code5, Code6 and Code31 all write 16. Codes not listed here
    /// keep whatever byte 8 already held.
    /// </summary>
    internal void MapFormatCode()
    {
        if (style.GetStyleObject() != null && style.GetFormat().aaam() == FillKind2.Pattern)
        {
            switch (style.GetFormat().aabd())
            {
                case FormatCode2.Code2:
                case FormatCode2.Code3:
                    this.payload[8] = 18;
                    break;
                case FormatCode2.Code4:
                case FormatCode2.Code30:
                case FormatCode2.Code40:
                    this.payload[8] = 17;
                    break;
                case FormatCode2.Code13:
                    this.payload[8] = 4;
                    break;
                case FormatCode2.Code5:
                case FormatCode2.Code6:
                case FormatCode2.Code31:
                    this.payload[8] = 16;
                    break;
                case FormatCode2.Code7:
                    this.payload[8] = 2;
                    break;
                case FormatCode2.Code8:
                case FormatCode2.Code9:
                case FormatCode2.Code10:
                case FormatCode2.Code11:
                case FormatCode2.Code12:
                    this.payload[8] = 3;
                    break;
                case FormatCode2.Code14:
                case FormatCode2.Code26:
                case FormatCode2.Code32:
                case FormatCode2.Code33:
                case FormatCode2.Code34:
                case FormatCode2.Code39:
                case FormatCode2.Code41:
                case FormatCode2.Code48:
                    this.payload[8] = 13;
                    break;
                case FormatCode2.Code15:
                case FormatCode2.Code27:
                case FormatCode2.Code36:
                case FormatCode2.Code38:
                    this.payload[8] = 14;
                    break;
                case FormatCode2.Code16:
                case FormatCode2.Code18:
                    this.payload[8] = 7;
                    break;
                case FormatCode2.Code17:
                case FormatCode2.Code19:
                    this.payload[8] = 8;
                    break;
                case FormatCode2.Code20:
                case FormatCode2.Code22:
                case FormatCode2.Code28:
                    this.payload[8] = 12;
                    break;
                case FormatCode2.Code21:
                case FormatCode2.Code23:
                case FormatCode2.Code29:
                    this.payload[8] = 11;
                    break;
                case FormatCode2.Code24:
                    this.payload[8] = 6;
                    break;
                case FormatCode2.Code25:
                    this.payload[8] = 5;
                    break;
                case FormatCode2.Code35:
                case FormatCode2.Code44:
                case FormatCode2.Code45:
                    this.payload[8] = 15;
                    break;
                case FormatCode2.Code37:
                case FormatCode2.Code43:
                case FormatCode2.Code46:
                case FormatCode2.Code47:
                case FormatCode2.Code49:
                    this.payload[8] = 9;
                    break;
                case FormatCode2.Code42:
                    this.payload[8] = 10;
                    break;
            }
        }
    }
}
