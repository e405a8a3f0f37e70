/*
 * Base class that holds a name matcher and a LoadContext2, and forwards each of its Get methods
 * and SetCurrentBlock to that context. SetDocument must run before any of these calls or
 * ContainsName, because they dereference Document without a null check.
 */
using System;

[Configuration(FormatKind.Dxf)]
internal abstract class ElementBase2
{
    [Serialized]
    private StringMatcherBase nameMatcher;
    /// <summary>
    /// Assigned only through SetDocument; the serialized Document property reads and writes this
    /// field.
    /// </summary>
    private LoadContext2 document;

    protected ElementBase2(StringMatcherBase entityHandler)
    {
        nameMatcher = entityHandler;
    }

    /// <summary>
    /// This constructor leaves nameMatcher null, so ContainsName fails on such an instance until a
    /// matcher is present.
    /// </summary>
    [DefaultConstructor]
    protected ElementBase2()
    {
    }

    [Serialized]
    public LoadContext2 Document
    {
        get
        {
            return document;
        }

        private set
        {
            document = value;
        }
    }

    public ImageDataLoader GetLayers()
    {
        return Document.GetOwner();
    }

    public ScopeStack GetLinetypes()
    {
        return Document.GetEventSink();
    }

    public MarkedStack GetTextStyles()
    {
        return Document.GetCache();
    }

    public ConfigStore GetViewports()
    {
        return Document.GetBuffers();
    }

    public PropertyDictionary GetUcsTable()
    {
        return Document.GetPool();
    }

    public GraphicsState GetCurrentBlock()
    {
        return Document.GetCurrentNode();
    }

    public void SetCurrentBlock(GraphicsState entity)
    {
        Document.SetCurrentNode(entity);
    }

    /// <summary>
    /// Rejects null, so once set, Document never returns to null through this method.
    /// </summary>
    public virtual void SetDocument(LoadContext2 dxfImageHandler)
    {
        if (dxfImageHandler == null)
        {
            throw new ArgumentNullException(global::StringTable.GetString(1522688137));
        }

        Document = dxfImageHandler;
    }

    public bool ContainsName(string layerName)
    {
        if (String.IsNullOrEmpty(layerName))
        {
            throw new ArgumentException(global::StringTable.GetString(1522692970));
        }

        // The matcher receives the name together with the result of GetTextStyles, which is
        // Document.GetCache().
        return nameMatcher.Matches(layerName, GetTextStyles());
    }
}
