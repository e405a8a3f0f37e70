using System.Globalization;

/// <summary>
/// Maps objects to string references during JSON handling, keeping the two-way map in the cache of
/// the loader found from the context. GetReference reuses an existing reference or issues the next
/// counter value. GetProperty and IsReferenced only look up, and SetProperty adds a pair supplied
/// by the caller.
/// </summary>
internal sealed class ReferenceResolver : IPropertyAccessor
{
    private int referenceCount;

    /// <summary>
    /// The context must be an ImageLoaderBase or a ForwardingSettingsWrapper, in which case the
    /// wrapper's source loader is used. Anything else, including null, throws JsonException.
    /// </summary>
    private BiDictionary<string, object> GetReferences(object context)
    {
        ImageLoaderBase loader = context as ImageLoaderBase;
        if (loader == null)
        {
            ForwardingSettingsWrapper wrapper = context as ForwardingSettingsWrapper;
            if (wrapper != null)
            {
                loader = wrapper.GetSource();
            }
            else
            {
                throw new Newtonsoft.Json.JsonException(StringTable.DecodeString(2109224587));
            }
        }

        return loader.GetCache();
    }

    public object GetProperty(object context, string reference)
    {
        object value;
        this.GetReferences(context).TryGetRight(reference, out value);
        return value;
    }

    public string GetReference(object context, object value)
    {
        BiDictionary<string, object> references = this.GetReferences(context);
        string reference;
        if (!references.TryGetLeft(value, out reference))
        {
            // The counter belongs to this resolver, not to the cache. With a fresh resolver, the
            // first new object gets "1" and the next gets "2", both formatted with the invariant
            // culture.
            this.referenceCount++;
            reference = this.referenceCount.ToString(CultureInfo.InvariantCulture);
            references.Add(reference, value);
        }

        return reference;
    }

    public void SetProperty(object context, string reference, object value)
    {
        this.GetReferences(context).Add(reference, value);
    }

    public bool IsReferenced(object context, object value)
    {
        string reference;
        return this.GetReferences(context).TryGetLeft(value, out reference);
    }
}
