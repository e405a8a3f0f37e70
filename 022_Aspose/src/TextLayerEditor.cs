/*
 * Reads and edits a text layer's type-tool data: font, color and text are read from the first
 * entries of the resource, and UpdateText moves the layer, sets its name, color, size and text
 * together. Text is stored as an array of line entries holding one character each, written by
 * Write and read back by Read.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class TextLayerEditor : TextLayerBase
{
    private TypeToolInfoResource textData;

    public TextLayerEditor(Layer layer, PsdLayerDocument psdImage, TypeToolInfoResource textData)
        : base(layer, psdImage)
    {
        this.textData = textData;
    }

    public override Font Font
    {
        get
        {
            Font font = null;
            // The font exists only when there is at least one font and one style; its size is the
            // first style's MarkValue.
            if (this.textData.Fonts.Length > 0 && this.textData.Styles.Length > 0)
            {
                font = new Font(this.textData.Fonts[0].FontName, (float)this.textData.Styles[0].MarkValue);
            }
            return font;
        }
    }

    public override Color TextColor
    {
        get
        {
            return Color.FromArgb(textData.AComponent, textData.RComponent, textData.GComponent, textData.BComponent);
        }
    }

    public override string InnerText
    {
        get { return this.Read(); }
    }

    public override void SetInnerText(string value)
    {
        this.Write(value);
    }

    public override string Text
    {
        get { return this.Read(); }
    }

    internal override StringFormat GetStringFormat()
    {
        return null;
    }

    public override void UpdateText(string text, Point point, float size, Color color)
    {
        ExportScopeFactory.adox(23681);
        // A point of (-1,-1) means keep the position, and a point equal to the current top-left
        // causes no move either.
        bool shouldResetBounds = !(point.X == -1 && point.Y == -1) && (point.Y != GetLayer().Top || point.X != GetLayer().Left);
        if (shouldResetBounds)
        {
            int layerHeight = GetLayer().Height;
            int layerWidth = GetLayer().Width;
            GetLayer().Top = point.Y;
            GetLayer().Left = point.X;
            // The layer moves but keeps its size: a 100x50 layer moved to (30,40) gets Bottom 90
            // and Right 130.
            GetLayer().Bottom = GetLayer().Top + layerHeight;
            GetLayer().Right = GetLayer().Left + layerWidth;
            if (this.textData != null)
            {
                // Entries 4 and 5 of the transform matrix are kept equal to the new left and top.
                this.textData.TransformMatrix[4] = Convert.ToDouble(GetLayer().Left);
                this.textData.TransformMatrix[5] = Convert.ToDouble(GetLayer().Top);
            }
        }

        SetLayerName(text);
        this.textData.RComponent = color.R;
        this.textData.GComponent = color.G;
        this.textData.BComponent = color.B;
        this.textData.AComponent = color.A;
        if (this.textData.Styles.Length > 0)
        {
            // The size is cut to a short, so 12.7 becomes 12.
            this.textData.Styles[0].MarkValue = (short)size;
        }
        Write(text);

        GetLayer().jli(true);
    }

    private string Read()
    {
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
        // Only the first LineCount entries are read, so that count sets how many characters are
        // returned.
        int lineCount = textData.LineCount;
        for (int i = 0; i < lineCount; i++)
        {
            strBuilder.Append(this.textData.Lines[i].Char);
        }
        return strBuilder.ToString();
    }

    private void Write(string text)
    {
        int length = text.Length;
        // The whole array is replaced with one entry per character, and an empty string gives an
        // empty array.
        TypeToolLineInfo[] lines = new TypeToolLineInfo[length];
        for (int i = 0; i < length; i++)
        {
            TypeToolLineInfo line = new TypeToolLineInfo();
            line.Char = text[i];
            lines[i] = line;
        }
        this.textData.Lines = lines;
    }
}
