/*
 * Base for text renderers tied to a PSD layer. The constructor stores the layer and options and
 * picks the layer's text data record out of its resources. GetText returns the subclass's
 * GetAlignment string with one trailing NUL removed, and WriteText stores text back into that
 * record padded to an even length. The DrawText overloads fill any missing origin, size or color
 * from a (-1, -1) point, the font size and GetColor before calling the abstract DrawText.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadContainers;
using System;

[LabelAttribute]
internal abstract class CadTextElement            : ITextRenderer
{
    private LayerData      options;
    private PsdLayer       container;
    private TextDataRecord header;

    [System.Runtime.CompilerServices.SpecialName]
    public abstract Font GetFont();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract Color GetColor();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract string GetAlignment();

    public abstract void Text(string C1);

    internal abstract StringFormat GetStringFormat();

    public abstract void DrawText(string text, Point origin, float size, Color color);

    public CadTextElement(PsdLayer layer, LayerData options)
    {
        this.container = layer;
        this.options = options;

        // If the layer holds several text data records the last one wins; with none, header stays
        // null and WriteText does nothing.
        foreach (ImageHeaderBase resource in layer.GetResources())
        {
            if (resource is TextDataRecord)
                this.header = (TextDataRecord)resource;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual String GetText()
    {
        // GetText takes GetAlignment as its source and cuts a single trailing '\0', so "ab\0"
        // becomes "ab"; an empty string is returned unchanged.
        String text = this.GetAlignment();
        if (text.Length > 0 && text[text.Length - 1].Equals('\0'))
        {
            text = text.Substring(0, text.Length - 1);
        }
        return text;
    }

    public LayerData Options()
    {
        return this.options;
    }

    public void Options(LayerData options)
    {
        this.options = options;
    }

    public PsdLayer Container()
    {
        return this.container;
    }

    public void Container(PsdLayer layer)
    {
        this.container = layer;
    }

    public TextDataRecord Header()
    {
        return this.header;
    }

    public void Header(TextDataRecord record)
    {
        this.header = record;
    }

    public void DrawTextLine(String text)
    {
        // Whenever the caller gives no point, a (-1, -1) origin is passed; the overloads differ
        // only in which of origin, size and color come from the caller.
        this.DrawText(text, new Point(-1, -1), this.GetFont().Size, this.GetColor());
    }

    public void DrawTextSized(String text, float size)
    {
        this.DrawText(text, new Point(-1, -1), size, this.GetColor());
    }

    public void DrawTextColored(String text, Color color)
    {
        this.DrawText(text, new Point(-1, -1), this.GetFont().Size, color);
    }

    public void DrawTextSizedColored(String text, float size, Color color)
    {
        this.DrawText(text, new Point(-1, -1), size, color);
    }

    public void DrawTextAt(String text, Point origin, float size)
    {
        this.DrawText(text, origin, size, this.GetColor());
    }

    public void DrawTextAtColored(String text, Point origin, Color color)
    {
        this.DrawText(text, origin, this.GetFont().Size, color);
    }

    public void DrawTextPoint(String text, Point origin)
    {
        this.DrawText(text, origin, this.GetFont().Size, this.GetColor());
    }

    protected void WriteText(String str)
    {
        // Without a header record the text is dropped without an error.
        if (this.Header() != null)
        {
            String temp = str;
            // Odd-length text gets a NUL appended, so "abc" is stored as "abc\0" with length 4;
            // even-length text is stored as it is.
            if (temp.Length % 2 == 1)
            {
                temp += "\0";
            }

            this.Header().SetText(temp);
        }
    }
}
