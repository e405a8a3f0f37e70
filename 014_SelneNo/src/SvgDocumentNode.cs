/// <summary>
/// A configuration node that carries a fill mode and an outline path along with the name, parent,
/// value and properties set by its constructors. Each constructor creates a fresh empty path and
/// calls InitializeMappers, which fills the node's string lists and two default entries from the
/// string table. The path field is not serialized itself; it is stored through the OutlineData
/// property, which converts it to and from SerializablePath.
/// </summary>
[Configuration(FormatKind.Serialized)]
internal sealed class SvgDocumentNode : ConfigNode
{
    /// <summary>
    /// Serialized, and only read here, through GetContentInfo.
    /// </summary>
    [Serialized]
    private FillMode2 fillMode;
    /// <summary>
    /// Owned by the node: the OutlineData setter disposes the previous path when it replaces it.
    /// </summary>
    private global::System.Drawing.Drawing2D.GraphicsPath path;
    [DefaultConstructor]
    public SvgDocumentNode()
    {
        // The lists are set up before the path here; the order has no effect, since
        // InitializeMappers does not touch the path.
        InitializeMappers();
        path = new global::System.Drawing.Drawing2D.GraphicsPath();
    }

    public SvgDocumentNode(string name, global::System.Collections.Generic.Dictionary<string, string> properties, ConfigNode parent)
    {
        SetName(name);
        SetParent(parent);
        Properties = properties;
        path = new global::System.Drawing.Drawing2D.GraphicsPath();
        InitializeMappers();
    }

    public SvgDocumentNode(string name, string value, global::System.Collections.Generic.Dictionary<string, string> properties, ConfigNode parent)
    {
        // Value is set first; the rest matches the three-argument constructor.
        Value = value;
        SetName(name);
        SetParent(parent);
        Properties = properties;
        path = new global::System.Drawing.Drawing2D.GraphicsPath();
        InitializeMappers();
    }

    /// <summary>
    /// Replaces each list with a new one built from string table entries: five aliases, three
    /// notes, three errors, four options, ten keys and a long token list. The two default entries
    /// give different keys the same value.
    /// </summary>
    private void InitializeMappers()
    {
        Aliases = new global::System.Collections.Generic.List<string>((new string[] { StringTable.GetString(1523534458), StringTable.GetString(1523534440), StringTable.GetString(1523534405), StringTable.GetString(1523534385), StringTable.GetString(1523534382) }));
        Notes = new global::System.Collections.Generic.List<string>((new string[] { StringTable.GetString(1523534352), StringTable.GetString(1522883921), StringTable.GetString(1523534341) }));
        Errors = new global::System.Collections.Generic.List<string>((new string[] { StringTable.GetString(1523534345), StringTable.GetString(1522557552), StringTable.GetString(1523534566) }));
        Options = new global::System.Collections.Generic.List<string>((new string[] { StringTable.GetString(1522945840), StringTable.GetString(1523534557), StringTable.GetString(1523534530), StringTable.GetString(1523534515) }));
        Keys = new global::System.Collections.Generic.List<string>((new string[] { StringTable.GetString(1523534499), StringTable.GetString(1523534483), StringTable.GetString(1523534466), StringTable.GetString(1523533181), StringTable.GetString(1523533155), StringTable.GetString(1523533149), StringTable.GetString(1523533133), StringTable.GetString(1523533119), StringTable.GetString(1523533097), StringTable.GetString(1523533080) }));
        Tokens = new global::System.Collections.Generic.List<string>((new string[] { StringTable.GetString(1522947530), StringTable.GetString(1522947177), StringTable.GetString(1522937488), StringTable.GetString(1522561450), StringTable.GetString(1523533071), StringTable.GetString(1522937477), StringTable.GetString(1523536603), StringTable.GetString(1523533311), StringTable.GetString(1523533273), StringTable.GetString(1523536573), StringTable.GetString(1522936102), StringTable.GetString(1522936085), StringTable.GetString(1522936069), StringTable.GetString(1522947779), StringTable.GetString(1523533237), StringTable.GetString(1522926272), StringTable.GetString(1522562996), StringTable.GetString(1522562962), StringTable.GetString(1522690803), StringTable.GetString(1522560766), StringTable.GetString(1522560744), StringTable.GetString(1522936281), StringTable.GetString(1522938718), StringTable.GetString(1522936267), StringTable.GetString(1522936224), StringTable.GetString(1522936221), StringTable.GetString(1522936204), StringTable.GetString(1522935929), StringTable.GetString(1522561775), StringTable.GetString(1523536514), StringTable.GetString(1523533229), StringTable.GetString(1523535213), StringTable.GetString(1522935902), StringTable.GetString(1522559408), StringTable.GetString(1522560065), StringTable.GetString(1522560144), StringTable.GetString(1522560131), StringTable.GetString(1522563011), StringTable.GetString(1522947004), StringTable.GetString(1522936799), StringTable.GetString(1523533211), StringTable.GetString(1523532918), StringTable.GetString(1522561352), StringTable.GetString(1522561339), StringTable.GetString(1522690880), StringTable.GetString(1522562946), StringTable.GetString(1522562683), StringTable.GetString(1522562643), StringTable.GetString(1522562597), StringTable.GetString(1523535187), StringTable.GetString(1522562638), StringTable.GetString(1522562977), StringTable.GetString(1522561586), StringTable.GetString(1522935284), StringTable.GetString(1523532908), StringTable.GetString(1522935205), StringTable.GetString(1522935181), StringTable.GetString(1522934817), StringTable.GetString(1522945244) }));
        // Unlike the lists, Defaults is not replaced; the two entries are added to the existing
        // collection.
        Defaults.Add(StringTable.GetString(1523047070), StringTable.GetString(1522932355));
        Defaults.Add(StringTable.GetString(1523047046), StringTable.GetString(1522932355));
        return ;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override FillMode2 GetContentInfo()
    {
        return fillMode;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override global::System.Drawing.Drawing2D.GraphicsPath GetOutline()
    {
        // Returns the node's own path object, so changes made by the caller affect the stored
        // outline.
        return path;
    }

    [Serialized]
    private SerializablePath OutlineData
    {
        get
        {
            // Each read wraps the current path in a new SerializablePath.
            return new SerializablePath(path);
        }
        set
        {
            // The new path is assigned before the old one is disposed, so the field never refers
            // to a disposed path.
            global::System.Drawing.Drawing2D.GraphicsPath oldPath = path;
            path = value.ToGraphicsPath();
            oldPath?.Dispose();
            return ;
        }
    }
}
