/*
 * Sets a colour table size from command text. On Accept, it installs one table shared by both the
 * shading state and the colour state.
 */
#pragma warning disable

internal sealed class PaletteWidthCommand : NumericFormatBase
{internal int width;
public PaletteWidthCommand()
    {
        width = -1;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923706219);
    }
    public int ReadWidth()
    {
        return width;
    }
    public void WriteWidth(int value)
    {
        width = value;
    }
    public override int IndexOf(string text)
    {
        // Text of two characters or fewer leaves width unchanged; longer text is parsed from its
        // third character onward.
        if (text.Length > 2)
        {
            width = int.Parse(text.Substring(2));
        }
        return 0;
    }
    public override void Accept(IDocumentState state)
    {
        ShadingState shading = state.GetBody().GetShadingState();
        if (width > -1)
        {
            int count = width;
            // Widths 0 and 1 are raised to 2, so the quantizer never receives a count below two.
            // Its range comes from the shading state's red, green and blue bounds.
            if (width < 2)
            {
                count = 2;
            }
            ColorTableBase table = ColorMapCodec.CreateQuantizer(count, shading.GetMinRed(), shading.GetMaxRed(), shading.GetMinGreen(), shading.GetMaxGreen(), shading.GetMinBlue(), shading.GetMaxBlue());
            shading.SetShape(table);
            state.GetBody().GetColorState().SetShape(table);
        }
        else
        {
            // With no width set, a copy built from the shading state replaces both tables.
            ColorTableBase copy = ColorMapCodec.CopyPalette(shading);
            shading.SetShape(copy);
            state.GetBody().GetColorState().SetShape(copy);
        }
    }
    public override string ToString()
    {
        if (width > -1)
        {
            return ResourceStrings2.GetString(-923706219) + width.ToString() + ResourceStrings2.GetString(-923309886);
        }
        return ResourceStrings2.GetString(-922800950);
    }
}
