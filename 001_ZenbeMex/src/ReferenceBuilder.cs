/*
 * Collects entries, each pairing an asymmetric key with a signature or key identifier and with
 * encryption and digest algorithm keys, then builds them into a container over given content. The
 * public AddEntry overloads resolve a missing encryption name from the key and digest name and
 * turn the identity into a source. They all funnel into one private AddEntry that creates a
 * ReferenceEntry. Generate clears the shared Blobs and runs the extensions, then each entry's cgaa
 * against the content. It assembles the collected sources, primary and secondary sets, optional
 * encapsulated content and the infos into an output wrapped in a container. UseLegacyMode goes to
 * the set and info encoders and chooses the encoder for encapsulated content.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class ReferenceBuilder : WriterBase
{
    /// <summary>
    /// Read during Generate, so it must be set before that call to have any effect; GetLegacyMode
    /// and SetLegacyMode read and write this same field.
    /// </summary>
    internal bool UseLegacyMode;

    /// <summary>
    /// Entries are kept in insertion order; Generate and GenerateAll both process them in that
    /// order, and neither method clears the list.
    /// </summary>
    private readonly IList<ReferenceEntry> mEntries = new List<ReferenceEntry>();

    public ReferenceBuilder()
    {
    }

    public ReferenceBuilder(RandomSource random)
        : base(random)
    {
    }

    public void AddEntry(AsymmetricKey key, DigitalSignature2 signature, string digestName)
    {
        // The encryption name comes from NameResolver2.ekkm for the key and digest name; when ekkm
        // returns null, null is passed on as the encryption name.
        AddEntry(key, signature, NameResolver2.ekkm(key, digestName)?.czgd(), digestName);
    }

    public void AddEntry(AsymmetricKey key, DigitalSignature2 signature, string encryptionName, string digestName)
    {
        // Without value collections, the signed binder is an empty PropertySetBuilder, and both
        // the unsigned binder and the base values are null.
        AddEntry(key, ToSource(signature), new ItemKey2(encryptionName), new ItemKey2(digestName), new PropertySetBuilder(), null, null);
    }

    public void AddEntry(AsymmetricKey key, byte[] keyIdentifier, string digestName)
    {
        AddEntry(key, keyIdentifier, NameResolver2.ekkm(key, digestName)?.czgd(), digestName);
    }

    public void AddEntry(AsymmetricKey key, byte[] keyIdentifier, string encryptionName, string digestName)
    {
        AddEntry(key, ToSource(keyIdentifier), new ItemKey2(encryptionName), new ItemKey2(digestName), new PropertySetBuilder(), null, null);
    }

    public void AddEntry(AsymmetricKey key, DigitalSignature2 signature, string digestName, KeyedValueCollection signedValues, KeyedValueCollection unsignedValues)
    {
        AddEntry(key, signature, NameResolver2.ekkm(key, digestName)?.czgd(), digestName, signedValues, unsignedValues);
    }

    public void AddEntry(AsymmetricKey key, DigitalSignature2 signature, string encryptionName, string digestName, KeyedValueCollection signedValues, KeyedValueCollection unsignedValues)
    {
        // The signed values are used twice: wrapped in a PropertySetBuilder and passed on
        // unchanged as base values. The unsigned values are wrapped in an sgc.
        AddEntry(key, ToSource(signature), new ItemKey2(encryptionName), new ItemKey2(digestName), new PropertySetBuilder(signedValues), new sgc(unsignedValues), signedValues);
    }

    public void AddEntry(AsymmetricKey key, byte[] keyIdentifier, string digestName, KeyedValueCollection signedValues, KeyedValueCollection unsignedValues)
    {
        AddEntry(key, keyIdentifier, NameResolver2.ekkm(key, digestName)?.czgd(), digestName, signedValues, unsignedValues);
    }

    public void AddEntry(AsymmetricKey key, byte[] keyIdentifier, string encryptionName, string digestName, KeyedValueCollection signedValues, KeyedValueCollection unsignedValues)
    {
        AddEntry(key, ToSource(keyIdentifier), new ItemKey2(encryptionName), new ItemKey2(digestName), new PropertySetBuilder(signedValues), new sgc(unsignedValues), signedValues);
    }

    public void AddEntry(AsymmetricKey key, DigitalSignature2 signature, string digestName, IPropertyBinder signedBinder, IPropertyBinder unsignedBinder)
    {
        AddEntry(key, signature, NameResolver2.ekkm(key, digestName)?.czgd(), digestName, signedBinder, unsignedBinder);
    }

    public void AddEntry(AsymmetricKey key, DigitalSignature2 signature, string encryptionName, string digestName, IPropertyBinder signedBinder, IPropertyBinder unsignedBinder)
    {
        // Binders supplied by the caller are used as they are, and no base values are passed.
        AddEntry(key, ToSource(signature), new ItemKey2(encryptionName), new ItemKey2(digestName), signedBinder, unsignedBinder, null);
    }

    public void AddEntry(AsymmetricKey key, byte[] keyIdentifier, string digestName, IPropertyBinder signedBinder, IPropertyBinder unsignedBinder)
    {
        AddEntry(key, keyIdentifier, NameResolver2.ekkm(key, digestName)?.czgd(), digestName, signedBinder, unsignedBinder);
    }

    public void AddEntry(AsymmetricKey key, byte[] keyIdentifier, string encryptionName, string digestName, IPropertyBinder signedBinder, IPropertyBinder unsignedBinder)
    {
        AddEntry(key, ToSource(keyIdentifier), new ItemKey2(encryptionName), new ItemKey2(digestName), signedBinder, unsignedBinder, null);
    }

    public void AddEntryFrom(ReferenceRecord record)
    {
        // Uses the source-based constructor, which derives the digest binding from the source's
        // state rather than from a digest name; base values are null.
        mEntries.Add(new ReferenceEntry(this, record.ddiz(), record.ddjb(), record.ddja(), record.ddjc(), null));
    }

    private void AddEntry(AsymmetricKey key, DocumentSource4 source, ItemKey2 encryptionKey, ItemKey2 digestKey, IPropertyBinder signedBinder, IPropertyBinder unsignedBinder, KeyedValueCollection baseValues)
    {
        // Context fills the entry's random source parameter.
        mEntries.Add(new ReferenceEntry(this, key, Context, source, digestKey, encryptionKey, signedBinder, unsignedBinder, baseValues));
    }

    public DocumentContainer Generate(ConnectionHandle content)
    {
        return Generate(content, false);
    }

    public DocumentContainer Generate(ConnectionHandle content, bool encapsulate)
    {
        // EykvKeyName serves as the content type.
        return Generate(EykvKeyName, content, encapsulate);
    }

    public DocumentContainer Generate(string contentType, ConnectionHandle content, bool encapsulate)
    {
        // Blobs is shared builder state, cleared here so that blobs from an earlier call do not
        // carry over.
        UniqueItemCollector collector = new UniqueItemCollector(GetPolicy());
        // The capacity allows one info per extension plus one per entry, which is the most this
        // method adds.
        List<SignatureInfo> infos = new List<SignatureInfo>(Extensions.Count + mEntries.Count);
        Blobs.Clear();
        // Extensions are handled first, so their infos come before the entries' infos in the
        // output.
        foreach (Extension extension in Extensions)
        {
            PackageLoader.dfpn(collector, extension);
            infos.Add(extension.cmlr());
        }

        ItemKey2 contentKey = new ItemKey2(contentType);
        // Any of the four caught exception types from an entry stops the whole generation with a
        // BaseException that wraps the cause; other exception types propagate unchanged.
        foreach (ReferenceEntry entry in mEntries)
        {
            try
            {
                SignatureInfo info = entry.cgaa(contentKey, content);
                collector.AddResolved(info.GetSource());
                infos.Add(info);
            }
            catch (IOException ex)
            {
                throw new BaseException(StringTable.cgza(1246066714), ex);
            }
            catch (DocumentException3 ex)
            {
                throw new BaseException(StringTable.cgza(1246066700), ex);
            }
            catch (CalcException ex)
            {
                throw new BaseException(StringTable.cgza(1246068709), ex);
            }
            catch (ConversionException2 ex)
            {
                throw new BaseException(StringTable.cgza(1246068677), ex);
            }
        }

        // Primary items are encoded with IsDirty and secondary items with IsRendering, both under
        // the legacy flag.
        AlgorithmParameters primarySet = PackageLoader.dfpo((IReadOnlyCollection<DocumentHandleBase>)PrimaryItems, IsDirty, UseLegacyMode);
        AlgorithmParameters secondarySet = PackageLoader.dfpo((IReadOnlyCollection<DocumentHandleBase>)SecondaryItems, IsRendering, UseLegacyMode);
        Asn1Factory contentData = null;
        // The content bytes are read and embedded only when encapsulating; otherwise contentData
        // stays null and the inner content source is built with a null handle.
        if (encapsulate)
        {
            try
            {
                byte[] bytes = PackageLoader.dfpn(content);
                // Legacy mode builds the value with BinaryValue's byte factory; otherwise ljp.coqa
                // builds it.
                if (UseLegacyMode)
                {
                    contentData = BinaryValue.FromBytesTrusted(bytes);
                }
                else
                {
                    contentData = ljp.coqa(bytes);
                }
            }
            catch (IOException ex)
            {
                throw new BaseException(StringTable.cgza(1246068643), ex);
            }
        }

        ContentSource2 contentSource = new ContentSource2(contentKey, (DocumentHandleBase)contentData);
        // The output combines the collected unique sources, the inner content source, both sets
        // and the infos; dfpn receives false and the legacy flag.
        FieldOutput output = new FieldOutput(collector.ToResult(GetLegacyMode()), contentSource, primarySet, secondarySet, PackageLoader.dfpn((IReadOnlyCollection<DocumentHandleBase>)infos, false, GetLegacyMode()));
        // The output is wrapped again under ContentTypes.eykw, and the returned container also
        // keeps the raw content.
        ContentSource2 outerSource = new ContentSource2(ContentTypes.eykw, (DocumentHandleBase)output);
        return new DocumentContainer(content, outerSource);
    }

    /// <summary>
    /// Builds one Extension for each existing extension and for each entry, all over a DataStore
    /// made from the given extension's cmlu() data and with null keys; no collector or sets are
    /// built here.
    /// </summary>
    public NodeSource3 GenerateAll(Extension extension)
    {
        Blobs.Clear();
        ConnectionHandle content = new DataStore(extension.cmlu());
        List<Extension> results = new List<Extension>();
        foreach (Extension existing in Extensions)
        {
            results.Add(new Extension(existing.cmlr(), (ItemKey2)null, content, (byte[])null));
        }

        foreach (ReferenceEntry entry in mEntries)
        {
            try
            {
                // Unlike Generate, this passes a null content key to cgaa.
                SignatureInfo info = entry.cgaa(null, content);
                results.Add(new Extension(info, (ItemKey2)null, content, (byte[])null));
            }
            catch (IOException ex)
            {
                throw new BaseException(StringTable.cgza(1246066714), ex);
            }
            catch (DocumentException3 ex)
            {
                throw new BaseException(StringTable.cgza(1246066700), ex);
            }
            catch (CalcException ex)
            {
                throw new BaseException(StringTable.cgza(1246068709), ex);
            }
            catch (ConversionException2 ex)
            {
                throw new BaseException(StringTable.cgza(1246068677), ex);
            }
        }

        return new NodeSource3((IEnumerable<Extension>)results);
    }

    public bool GetLegacyMode()
    {
        return UseLegacyMode;
    }

    public void SetLegacyMode(bool value)
    {
        UseLegacyMode = value;
    }

    private sealed partial class ReferenceEntry
    {
        private readonly WriterBase mOwner;

        private readonly ISourceHolder mSource;

        private readonly DocumentSource4 mContent;

        private readonly Binding mDigestBinding;

        private readonly ItemKey2 mAlgorithmKey;

        private readonly IPropertyBinder mSignedBinder;

        private readonly IPropertyBinder mUnsignedBinder;

        private readonly KeyedValueCollection mBaseValues;

        internal ReferenceEntry(WriterBase owner, AsymmetricKey key, RandomSource random, DocumentSource4 content, ItemKey2 digestKey, ItemKey2 encryptionKey, IPropertyBinder signedBinder, IPropertyBinder unsignedBinder, KeyedValueCollection baseValues)
        {
            ISourceHolder holder;
            // The encryption key is checked in three ways. A cffd key requires the zym digest. A
            // key found in ValueKind6.ckso must have no alternate key and must use zym or zyv. A
            // key in AlgorithmSpec.dnvs must not have dnvx() set and must match the digest that
            // ekko gives for it. Any other key falls through to a composite name.
            if (SettingKeys.cffd.bqoy((Asn1Object)encryptionKey))
            {
                if (!ColorModes.zym.bqoy((Asn1Object)digestKey))
                {
                    throw new BaseException(StringTable.cgza(1246067005));
                }

                holder = new ReferenceItem(new Binding(encryptionKey), key, random);
            }
            else
            {
                ValueKind6 kind;
                if (ValueKind6.ckso.TryGetValue(encryptionKey, out kind))
                {
                    if (kind.HasAlternateKey())
                    {
                        throw new BaseException(string.Format(StringTable.cgza(1246066942), kind));
                    }

                    if (!ColorModes.zym.bqoy((Asn1Object)digestKey) && !ColorModes.zyv.bqoy((Asn1Object)digestKey))
                    {
                        throw new BaseException(string.Format(StringTable.cgza(1246066889), kind));
                    }

                    holder = new ReferenceItem(new Binding(encryptionKey), key, random);
                }
                else
                {
                    AlgorithmSpec spec;
                    if (AlgorithmSpec.dnvs.TryGetValue(encryptionKey, out spec))
                    {
                        if (spec.dnvx())
                        {
                            throw new BaseException(string.Format(StringTable.cgza(1246066942), spec));
                        }

                        if (!NameResolver2.ekko(encryptionKey).bqoy((Asn1Object)digestKey))
                        {
                            throw new BaseException(string.Format(StringTable.cgza(1246066889), spec));
                        }

                        holder = new ReferenceItem(new Binding(encryptionKey), key, random);
                    }
                    else
                    {
                        // The fallback holder gets a name string joining ekkm(digestKey), a piece
                        // from the string table and ekkn(encryptionKey), instead of a Binding.
                        holder = new ReferenceItem(NameResolver2.ekkm(digestKey) + StringTable.cgza(1246072002) + NameResolver2.ekkn(encryptionKey), key, random);
                    }
                }
            }

            mOwner = owner;
            mSource = holder;
            mContent = content;
            // Whichever branch chose the holder, the digest binding comes from the owner's policy.
            mDigestBinding = owner.GetPolicy().aqjq(digestKey);
            mAlgorithmKey = encryptionKey;
            mSignedBinder = signedBinder;
            mUnsignedBinder = unsignedBinder;
            mBaseValues = baseValues;
        }

        internal ReferenceEntry(WriterBase owner, ISourceHolder source, DocumentSource4 content, IPropertyBinder signedBinder, IPropertyBinder unsignedBinder, KeyedValueCollection baseValues)
        {
            // The source's state is cast to Binding, so a source holding another state type throws
            // InvalidCastException here.
            Binding algorithm = (Binding)source.GetState();
            ItemKey2 algorithmKey = algorithm.eelh();
            DocumentHandleBase parameters = algorithm.eeli();
            Binding digestBinding;
            // Mirrors the key-based checks, but here the parameters must be null for the three
            // known algorithm families, and the digest is derived: zym for cffd and ckso keys,
            // ekko's result for dnvs keys, and the owner's policy for any other key.
            if (SettingKeys.cffd.bqoy((Asn1Object)algorithmKey))
            {
                if (parameters != null)
                {
                    throw new BaseException(StringTable.cgza(1246066838));
                }

                digestBinding = new Binding(ColorModes.zym);
            }
            else
            {
                ValueKind6 kind;
                if (ValueKind6.ckso.TryGetValue(algorithmKey, out kind))
                {
                    if (kind.HasAlternateKey())
                    {
                        throw new BaseException(string.Format(StringTable.cgza(1246066942), kind));
                    }

                    if (parameters != null)
                    {
                        throw new BaseException(string.Format(StringTable.cgza(1246066770), kind));
                    }

                    digestBinding = new Binding(ColorModes.zym);
                }
                else
                {
                    AlgorithmSpec spec;
                    if (AlgorithmSpec.dnvs.TryGetValue(algorithmKey, out spec))
                    {
                        if (spec.dnvx())
                        {
                            throw new BaseException(string.Format(StringTable.cgza(1246066942), spec));
                        }

                        if (parameters != null)
                        {
                            throw new BaseException(string.Format(StringTable.cgza(1246066770), spec));
                        }

                        digestBinding = new Binding(NameResolver2.ekko(algorithmKey));
                    }
                    else
                    {
                        // For an unrecognized algorithm, the whole binding, parameters included,
                        // is passed to the policy.
                        digestBinding = owner.GetPolicy().aqjq(algorithm);
                    }
                }
            }

            mOwner = owner;
            mSource = source;
            mContent = content;
            mDigestBinding = digestBinding;
            mAlgorithmKey = algorithmKey;
            mSignedBinder = signedBinder;
            mUnsignedBinder = unsignedBinder;
            mBaseValues = baseValues;
        }
    }
}
