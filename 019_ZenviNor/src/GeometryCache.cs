/*
 * Loads a binary block on demand and turns its scope tables into a cached set of mesh elements.
 * The constructor only stores the block, and CreateResult or GetStatus triggers Load. The first
 * GetStatus call then installs an EntityTypeRegistry, creates one element per key in scopes
 * through Exchange, and wraps the resulting array with the metadata in a DrawableSet. Elements are
 * cached by key, so each key is built once. Convert works separately: it inspects a block's first
 * 80-byte record to pick a reader.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed partial class GeometryCache : IResultProvider, ILayerStore, IConverter
{
    private IMetadataReader metadata;
    private IBinaryBlock block;
    private bool loaded;
    /// <summary>
    /// Set by the first successful GetStatus; after that, GetStatus returns null instead of
    /// rebuilding.
    /// </summary>
    private bool built;
    private IIgesDrawableSource2 drawableSource;
    private IMeshElement[] elementArray;
    private IPairProvider pairProvider;
    private EntityFactoryRegistry factoryRegistry;
    private Dictionary<int, ContextScope> scopes = new Dictionary<int, ContextScope>();
    private Dictionary<int, ContextScope> primaryScopes = new Dictionary<int, ContextScope>();
    private Dictionary<int, ContextScope> secondaryScopes = new Dictionary<int, ContextScope>();
    /// <summary>
    /// Cache of created elements by key. Store keeps the first element for a key and ignores later
    /// duplicates.
    /// </summary>
    private Dictionary<int, IMeshElement> elements = new Dictionary<int, IMeshElement>();

    public GeometryCache(IBinaryBlock block)
    {
        if (block == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923466975), ResourceStrings2.GetString(-923466954));
        }

        this.block = block;
    }

    public IMetadataReader CreateResult(bool force)
    {
        // When loaded is already true, no metadata is returned; only a call that performs Load
        // itself hands it back.
        if (loaded)
        {
            return null;
        }

        if (!Load(force))
        {
            return null;
        }

        return metadata;
    }

    public IIgesDrawableSource2 GetStatus()
    {
        if (!built)
        {
            bool isLoaded = loaded;
            if (!isLoaded)
            {
                isLoaded = Load(true);
            }

            if (isLoaded)
            {
                // The registry must exist before BuildElements, because Exchange creates every
                // uncached element through it.
                factoryRegistry = new EntityTypeRegistry();
                BuildElements();
                drawableSource = new DrawableSet(elementArray, metadata);
                if (drawableSource != null)
                {
                    built = true;
                    return drawableSource;
                }
            }
        }

        return null;
    }

    public IPairProvider Convert(IBinaryBlock source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923466507), ResourceStrings2.GetString(-923466502));
        }

        source.SetPosition(0L);
        // At least 160 bytes, twice the 80-byte record read below, are required; shorter blocks
        // yield null.
        if (source.GetCapacity() < 160L)
        {
            return null;
        }

        string headerString = new string(Encoding.ASCII.GetChars(source.ReadBytes(80)));
        // Index 72 is the 73rd character of the first record. Only 'S' there selects a reader;
        // 'B', 'C' and any other character yield null and leave the position at byte 80.
        switch (headerString[72])
        {
            case 'B':
                return null;
            case 'C':
                return null;
            case 'S':
                // Rewinds so the returned reader starts again from the first record.
                source.SetPosition(0L);
                return new FormatReader2(new TypedValueReader3(), new ChunkedRecordReader());
            default:
                return null;
        }
    }

    public IMeshElement Exchange(int key, IMeshElement owner, bool link)
    {
        IMeshElement element = null;
        // Negative keys share the entry of their absolute value, so -7 and 7 reach the same
        // element. In an unchecked context int.MinValue stays negative and is then not found.
        if (key < 0)
        {
            key = -key;
        }

        if (!elements.TryGetValue(key, out element))
        {
            // Needs factoryRegistry, which only GetStatus sets, and an entry for key in both
            // scopes and secondaryScopes, because the indexers throw KeyNotFoundException when it
            // is absent. The element is not cached here; this instance is handed to Create as the
            // store.
            element = factoryRegistry.Create(key, scopes[key], secondaryScopes[key], pairProvider.GetFirst(), this, metadata);
        }

        // Linking is skipped when there is no owner, as in BuildElements, or when Create returns
        // null.
        if (owner != null && element != null)
        {
            element.Link(owner, link);
        }

        return element;
    }

    public void Store(int key, IMeshElement element)
    {
        // Keys are stored as given, without the sign folding that Exchange and the finders apply.
        if (!elements.ContainsKey(key))
        {
            elements.Add(key, element);
        }
    }

    public ContextScope FindByKey(int key)
    {
        ContextScope scope = null;
        if (key < 0)
        {
            key = -key;
        }

        // Returns null for unknown keys instead of throwing. It reads primaryScopes, not the
        // scopes table that Exchange uses.
        primaryScopes.TryGetValue(key, out scope);
        return scope;
    }

    public ContextScope FindSecondaryByKey(int key)
    {
        if (key < 0)
        {
            key = -key;
        }

        ContextScope scope;
        secondaryScopes.TryGetValue(key, out scope);
        return scope;
    }

    private void BuildElements()
    {
        foreach (KeyValuePair<int, ContextScope> pair in scopes)
        {
            // Keys already cached are skipped so each element is built once.
            if (elements.ContainsKey(pair.Key))
            {
                continue;
            }

            Exchange(pair.Key, null, false);
        }

        // The array holds whatever elements contains afterwards, in dictionary enumeration order,
        // including entries added through Store during creation.
        elementArray = new IMeshElement[elements.Count];
        elements.Values.CopyTo(elementArray, 0);
    }
}
