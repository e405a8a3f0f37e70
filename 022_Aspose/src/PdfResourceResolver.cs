/// <summary>
/// Builds name-keyed lookup tables from a PDF-style resource dictionary at construction and answers
/// resource requests from them. Each load step reads one sub-dictionary, resolves each entry
/// through the ResourceRegistry, and wraps the parsed object in a type-specific handler. Named
/// properties are linked to the supplied containers by object id. GetResource dispatches on
/// AiCommand. Patterns, the ProcSet array and unlinked properties are read from the dictionary on
/// each call rather than cached. The registry and containers passed in are shared with every
/// handler created here.
/// </summary>
internal sealed class PdfResourceResolver
{
    private NamedChildren resources;
    private ResourceRegistry registry;
    /// <summary>
    /// These containers are matched against property references by object id and also handed to
    /// BinarySource XObjects. Null is allowed and turns off property linking.
    /// </summary>
    private ChannelInfo4[] containers;
    /// <summary>
    /// These caches are filled only by the constructor's load steps. A name with no entry,
    /// including an XObject skipped during loading, makes its getter return null.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, ColorSettingsBase> xObjects = new System.Collections.Generic.Dictionary<string, ColorSettingsBase>();
    private readonly System.Collections.Generic.Dictionary<string, ColorSpaceHandler> colorSpaces = new System.Collections.Generic.Dictionary<string, ColorSpaceHandler>();
    private readonly System.Collections.Generic.Dictionary<string, LayerSourceBinding> shadings = new System.Collections.Generic.Dictionary<string, LayerSourceBinding>();
    private readonly System.Collections.Generic.Dictionary<string, TextRunStyle> extGStates = new System.Collections.Generic.Dictionary<string, TextRunStyle>();
    private readonly System.Collections.Generic.Dictionary<string, FontBuilder> fonts = new System.Collections.Generic.Dictionary<string, FontBuilder>();
    private readonly System.Collections.Generic.Dictionary<string, ChannelInfo4> properties = new System.Collections.Generic.Dictionary<string, ChannelInfo4>();

    public PdfResourceResolver(NamedChildren resourceDictionary, ResourceRegistry registry, ChannelInfo4[] containers)
    {
        this.resources = resourceDictionary;
        this.registry = registry;
        // Set before these loads so BinarySource XObjects receive the supplied containers, and
        // before LinkProperties, which returns early when containers is null.
        this.containers = containers;
        this.LoadFonts();
        this.LoadXObjects();
        this.LoadColorSpaces();
        this.LoadShadings();
        this.LoadExtGStates();
        this.LinkProperties();
    }

    public object GetResource(string resourceName, AiCommand containerType)
    {
        switch (containerType)
        {
            case AiCommand.XObject:
                return this.GetXObject(resourceName);
            case AiCommand.ProcSet:
                return this.GetProcSet();
            case AiCommand.Font:
                return this.GetFont(resourceName);
            case AiCommand.Shading:
                return this.GetShading(resourceName);
            case AiCommand.Pattern:
                return this.GetPattern(resourceName);
            case AiCommand.ColorSpace:
                return this.GetColorSpace(resourceName);
            case AiCommand.Properties:
                // Once any property has been linked, lookups use only that table, so an unlinked
                // name returns null instead of falling back to ResolveProperty. With no linked
                // properties, every name is resolved from the dictionary.
                if (this.properties.Count > 0)
                {
                    return this.GetProperty(resourceName);
                }
                return this.ResolveProperty(resourceName);
            case AiCommand.ExtGState:
                return this.GetExtGState(resourceName);
            default:
                // Any other AiCommand value gives null.
                return null;
        }
    }

    public ColorSettingsBase GetXObject(string resourceName)
    {
        // A null name throws ArgumentNullException from the dictionary, as in the other cached
        // getters. Only GetProperty checks for null.
        if (this.xObjects.ContainsKey(resourceName))
        {
            return this.xObjects[resourceName];
        }
        return null;
    }

    public ArrayObject GetProcSet()
    {
        // Returns null when the entry is absent or is not an ArrayObject.
        if (this.resources.ContainsName(StringTable.DecodeString(2109502387)))
        {
            return this.resources.GetChild(StringTable.DecodeString(2109502387)) as ArrayObject;
        }
        return null;
    }

    public FontBuilder GetFont(string resourceName)
    {
        FontBuilder result;
        if (this.fonts.TryGetValue(resourceName, out result))
        {
            return result;
        }
        return null;
    }

