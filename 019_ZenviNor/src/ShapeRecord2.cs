/*
 * Holds a color setting made of an index and three float components, parsed from comma-separated
 * text and applied to the document body's transform in Accept. Every field starts at -1, which
 * every check reads as unset, so the fields that were parsed decide the path. With all four set,
 * the floats are copied as red, green and blue along with the index. With an index alone, its
 * color is looked up in a palette picked by the current palette's color count. With no index, a
 * default palette is installed on both the transform and the line cap.
 */
using System.Text;

internal sealed class ShapeRecord2 : NumericFormatBase
{
    internal int kind = -1;

    internal float horizontal = -1f;

    internal float vertical = -1f;

    internal float depth = -1f;

    public override string GetName()
    {
        return "APPID_CONTROL";
    }

    public int GetKind()
    {
        return kind;
    }

    public void SetKind(int value)
    {
        kind = value;
    }

    public float GetHorizontal()
    {
        return horizontal;
    }

    public void SetHorizontal(float value)
    {
        horizontal = value;
    }

    public float GetVertical()
    {
        return vertical;
    }

    public void SetVertical(float value)
    {
        vertical = value;
    }

    public float GetDepth()
    {
        return depth;
    }

    public void SetDepth(float value)
    {
        depth = value;
    }

    /// <summary>
    /// Skips the first two characters and reads up to four comma-separated values in order: the
    /// first as an int and the rest as floats with DefaultFormat. Missing trailing values stay -1,
    /// and the method always returns 0.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ",");
            if (tokenizer.HasMoreTokens())
            {
                kind = int.Parse(tokenizer.NextToken());
            }
            if (tokenizer.HasMoreTokens())
            {
                horizontal = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
            if (tokenizer.HasMoreTokens())
            {
                vertical = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
            if (tokenizer.HasMoreTokens())
            {
                depth = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // A parsed value of exactly -1 counts as unset here.
        if (kind > -1 && horizontal > -1f && vertical > -1f && depth > -1f)
        {
            state.GetBody().GetTransform()
                .SetRed(horizontal);
            state.GetBody().GetTransform()
                .SetGreen(vertical);
            state.GetBody().GetTransform()
                .SetBlue(depth);
            state.GetBody().GetTransform()
                .SetColorIndex(kind);
            return;
        }
        if (kind > -1)
        {
            ColorTableBase palette = null;
            // Count 1 selects ColorPalette3, count 2 selects IndexedColorPalette and any other
            // count selects StandardPalette; a null color leaves the transform untouched.
            switch (state.GetBody().GetTransform()
                        .GetPalette().GetColorCount())
            {
                case 1:
                    palette = new ColorPalette3();
                    break;
                case 2:
                    palette = new IndexedColorPalette();
                    break;
                default:
                    palette = new StandardPalette();
                    break;
            }
            Color5 color = palette.GetColor(kind);
            if (color != null)
            {
                state.GetBody().GetTransform()
                    .SetRed(color.GetRed());
                state.GetBody().GetTransform()
                    .SetGreen(color.GetGreen());
                state.GetBody().GetTransform()
                    .SetBlue(color.GetBlue());
                state.GetBody().GetTransform()
                    .SetColorIndex(kind);
            }
        }
        else
        {
            ColorTableBase defaultPalette = null;
            // Here count 2 selects ColorPalette3, count 4 selects IndexedColorPalette and any
            // other count selects StandardPalette, and one instance is shared by the transform and
            // the line cap.
            switch (state.GetBody().GetTransform()
                        .GetPalette().GetColorCount())
            {
                case 2:
                    defaultPalette = new ColorPalette3();
                    break;
                case 4:
                    defaultPalette = new IndexedColorPalette();
                    break;
                default:
                    defaultPalette = new StandardPalette();
                    break;
            }
            state.GetBody().GetTransform()
                .SetPalette(defaultPalette);
            state.GetBody().GetLineCap()
                .SetPalette(defaultPalette);
        }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder("APPID_CONTROL");
        // The index follows the name with no comma, while each later set value gets one, so kind 3
        // with horizontal 2 gives "APPID_CONTROL3,2;".
        if (kind > -1)
        {
            stringBuilder.Append(kind);
        }
        if (horizontal > -1f)
        {
            stringBuilder.Append(',');
            stringBuilder.Append(horizontal);
        }
        if (vertical > -1f)
        {
            stringBuilder.Append(',');
            stringBuilder.Append(vertical);
        }
        if (depth > -1f)
        {
            stringBuilder.Append(',');
            stringBuilder.Append(depth);
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
