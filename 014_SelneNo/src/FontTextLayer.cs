/*
 * Presents a text layer whose font, color and characters live in a shared CmxFileHeader2 rather
 * than in the layer itself. Font comes from the first layer entry's name and the first style's
 * size, and the text is rebuilt from the header's per-character tags. DrawText is the writing
 * path: it can move the layer while keeping its size, then stores text, color, font size and tags
 * in the header and marks the layer modified.
 */
using System;
using System.Text;
using SelneNo;

[Tag]
internal sealed class FontTextLayer : TextLayerBase
{
    private CmxFileHeader2 textHeader;

    public FontTextLayer(PsdLayer layer, PsdLayerInfo layerInfo, CmxFileHeader2 header) : base(layer, layerInfo)
    {
        textHeader = header;
    }

    public override Font Font
    {
        get
        {
            Font font = null;
            // Both arrays must be non-empty, otherwise null is returned.
            if (textHeader.Layers.Length != 0)
            {
                if (textHeader.Styles.Length != 0)
                {
                    font = new Font(textHeader.Layers[0].GetFontName(), textHeader.Styles[0].GetFontSize());
                }
            }

            return font;
        }
    }

    public override Color TextColor
    {
        get
        {
            // Channels are read from the margin fields in the same mapping DrawText writes them:
            // MarginBottom as alpha, MarginLeft red, MarginTop green, MarginRight blue.
            return Color.FromArgb(textHeader.MarginBottom, textHeader.MarginLeft, textHeader.MarginTop, textHeader.MarginRight);
        }
    }

    public override string InnerText
    {
        get { return GetTextFromTags(); }
        set { SetTags(value); }
    }

    public override string Text
    {
        get { return GetTextFromTags(); }
    }

    internal override StringFormat CreateStringFormat()
    {
        return null;
    }

    public override void DrawText(string text, Point position, float fontSize, Color color)
    {
        int height, width;
        // A position of (-1, -1) means keep the current place, and an unchanged top-left also
        // skips the move.
        if (!(position.X == -1 && position.Y == -1) && (position.Y != Layer.GetTop() || position.X != Layer.GetLeft()))
        {
            // Size is saved before the move so bottom and right are recomputed from it; moving
            // (10, 10) with width 50 to (30, 20) gives right 80.
            height = Layer.Height;
            width = Layer.Width;
            Layer.SetTop(position.Y);
            Layer.SetLeft(position.X);
            Layer.SetBottom(Layer.GetTop() + height);
            Layer.SetRight(Layer.GetLeft() + width);
            if (textHeader != null)
            {
                // Elements 4 and 5 of the transform hold the translation and follow the new
                // top-left.
                textHeader.Transform[4] = Convert.ToDouble(Layer.GetLeft());
                textHeader.Transform[5] = Convert.ToDouble(Layer.GetTop());
            }
        }

        SetLuniText(text);
        textHeader.MarginLeft = color.R;
        textHeader.MarginTop = color.G;
        textHeader.MarginRight = color.B;
        textHeader.MarginBottom = color.A;
        if (textHeader.Styles.Length != 0)
        {
            // The float size is truncated by the cast, so 12.7 becomes 12.
            textHeader.Styles[0].SetFontSize((short)fontSize);
        }

        SetTags(text);
        TextLayer textLayer = Layer as TextLayer;
        Layer.SetModified(true);
        // The cached layer is dropped so the previous rendering is not reused after these changes.
        if (textLayer != null && textLayer.LayerCache != null)
        {
            textLayer.LayerCache = null;
        }
    }

    private string GetTextFromTags()
    {
        StringBuilder builder = new StringBuilder();
        // Only the first GetTagCount tags are read, one character each.
        for (int count = textHeader.GetTagCount(), index = 0; index < count; index++)
        {
            builder.Append(textHeader.Tags[index].GetCharacter());
        }

        return builder.ToString();
    }

    private void SetTags(string text)
    {
        // A null text throws here. An empty one leaves an empty tag array, and every call replaces
        // the whole array.
        int length = text.Length;
        CharacterRecord[] tags = new CharacterRecord[length];
        for (int index = 0; index < length; index++)
        {
            CharacterRecord tag = new CharacterRecord();
            tag.SetCharacter(text[index]);
            tags[index] = tag;
        }

        textHeader.Tags = tags;
    }
}