    public LayerSourceBinding GetShading(string resourceName)
    {
        LayerSourceBinding result;
        if (this.shadings.TryGetValue(resourceName, out result))
        {
            return result;
        }
        return null;
    }

    public PendingEntry GetPattern(string resourceName)
    {
        // Not cached: each call walks the resource dictionary again and resolves through the
        // registry.
        return this.ResolveReference(resourceName, StringTable.DecodeString(2109502397));
    }

    public ColorSpaceHandler GetColorSpace(string resourceName)
    {
        ColorSpaceHandler result;
        if (this.colorSpaces.TryGetValue(resourceName, out result))
        {
            return result;
        }
        return null;
    }

    public ChannelInfo4 GetProperty(string resourceName)
    {
        // A null name returns null here instead of throwing.
        if (resourceName != null && this.properties.TryGetValue(resourceName, out ChannelInfo4 container))
        {
            return container;
        }
        return null;
    }

    public TextRunStyle GetExtGState(string resourceName)
    {
        TextRunStyle result;
        if (this.extGStates.TryGetValue(resourceName, out result))
        {
            return result;
        }
        return null;
    }

    private object ResolveProperty(string resourceName)
    {
        // This sub-dictionary is read without a ContainsName check, so it must exist and be a
        // NamedChildren.
        NamedChildren dictionary = this.resources.GetChild(StringTable.DecodeString(2109502383)) as NamedChildren;
        TextBase obj = dictionary.GetChild(resourceName);
        IndexPairKey reference = obj as IndexPairKey;
        NamedChildren dictionary2 = obj as NamedChildren;
        // A reference resolves through the registry to a PendingEntry. An inline dictionary is
        // returned unchanged.
        if (reference != null)
        {
            return this.registry.Resolve(reference.ToKey());
        }
        if (dictionary2 != null)
        {
            return dictionary2;
        }
        // Any other entry type throws an Exception whose message contains the entry's runtime type
        // name.
        throw new System.Exception(StringTable.DecodeString(2109502428) + obj.GetType().Name + StringTable.DecodeString(2109502460));
    }

    private PendingEntry ResolveReference(string resourceName, string resType)
    {
        IndexPairKey reference = this.FindReference(resourceName, resType);
        // Returns null when the sub-dictionary or the name is missing, or when the entry is not an
        // IndexPairKey.
        if (reference != null)
        {
            return this.registry.Resolve(reference.ToKey());
        }
        return null;
    }

    private IndexPairKey FindReference(string resourceName, string resType)
    {
        if (this.resources.ContainsName(resType))
        {
            NamedChildren dictionary = this.resources.GetChild(resType) as NamedChildren;
            if (dictionary.ContainsName(resourceName))
            {
                return dictionary.GetChild(resourceName) as IndexPairKey;
            }
        }
        return null;
    }

    private void LoadColorSpaces()
    {
        if (this.resources.ContainsName(StringTable.DecodeString(2109498543)))
        {
            NamedChildren dictionary = this.resources.GetChild(StringTable.DecodeString(2109498543)) as NamedChildren;
            for (int i = 0; i < dictionary.GetNames().Count; i++)
            {
                // Each entry must be an IndexPairKey; otherwise the as-cast gives null and ToKey
                // throws. The font, XObject, shading and ExtGState loads have the same rule.
                IndexPairKey reference = dictionary.GetChild(dictionary.GetNames()[i]) as IndexPairKey;
                PendingEntry entry = this.registry.Resolve(reference.ToKey());
                // Dictionary.Add throws ArgumentException if the same name appears twice.
                this.colorSpaces.Add(dictionary.GetNames()[i], new ColorSpaceHandler(entry.GetParsedObject(), this.registry));
            }
        }
    }

