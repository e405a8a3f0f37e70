/// <summary>
/// A settings object holding a font ConfigNode, an index, prefix, suffix and note strings, a
/// Transform2D style and a title. Only font, Index, Style and Title carry the Serialized attribute.
/// </summary>
[Configuration(FormatKind.Xml)]
internal sealed class PageSource {
    [Serialized]
    private ConfigNode font = new ConfigNode(StringTable.GetString(1522938118), null, null);

    private int index;

    private string prefix = string.Empty;

    private string suffix = string.Empty;

    private string note = string.Empty;

    private Transform2D style;

    private string title;

    [DefaultConstructor]
    public PageSource() {
        Index = 0;
    }

    public ConfigNode GetFont() {
        return font;
    }

    [Serialized]
    public int Index {
        get => index;
        set => index = value;
    }

    /// <summary>
    /// Page height and width are static and come from XmlMetadataParser.aiss, not from any instance
    /// field.
    /// </summary>
    public static float GetPageHeight() {
        return XmlMetadataParser.aiss.Height;
    }

    public static float GetPageWidth() {
        return XmlMetadataParser.aiss.Width;
    }

    public string GetPrefix() {
        return prefix;
    }

    public void SetPrefix(string value) {
        prefix = value;
    }

    public string GetSuffix() {
        return suffix;
    }

    public void SetSuffix(string value) {
        suffix = value;
    }

    public string GetNote() {
        return note;
    }

    public void SetNote(string value) {
        note = value;
    }

    [Serialized]
    public Transform2D Style {
        get => style;
        set => style = value;
    }

    [Serialized]
    public string Title {
        get => title;
        set => title = value;
    }

    /// <summary>
    /// Measures a named child of the font node when FindChild returns one, otherwise the font node
    /// itself.
    /// </summary>
    public ImageSizeResolver ResolveFormat() {
        return (GetFont().FindChild(StringTable.GetString(1522868230)) ?? GetFont()).MeasureBounds();
    }

    /// <summary>
    /// Style, when set, and font are copied through their own Clone methods rather than shared. The
    /// strings are copied as references.
    /// </summary>
    public PageSource Clone() {
        PageSource copy = new PageSource();
        copy.SetSuffix(GetSuffix());
        copy.SetNote(GetNote());
        copy.SetPrefix(GetPrefix());
        copy.Index = Index;
        copy.Style = Style?.Clone();
        copy.font = (ConfigNode)GetFont().Clone();
        copy.Title = Title;
        return copy;
    }
}
