internal sealed partial class TimestampGenerator
{
    public TimestampGenerator(oap securityProvider)
    {
        // Kept for generation, where its dbcv() result goes into the cki built on each call.
        this.securityProvider = securityProvider;
    }

    /// <summary>
    /// Wraps the key in a new oap.
    /// </summary>
    public TimestampGenerator(AsymmetricKey key)
        : this(new oap(key))
    {
    }

    public void AddEntry(PropertyCollection2 certificate, sls entryType)
    {
        // Entries are appended in call order and never deduplicated or removed. Overloads without
        // a creation time take DateTime.UtcNow at the moment of this call, not at generation. A
        // missing expiration or extensions value stays null.
        entries.Add(new TimestampEntry(certificate, entryType, System.DateTime.UtcNow, default(System.Nullable<System.DateTime>), null));
    }

    public void AddEntry(PropertyCollection2 certificate, sls entryType, Annotation2 extensions)
    {
        entries.Add(new TimestampEntry(certificate, entryType, System.DateTime.UtcNow, default(System.Nullable<System.DateTime>), extensions));
    }

    public void AddEntry(PropertyCollection2 certificate, sls entryType, System.Nullable<System.DateTime> expiration, Annotation2 extensions)
    {
        entries.Add(new TimestampEntry(certificate, entryType, System.DateTime.UtcNow, expiration, extensions));
    }

    public void AddEntry(PropertyCollection2 certificate, sls entryType, System.DateTime created, System.Nullable<System.DateTime> expiration, Annotation2 extensions)
    {
        entries.Add(new TimestampEntry(certificate, entryType, created, expiration, extensions));
    }

    public void SetSigningCredentials(Annotation2 credentials)
    {
        // Stored as is and handed to each cki; stays null if never set.
        signingCredentials = credentials;
    }

    private hsq GenerateCore(ISourceHolder source, DigitalSignature2[] signatures, System.DateTime time)
    {
        // source.GetState() must be a Binding; its eelh() result later feeds
        // TagRegistry.CreateTagNode.
        ItemKey2 packageFiles = ((Binding)source.GetState()).eelh();

        ItemList entryList = new ItemList();
        // Every entry added so far is converted in order. The first failure stops the loop and is
        // rethrown as bkp with the original as the inner exception.
        foreach (TimestampEntry entry in entries)
        {
            try
            {
                entryList.acer((DocumentHandleBase)entry.cnyj());
            }
            catch (System.Exception ex)
            {
                throw new bkp(StringTable.cgza(1246132559), ex);
            }
        }

        // The time is converted by vre.eppi and cast to Catalog, and the converted entries are
        // wrapped in an ItemList2.
        cki processor = new cki(securityProvider.dbcv(), (Catalog)vre.eppi(time), new ItemList2(entryList), signingCredentials);

        CategoryFilter result;
        try
        {
            result = LookupHelpers.ToDescriptorFromIgo(source, processor);
        }
        catch (System.Exception ex)
        {
            // Unlike the other wraps, this message also appends the inner exception's full
            // ToString text.
            throw new bkp(StringTable.cgza(1246132526) + ex.ToString(), ex);
        }

        Binding updater = TagRegistry.CreateTagNode(packageFiles);

        ItemList2 signedDataList = null;

        // Null or empty signatures leave signedDataList null. Only IOException and
        // ConversionException2 from GetSignedData are wrapped; any other exception propagates
        // unchanged.
        if (signatures != null && signatures.Length > 0)
        {
            ItemList signedItems = new ItemList(signatures.Length);
            try
            {
                for (int i = 0; i != signatures.Length; i++)
                {
                    signedItems.acer((DocumentHandleBase)signatures[i].GetSignedData());
                }
            }
            catch (System.IO.IOException ex) { throw new bkp(StringTable.cgza(1246132486), ex); }
            catch (ConversionException2 ex) { throw new bkp(StringTable.cgza(1246132449), ex); }

            signedDataList = new ItemList2(signedItems);
        }

        return (new hsq(new kjb(processor, updater, result, signedDataList)));
    }

    public hsq Generate(string fileName, AsymmetricKey key, DigitalSignature2[] signatures, System.DateTime time)
    {
        return Generate(fileName, key, signatures, time, null);
    }

    public hsq Generate(string fileName, AsymmetricKey key, DigitalSignature2[] signatures, System.DateTime time, RandomSource random)
    {
        // A null name raises ArgumentException, not ArgumentNullException. random may be null, as
        // the shorter overload passes.
        if (fileName == null)
            throw new System.ArgumentException(StringTable.cgza(1246132430));

        return GenerateCore(new ReferenceItem(fileName, key, random), signatures, time);
    }

    public hsq GenerateFromRequest(ISourceHolder source, DigitalSignature2[] signatures, System.DateTime time)
    {
        if (source == null)
            throw new System.ArgumentException(StringTable.cgza(1246132385));

        return GenerateCore(source, signatures, time);
    }

    public System.Collections.Generic.IEnumerable<string> GetSupportedAlgorithms()
    {
        return TagRegistry.eebb();
    }

    private Annotation2 signingCredentials;

    private oap securityProvider;

    /// <summary>
    /// Shared by all Generate calls, so each result includes every entry added before it.
    /// </summary>
    private readonly System.Collections.Generic.List<TimestampEntry> entries = new System.Collections.Generic.List<TimestampEntry>();

    private sealed partial class TimestampEntry
    {
        internal TimestampEntry(PropertyCollection2 certificate, sls entryType, System.DateTime created, System.Nullable<System.DateTime> expiration, Annotation2 extensions)
        {
            content = certificate;

            // A null type gives a default PropertyValueInfo, and a PlaceholderNode gives a fixed
            // one. Any other type must be a StringValue2, or the cast throws InvalidCastException.
            // codes is built only when bpze() is true.
            if (entryType == null)
            {
                signerInfo = new PropertyValueInfo();
            }
            else if ((object)entryType is PlaceholderNode)
            {
                signerInfo = new PropertyValueInfo(2, (DocumentHandleBase)DefaultOptions2.euhi);
            }
            else
            {
                StringValue2 typeValue = (StringValue2)(object)(entryType);

                ehz codes = typeValue.bpze() ? new ehz(typeValue.bpzf()) : null;

                ByteSourceHelper details = new ByteSourceHelper((Catalog)vre.eppi(typeValue.bpzd()), codes);

                signerInfo = new PropertyValueInfo(details);
            }

            // Both times are converted by vre.eppi; an expiration without a value leaves expiresAt
            // null.
            createdAt = vre.eppi(created);
            expiresAt = expiration.HasValue
                ? vre.eppi(expiration.Value) : null;
            this.extensions = extensions;
        }

        internal PropertyCollection2 content;
        internal PropertyValueInfo signerInfo;
        internal icq createdAt;
        internal icq expiresAt;
        internal Annotation2 extensions;
    }
}
