/*
 * Parses a CMX style record by skipping fixed byte counts and reading fields, then registers
 * either an outline or a fill with data.GetOptions(). ApplyToTarget reads a marker byte: 0x91
 * leads to LoadOutline and any other value to LoadFill, which accepts solid and fountain fills.
 * Colours in both paths use ReadColor's layout. The stream position saved in _styleLoaded lets
 * LoadFill measure how far it has read into the record.
 */
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxStyleReader : PositionedRecord
{
    private long _styleLoaded;
    public override void ApplyToTarget(NestedStreamContext data)
    {
        _styleLoaded = data.GetActiveStream().Position;
        data.GetActiveStream().Seek(7, SeekOrigin.Current);
        // The stored position is the Int32 read here plus 16; for example, 200 gives 216.
        SetPosition(data.GetActiveWriter().ReadInt32() + 16);
        data.GetActiveStream().Seek(4, SeekOrigin.Current);
        if (data.GetActiveWriter().ReadByte() == 0x91)
        {
            // The outline path skips forward by the stored position minus 161, so 216 gives a skip
            // of 55 bytes.
            long pos = GetPosition() - 140;
            pos -= 21;

            data.GetActiveStream().Seek(pos, SeekOrigin.Current);
            LoadOutline(data);
        }
        else
        {
            data.GetActiveStream().Seek(57, SeekOrigin.Current);
            LoadFill(data);
        }
    }

    private void LoadOutline(NestedStreamContext data)
    {
        var outline = new CmxOutline();
        outline.LineWidth = data.GetActiveWriter().bivk();
        data.GetActiveStream().Seek(54, SeekOrigin.Current);
        outline.Color = ReadColor(data);
        data.GetActiveStream().Seek(16, SeekOrigin.Current);//skip
        // A dash count of zero or less leaves LineType and Stroke unset; otherwise that many Int16
        // dash values follow.
        int dashLength = data.GetActiveWriter().ReadInt16();
        if (dashLength > 0)
        {
            var dash = new int[dashLength];
            for (int i = 0; i < dashLength; i++)
            {
                dash[i] = data.GetActiveWriter().ReadInt16();
            }
            outline.LineType = LineTypes.Dashed;
            outline.Stroke = dash;
        }
        data.GetOptions().bnat(outline);
    }

    private void LoadFill(NestedStreamContext data)
    {
        int sFillType = data.GetActiveWriter().ReadByte();
        CmxFillStyle fill = null;

        // Fill type codes other than 1 and 2 return without registering anything.
        switch (sFillType)
        {
            case 1:
                fill = LoadSolidFill(data);
                break;

            case 2:
                fill = LoadFountainFill(data);
                break;

            default:
                return;
        }

        // The extra byte 159 bytes further on is read only when the stored position reaches past
        // it. Example: starting at 1000 and now at 1100 means 100 bytes consumed; a stored
        // position of 300 exceeds 259, so 159 bytes are skipped and the next byte goes into
        // fill.cytk.
        if (GetPosition() > data.GetActiveStream().Position - _styleLoaded + 159)
        {
            if (fill == null)
            {
                fill = new CmxFillStyle();
            }
            data.GetActiveStream().Seek(159, SeekOrigin.Current);
            fill.cytk = data.GetActiveWriter().ReadByte();
        }
        if (fill == null)
        {
            return;
        }
        data.GetOptions().bnar(fill);
    }

    private CmxFillStyle LoadSolidFill(NestedStreamContext data)
    {
        data.GetActiveStream().Seek(14, SeekOrigin.Current);
        var fill = new CmxFillStyle() { FillType = FillTypes.Uniform };
        fill.Color1 = ReadColor(data);
        return fill;
    }

    private CmxFillStyle LoadFountainFill(NestedStreamContext data)
    {
        var fountainFill = new CmxGradient();
        data.GetActiveStream().Seek(9, SeekOrigin.Current);
        // The enum value is the stored UInt16 minus 1, so a stored 1 gives 0.
        fountainFill.Type = (GradientTypes)(data.GetActiveWriter().ReadUInt16() - 1);
        fountainFill.Screen = 1;
        fountainFill.Mode = 3;
        fountainFill.RateValue = 50;
        data.GetActiveStream().Seek(26, SeekOrigin.Current);
        data.GetActiveStream().Seek(6, SeekOrigin.Current);
        int colorCount = data.GetActiveWriter().ReadInt16();
        // A stored count of 0 is treated as two colour stops.
        colorCount = colorCount == 0 ? 2 : colorCount;
        data.GetActiveStream().Seek(11, SeekOrigin.Current); //skip
        var fill = new CmxFillStyle();
        fill.FillType = FillTypes.Fountain;
        fill.Gradient = fountainFill;

        fountainFill.Colors = new CmxColor[colorCount];
        fountainFill.Offsets = new float[colorCount];
        for (int i = 0; i < colorCount; i++)
        {
            fountainFill.Colors[i] = ReadColor(data);
            data.GetActiveStream().Seek(26, SeekOrigin.Current);
            // Offsets are stored as whole percentages, so 50 becomes 0.5.
            fountainFill.Offsets[i] = (float)data.GetActiveWriter().ReadInt16() / 100;
            data.GetActiveStream().Seek(5, SeekOrigin.Current);
        }
        return fill;
    }

    private CmxColor ReadColor(NestedStreamContext data)
    {
        var color = new CmxColor();
        // Consumes 12 bytes: the model byte, seven skipped bytes, then the UInt32 value.
        color.ColorModel = GetColorType(data.GetActiveWriter().ReadByte());
        data.GetActiveStream().Seek(7/*skip*/, SeekOrigin.Current);
        color.Value = data.GetActiveWriter().ReadUInt32();
        return color;
    }

    /// <summary>
    /// Codes 3 and 17 share CMYK255, and 10 and 11 share YIQ255. Codes 12 to 16 and any unlisted
    /// code give ColorModels.Invalid.
    /// </summary>
    private static ColorModels GetColorType(int colorModelFlag)
    {
        switch (colorModelFlag)
        {
            case 1:
                return ColorModels.Pantone;
            case 2:
                return ColorModels.CMYK;
            case 3:
            case 17:
                return ColorModels.CMYK255;
            case 4:
                return ColorModels.CMY;
            case 5:
                return ColorModels.BGR;
            case 6:
                return ColorModels.HSB;
            case 7:
                return ColorModels.HLS;
            case 8:
                return ColorModels.BW;
            case 9:
                return ColorModels.Gray;
            case 10:
            case 11:
                return ColorModels.YIQ255;
            case 18:
                return ColorModels.LAB255;
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            default:
                return ColorModels.Invalid;
        }
    }
}