    private void LoadXObjects()
    {
        if (this.resources.ContainsName(StringTable.DecodeString(2109502233)))
        {
            NamedChildren dictionary = this.resources.GetChild(StringTable.DecodeString(2109502233)) as NamedChildren;
            for (int i = 0; i < dictionary.GetNames().Count; i++)
            {
                IndexPairKey reference = dictionary.GetChild(dictionary.GetNames()[i]) as IndexPairKey;
                PendingEntry entry = this.registry.Resolve(reference.ToKey());
                // An entry is skipped without error if its parsed object is not a GlyphTable, it
                // has no StringValueHolder subtype, or its subtype text is null.
                GlyphTable stream = entry.GetParsedObject() as GlyphTable;
                if (stream == null)
                {
                    continue;
                }
                StringValueHolder subType = stream.GetDictionary().GetChild(StringTable.DecodeString(2109502219)) as StringValueHolder;
                if (subType == null)
                {
                    continue;
                }
                string text = subType.GetText();
                if (text == null)
                {
                    continue;
                }
                ColorSettingsBase value;
                // Only three subtype strings produce a handler: ColorSourceBuilder, PrimaryWrapper
                // or BinarySource. Any other subtype is skipped and its name stays unregistered.
                if (text == StringTable.DecodeString(2109502261))
                {
                    value = new ColorSourceBuilder(stream, this.registry);
                }
                else if (text == StringTable.DecodeString(2109502241))
                {
                    value = new PrimaryWrapper(stream);
                }
                else if (text == StringTable.DecodeString(2109502294))
                {
                    // BinarySource is the only handler that receives the PendingEntry itself and
                    // the supplied containers.
                    value = new BinarySource(entry, (entry.GetParsedObject() as GlyphTable).GetDictionary(), this.registry, stream, this.containers);
                }
                else
                {
                    continue;
                }
                this.xObjects.Add(dictionary.GetNames()[i], value);
            }
        }
    }

    private void LoadFonts()
    {
        if (this.resources.ContainsName(StringTable.DecodeString(2109502301)))
        {
            NamedChildren dictionary = this.resources.GetChild(StringTable.DecodeString(2109502301)) as NamedChildren;
            for (int i = 0; i < dictionary.GetNames().Count; i++)
            {
                IndexPairKey reference = dictionary.GetChild(dictionary.GetNames()[i]) as IndexPairKey;
                PendingEntry entry = this.registry.Resolve(reference.ToKey());
                // The font handler also receives the string form of the entry's sequence value.
                this.fonts.Add(dictionary.GetNames()[i], new FontBuilder(entry.GetParsedObject(), entry.GetSequence().ToString(), this.registry));
            }
        }
    }

    private void LoadShadings()
    {
        if (this.resources.ContainsName(StringTable.DecodeString(2109502280)))
        {
            NamedChildren dictionary = this.resources.GetChild(StringTable.DecodeString(2109502280)) as NamedChildren;
            for (int i = 0; i < dictionary.GetNames().Count; i++)
            {
                IndexPairKey reference = dictionary.GetChild(dictionary.GetNames()[i]) as IndexPairKey;
                PendingEntry entry = this.registry.Resolve(reference.ToKey());
                // DecoderFactory2 chooses the LayerSourceBinding implementation from the parsed
                // object.
                this.shadings.Add(dictionary.GetNames()[i], DecoderFactory2.CreateDecoder(entry.GetParsedObject(), this.registry));
            }
        }
    }

    private void LoadExtGStates()
    {
        if (this.resources.ContainsName(StringTable.DecodeString(2109502330)))
        {
            NamedChildren dictionary = this.resources.GetChild(StringTable.DecodeString(2109502330)) as NamedChildren;
            for (int i = 0; i < dictionary.GetNames().Count; i++)
            {
                IndexPairKey reference = dictionary.GetChild(dictionary.GetNames()[i]) as IndexPairKey;
                PendingEntry entry = this.registry.Resolve(reference.ToKey());
                this.extGStates.Add(dictionary.GetNames()[i], new TextRunStyle(entry.GetParsedObject(), this.registry));
            }
        }
    }

    private void LinkProperties()
    {
        // Returns without linking when no containers were supplied.
        if (this.properties.Count > 0 || this.containers == null)
        {
            return;
        }

        // Unlike in ResolveProperty, a missing or non-dictionary sub-dictionary is tolerated here
        // and leaves the table empty.
        NamedChildren dictionary = this.resources.GetChild(StringTable.DecodeString(2109502383)) as NamedChildren;
        if (dictionary != null)
        {
            for (int i = 0; i < dictionary.GetNames().Count; i++)
            {
                string text = dictionary.GetNames()[i];
                IndexPairKey reference = dictionary.GetChild(text) as IndexPairKey;
                // Inline dictionary entries are skipped here. ResolveProperty can still return
                // them, but only while nothing at all has been linked.
                if (reference == null)
                {
                    continue;
                }
                // A linear search in which the first container whose object id equals the
                // reference's first index wins. Example: first index 12 with container ids 5, 12,
                // 12 links containers[1]. A name with no match is not added. If some other name
                // did link, GetProperty then returns null for it.
                for (int j = 0; j < this.containers.Length; j++)
                {
                    if (reference.GetFirstIndex() == this.containers[j].GetObjectId())
                    {
                        this.properties.Add(text, this.containers[j]);
                        break;
                    }
                }
            }
        }
    }
}
