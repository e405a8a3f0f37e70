/*
 * Builds metadata contexts from a stored property dictionary, filling in form reference, timestamp
 * and binding entries when they are absent.
 */
using System;
using System.Collections.Generic;

internal sealed class PropertyBag : IMetadataReader
{
    private readonly IDictionary<ResourceKey2, object> properties;

    public PropertyBag()
    {
        properties = new Dictionary<ResourceKey2, object>();
    }

    public PropertyBag(Context2 context)
    {
        if (context != null)
        {
            // The bag uses the dictionary returned by context.dcma(); a null context gives an
            // empty bag.
            properties = context.dcma();
        }
        else
        {
            properties = new Dictionary<ResourceKey2, object>();
        }
    }

    protected IDictionary<ResourceKey2, object> BuildProperties(IDictionary<ContextKey, object> values)
    {
        // The stored properties are copied into a new dictionary, so filling in defaults never
        // changes the bag's own entries.
        Dictionary<ResourceKey2, object> result = new Dictionary<ResourceKey2, object>(properties);

        FillDefaults(values, result);
        return result;
    }

    /// <summary>
    /// Adds the entries that are not present yet, taking their values from the given arguments or the current time.
    /// </summary>
    private void FillDefaults(IDictionary<ContextKey, object> p, IDictionary<ResourceKey2, object> result)
    {
        // The form reference entry is added only when the caller passes BoundFormRef, and its
        // value must cast to ResourceKey2.
        if (!result.ContainsKey(PropertyIds.curs) && p.TryGetValue(ContextKey.BoundFormRef, out object formRef))
        {
            FontSetting fp = new FontSetting(PropertyIds.curs, new ValueWrapper3((ResourceKey2)formRef));
            result[fp.abbr()] = fp;
        }

        if (!result.ContainsKey(PropertyIds.curu))
        {
            // Each call with this entry missing stamps the current UTC time, so contexts built at
            // different times differ in this entry.
            FontSetting fp = new FontSetting(PropertyIds.curu, new ValueWrapper3(new DateTimeValue(DateTime.UtcNow)));
            result[fp.abbr()] = fp;
        }
        if (!result.ContainsKey(PropertyIds.curt))
        {
            // Unlike the form reference, BindingSpec is required whenever this entry is missing:
            // the indexer fails if the key is absent, and the value must be a byte array.
            byte[] bytes = (byte[])p[ContextKey.BindingSpec];
            FontSetting fp = new FontSetting(PropertyIds.curt, new ValueWrapper3(new ByteSequence(bytes)));
            result[fp.abbr()] = fp;
        }
    }

    public Context2 ReadMetadata(IDictionary<ContextKey, object> p)
    {
        return new Context2(BuildProperties(p));
    }
}
