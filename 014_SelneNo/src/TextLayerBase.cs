/*
 * Base for text layers that draw text and keep the layer's text resource in step. The constructor
 * stores the layer and its mask info and picks a DataBlock resource. The DrawText overloads fill
 * in omitted arguments and forward to the abstract four-argument DrawText. SetLuniText pads the
 * stored text with a trailing null character, and Text strips it again.
 */
using SelneNo;

[TagAttribute]
internal abstract class TextLayerBase : ITextElement
{
    public abstract Font Font { get; }

    public abstract Color TextColor { get; }

    public abstract string InnerText { get; set; }

    internal abstract StringFormat CreateStringFormat();

    public abstract void DrawText(string text, Point location, float fontSize, Color color);

    public TextLayerBase(PsdLayer layer, PsdLayerInfo layerAndMaskInfo)
    {
        this.Layer = layer;
        this.LayerAndMaskInfo = layerAndMaskInfo;
        // If several resources are DataBlocks, the last one wins; if none is, LuniResource stays
        // null.
        foreach (ResourceBase item in layer.GetResources())
        {
            if (item is DataBlock)
            {
                this.LuniResource = (DataBlock)item;
            }
        }
    }

    public virtual string Text
    {
        get
        {
            string txt = InnerText;
            // Removes only one trailing '\0', the padding SetLuniText may add; a null InnerText
            // throws.
            if (txt.Length > 0 && txt[txt.Length - 1].Equals('\0'))
            {
                txt = txt.Substring(0, txt.Length - 1);
            }
            return txt;
        }
    }

    public PsdLayerInfo LayerAndMaskInfo { get; set; }

    public PsdLayer Layer { get; set; }

    public DataBlock LuniResource { get; set; }

    public void DrawText(string text)
    {
        // An omitted location becomes (-1, -1), an omitted size comes from Font.Size, and an
        // omitted colour comes from TextColor.
        this.DrawText(text, new Point(-1, -1), this.Font.Size, this.TextColor);
    }

    public void DrawText(string text, float fontSize)
    {
        this.DrawText(text, new Point(-1, -1), fontSize, this.TextColor);
    }

    public void DrawText(string text, Color color)
    {
        this.DrawText(text, new Point(-1, -1), this.Font.Size, color);
    }

    public void DrawText(string text, float fontSize, Color color)
    {
        this.DrawText(text, new Point(-1, -1), fontSize, color);
    }

    public void DrawText(string text, Point location, float fontSize)
    {
        this.DrawText(text, location, fontSize, this.TextColor);
    }

    public void DrawText(string text, Point location, Color color)
    {
        this.DrawText(text, location, this.Font.Size, color);
    }

    public void DrawText(string text, Point location)
    {
        this.DrawText(text, location, this.Font.Size, this.TextColor);
    }

    protected void SetLuniText(string text)
    {
        if (this.LuniResource != null)
        {
            string temp = text;
            // Pads odd lengths to even: "abc" is stored as "abc\0" and "ab" stays unchanged.
            // Nothing happens without a resource, and null text throws.
            if ((temp.Length % 2) == 1)
            {
                temp = temp + '\0';
            }
            this.LuniResource.SetText(temp);
        }
    }
}
