/*
 * Gathers entries (a node handle plus an optional map), a signer name and an extensions map, then
 * builds signed content from them. BuildCore turns the entry sources and the optional extensions
 * into an AlgorithmIdentifier2. Without a key, that identifier alone is wrapped. With a key
 * resolved from a path name, the identifier is encoded into a buffer from EntryFactory. That
 * buffer is then wrapped with a certificate chain and any item structures into a payload. When a
 * key is used, SetConfig must be called before building, or the build fails with
 * ContentParseException.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ConverterBuilder
{
    private GeneralName signerName;
    private OrderedMap2 extensions;

    private List<RegistrationEntry> entries = new List<RegistrationEntry>();
    
    public ConverterBuilder()
    {
    }

    public void AddEntry(NodeHandle source)
    {
        entries.Add(new RegistrationEntry(source, null));
    }

    public void AddEntry(NodeHandle source, OrderedMap2 progress)
    {
        entries.Add(new RegistrationEntry(source, progress));
    }

    public void SetConfig(CertificateChain2 chain)
    {
        try
        {
            // A failure to build the name from the chain is rethrown as ArgumentException, with
            // the original kept as the inner exception.
            signerName = new GeneralName(4, chain);
        }
        catch (Exception ex)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077776579), ex);
        }
    }

    public void SetConfig(GeneralName name)
    {
        signerName = name;
    }

    public void SetReporter(OrderedMap2 map)
    {
        extensions = map;
    }

    private SignedContent2 BuildCore(ResourceKey2 key, CipherBase4 cipher, ContentItem2[] items, RandomSource3 random)
    {
        ValueCollection2 sources;
        try
        {
            // Only the Source of each entry goes into the identifier. The Progress map stored with
            // it is not read here.
            sources = ValueCollection2.FromCollection(entries, (RegistrationEntry entry) => entry.Source);
        }
        catch (Exception ex)
        {
            throw new ContentParseException(StringTable2.Lookup(-2077777070), ex);
        }
        AlgorithmIdentifier2 identifier = new AlgorithmIdentifier2(signerName, sources, extensions);
        BinaryPayloadWrapper payload = null;
        if (key != null)
        {
            // A signer name is needed only on the keyed path. Build() with no key accepts a null
            // signer.
            if (signerName == null)
            {
                throw new ContentParseException(StringTable2.Lookup(-2077776545));
            }
            IStreamBuffer buffer;
            try
            {
                buffer = EntryFactory.CreateBuffer(key, true, cipher, random);
            }
            catch (Exception ex)
            {
                throw new ContentParseException(StringTable2.Lookup(-2077776485) + ex, ex);
            }
            ContextRef2 content;
            try
            {
                // The using block ends before buffer.ToArray, so the sink is disposed before the
                // encoded bytes are copied out.
                using (ByteSinkStream sink = new ByteSinkStream(buffer))
                {
                    identifier.Encode(sink, StringTable2.Lookup(-2077904491));
                }
                content = new ContextRef2(buffer.ToArray());
            }
            catch (Exception ex)
            {
                throw new ContentParseException(StringTable2.Lookup(-2077777039) + ex, ex);
            }
            CertificateChain chain = new CertificateChain(key, EmptyBufferFactory.Instance);
            ArgumentList structures = null;
            ContentItem2[] array = items;
            // A null or empty item array leaves structures null, so the payload carries no
            // structure collection.
            if (!ByteArrayHelper.IsNullOrEmpty(array))
            {
                ItemList5 list = new ItemList5(items.Length);
                try
                {
                    // Each item's structure is collected in order. IOException and LayoutException
                    // become ContentParseException, and other exception types pass through
                    // unchanged.
                    for (int i = 0; i != items.Length; i++)
                    {
                        list.Add(items[i].GetStructure());
                    }
                }
                catch (IOException ex)
                {
                    throw new ContentParseException(StringTable2.Lookup(-2077777015), ex);
                }
                catch (LayoutException ex)
                {
                    throw new ContentParseException(StringTable2.Lookup(-2077776972), ex);
                }
                structures = new ValueCollection2(list);
            }
            payload = new BinaryPayloadWrapper(chain, content, structures);
        }
        // On the unkeyed path payload is still null here, so the descriptor holds only the
        // identifier.
        return new SignedContent2(new CipherDescriptor(identifier, payload));
    }

    public SignedContent2 Build()
    {
        return BuildCore(null, null, null, null);
    }

    public SignedContent2 Build(string path, CipherBase4 cipher, ContentItem2[] items)
    {
        return BuildFromPath(path, cipher, items, null);
    }

    public SignedContent2 BuildFromPath(string path, CipherBase4 cipher, ContentItem2[] items, RandomSource3 random)
    {
        if (path == null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077776943));
        }
        try
        {
            ResourceKey2 key = ObjectKeyRegistry.ResolveType(path);
            return BuildCore(key, cipher, items, random);
        }
        catch (ArgumentException)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077776450) + path);
        }
    }

    public IEnumerable<string> ListSupportedNames()
    {
        return ObjectKeyRegistry.GetNames();
    }

    /// <summary>
    /// Pairs a source handle with an optional progress map. The map is null when the one-argument
    /// AddEntry is used.
    /// </summary>
    private sealed class RegistrationEntry
    {
        internal NodeHandle Source;
        internal OrderedMap2 Progress;

        public RegistrationEntry(NodeHandle source, OrderedMap2 progress)
        {
            Source = source;
            Progress = progress;
        }
    }
}
