using System;
using System.Text;

[Category(CategoryKind.DotNet)]
internal sealed class ColorSpace : ICallback, PixelBuffer
{
    private IO header;
    private VO template;
    private FlagOption footer;
    private jO body;
    private NodeCollection items;

    public ColorSpace(IO header, FlagOption options, VO userDataContainer)
    {
        this.Header = header;
        this.Footer = options;
        this.Template = userDataContainer;

        this.Body = new jO();
        this.Items = new NodeCollection();
    }

    public ColorSpace()
        : this(new IO(), new FlagOption(), null)
    { }

    [ArrayProperty]
    public IO Header
    {
        get { return header; }
        internal set { header = value; }
    }

    [ArrayProperty]
    public VO Template
    {
        get { return template; }
        set { template = value; }
    }

    [ArrayProperty]
    public FlagOption Footer
    {
        get { return footer; }
        internal set { footer = value; }
    }

    public NamedItem2[] GetItemArray()
    {
        return this.Items.ToArray();
    }

    public int GetItemCount()
    {
        return this.Items.GetCount();
    }

    [ArrayProperty]
    internal jO Body
    {
        get { return body; }
        set { body = value; }
    }

    [ArrayProperty]
    private NodeCollection Items
    {
        get { return items; }
        set { items = value; }
    }
    public void AddItem(NamedItem2 item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815354));
        }

        if (this.ContainsItem(item.c()))
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405815347), ResourceStrings.GetString(-1405815538));
        }

        this.Items.AddOrMerge(item);
    }

    public NamedItem2 FindItem(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815531));
        }

        return this.Items.FindByName(name);
    }

    public bool ContainsItem(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815528));
        }

        return this.FindItem(name) != null;
    }

    public void RemoveItem(NamedItem2 item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815505));
        }

        this.Items.Remove(item);
    }

    public void ClearItems()
    {
        this.Items.Clear();
    }

    public string Render()
    {
        StringBuilder builder = new StringBuilder();
        if (this.Header != null)
        {
            builder.Append(this.Header.JTiFd());
            builder.Append('\n');
        }

        string fieldsString = this.Body.JTiFd();
        if (this.Template != null)
        {
            fieldsString = string.Format(this.Template.JTiFd(), fieldsString);
        }

        StringBuilder nonStandardFieldsString = new StringBuilder();
        foreach (NamedItem2 fieldInfo in Items)
        {
            nonStandardFieldsString.AppendFormat(ResourceStrings.GetString(-1405815502), (object)ResourceStrings.GetString(-1405840425), (object)fieldInfo.d(), (object)fieldInfo.t());
            nonStandardFieldsString.Append(fieldInfo.JTiFd());
            nonStandardFieldsString.AppendFormat(ResourceStrings.GetString(-1405839400), (object)ResourceStrings.GetString(-1405840425));
            nonStandardFieldsString.Append('\n');
        }

        builder.AppendFormat(fieldsString, nonStandardFieldsString);
        if (this.Footer != null)
        {
            builder.Append('\n');
            builder.Append(this.Footer.ToDisplayString());
        }

        return builder.ToString();
    }

    public override string ToString()
    {
        return Render();
    }

    internal static ColorSpace Parse(System.IO.Stream stream)
    {
        try
        {
            ChunkDecompressor reader = new ChunkDecompressor(stream);
            return reader.cPiFd();
        }
        catch (Exception ex)
        {
            Logger.TraceException(ex);
        }

        return null;
    }

    internal byte[] GetUtf8Bytes()
    {
        return System.Text.Encoding.UTF8.GetBytes(Render());
    }

    internal ColorSpace Clone()
    {
        return new ColorSpace
        {
            Header = this.Header != null ? this.Header.imo() : null,
            Footer = this.Footer != null ? this.Footer.Clone() : null as FlagOption,
            Template = this.Template != null ? (VO) ((KO) this.Template).d() : null as VO,
            Body = this.Body != null ? (jO)this.Body.d() : null,
            Items = this.Items != null ? this.Items.Clone() : null
        };
    }
}
