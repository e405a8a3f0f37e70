/*
 * Turns a base property dictionary into a Context2 holding resource key and resource data entries.
 * The base is either a new empty dictionary or the one a supplied context provides. ReadMetadata
 * builds a copy of it and adds whichever of the two entries the copy lacks, taking their values
 * from the caller's dictionary.
 */
using System.Collections.Generic;

internal sealed class PropertyProviderBase : IMetadataReader
{
    private readonly IDictionary<ResourceKey2, object> properties;

    public PropertyProviderBase()
    {
        properties = new Dictionary<ResourceKey2, object>();
    }

    public PropertyProviderBase(Context2 context)
    {
        if (context != null)
        {
            properties = context.GetProperties();
            return;
        }

        properties = new Dictionary<ResourceKey2, object>();
    }

    protected IDictionary<ResourceKey2, object> BuildProperties(IDictionary<ContextKey, object> dictionary)
    {
        // Copying the entries means the base dictionary is never changed; entries already present
        // in it win over the caller's values.
        Dictionary<ResourceKey2, object> dictionary2 = new Dictionary<ResourceKey2, object>(properties);
        if (!dictionary2.ContainsKey(PropertyIds.ResourceKey))
        {
            // Looked up only when the entry is missing; an absent ContextKey entry or a value of
            // the wrong type makes the lookup or the cast throw.
            ResourceKey2 key = (ResourceKey2)dictionary[ContextKey.ResourceKey];
            FontSetting setting = new FontSetting(PropertyIds.ResourceKey, new ValueWrapper3(key));
            dictionary2[setting.GetId()] = setting;
        }

        if (!dictionary2.ContainsKey(PropertyIds.ResourceData))
        {
            byte[] data = (byte[])dictionary[ContextKey.ResourceData];
            FontSetting setting2 = new FontSetting(PropertyIds.ResourceData, new ValueWrapper3(new ByteSequence(data)));
            dictionary2[setting2.GetId()] = setting2;
        }

        return dictionary2;
    }

    public Context2 ReadMetadata(IDictionary<ContextKey, object> dictionary)
    {
        return new Context2(BuildProperties(dictionary));
    }
}
