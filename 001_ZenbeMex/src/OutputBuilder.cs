/// <summary>
/// Builds reference records from a signature or from raw bytes with the configured filters.
/// </summary>
internal sealed class OutputBuilder
{
    private bool mRaw;
    private IPropertyBinder mPrimaryFilter;
    private IPropertyBinder mSecondaryFilter;

    /// <summary>
    /// If is **true** no filters are passed to the created record.
    /// </summary>
    public OutputBuilder SetRaw(bool value)
    {
        // Each setter returns this so calls can be chained.
        mRaw = value;
        return this;
    }

    /// <summary>
    /// Used to specify the primary filter.
    /// </summary>
    public OutputBuilder SetPrimaryFilter(IPropertyBinder value)
    {
        mPrimaryFilter = value;
        return this;
    }

    /// <summary>
    /// Used to specify the secondary filter.
    /// </summary>
    public OutputBuilder SetSecondaryFilter(IPropertyBinder value)
    {
        mSecondaryFilter = value;
        return this;
    }

    /// <summary>
    /// Creates a record from the given signature.
    /// </summary>
    public ReferenceRecord CreateWriter(ISourceHolder holder, DigitalSignature2 signature)
    {
        DocumentSource4 source = PackageLoader.Load(signature);
        return Create(holder, source, signature);
    }

    /// <summary>
    /// Creates a record from the given bytes.
    /// </summary>
    public ReferenceRecord CreateWriterFromBytes(ISourceHolder holder, byte[] data)
    {
        DocumentSource4 source = PackageLoader.Load(data);
        // Records built from bytes carry no signature.
        return Create(holder, source, null);
    }

    private ReferenceRecord Create(ISourceHolder holder, DocumentSource4 source, DigitalSignature2 signature)
    {
        // Working on local copies leaves the configured filters untouched, so repeated calls build
        // records the same way.
        IPropertyBinder primaryFilter = mPrimaryFilter;
        IPropertyBinder secondaryFilter = mSecondaryFilter;

        // Raw mode drops both filters even when they were set. Otherwise a missing primary filter
        // is replaced by a new PropertySetBuilder, while the secondary filter may stay null.
        if (mRaw)
        {
            primaryFilter = null;
            secondaryFilter = null;
        }
        else if (primaryFilter == null)
        {
            primaryFilter = new PropertySetBuilder();
        }

        return new ReferenceRecord(source, holder, primaryFilter, secondaryFilter, signature);
    }
}
