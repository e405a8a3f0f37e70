/*
 * Base type for the document's objects. It links each object to its parent container and owning
 * document, and holds two internal values. It also lets callers climb the parent chain to the
 * enclosing page. Only [JsonProperty] members are serialized, and that includes the internal ones.
 */
using SelneNo.FileFormats.Cdr.Collections;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Cdr primitive.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public abstract class CdrObject : DisposableObject
{
    private CdrObjectContainer _parent;
    private CdrDocument _document;
    private bool _readWhenScan;
    private int _signature;

    /// <summary>
    /// Gets or sets the parent container.
    /// </summary>
    [JsonProperty]
    public CdrObjectContainer Parent
    {
        get => _parent;
        set => _parent = value;
    }

    /// <summary>
    /// Gets or sets the document.
    /// </summary>
    [JsonProperty]
    public CdrDocument Document
    {
        get => _document;
        set => _document = value;
    }

    [JsonProperty]
    internal bool ReadWhenScan
    {
        get => _readWhenScan;
        set => _readWhenScan = value;
    }
    [JsonProperty]
    internal int Signature
    {
        get => _signature;
        set => _signature = value;
    }

    /// <summary>
    /// Walks up Parent links recursively and returns the first ancestor that is a CdrPage, or null
    /// once it reaches an object with no parent. For example, shape, then group, then page yields
    /// the page. The argument itself is never returned, even when it is a page.
    /// </summary>
    internal static CdrPage FindOwnerPage(CdrObject cdrObject)
    {
        if (cdrObject.Parent == null)
        {
            return null;
        }
        if (cdrObject.Parent is CdrPage)
        {
            return (CdrPage)cdrObject.Parent;
        }
        else
        {
            return FindOwnerPage(cdrObject.Parent);
        }
    }

    /// <summary>
    /// Does nothing here; derived types may override it to add their own reset behavior.
    /// </summary>
    internal virtual void OnReset()
    {
    }
}
