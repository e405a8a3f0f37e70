/*
 * Hands out and looks up JSON reference ids through a two-way map from strings to objects owned by
 * the serialization context. GetMappings accepts that owner directly, or a forwarder that resolves
 * to it, and throws JsonException for any other context. New ids come from a counter on this
 * resolver rather than on the map.
 */
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// Resolves object references during JSON serialization.
/// </summary>
internal sealed class JsonReferenceResolver : IPropertyAccessor
{
    private int referenceCount;

    private BiDictionary<string, object> GetMappings(object context)
    {
        ErrorReportingBase owner = context as ErrorReportingBase;
        if (owner == null)
        {
            FormatterSettingsForwarder forwarder = context as FormatterSettingsForwarder;
            if (forwarder != null)
            {
                owner = forwarder.ResolveTarget();
            }
            else
            {
                throw new JsonException(StringTable.GetString(1523566171));
            }
        }

        return owner.GetProperties();
    }

    public object GetProperty(object context, string reference)
    {
        object value;
        this.GetMappings(context).TryGetSecond(reference, out value);
        return value;
    }

    public string GetPropertyName(object context, object value)
    {
        BiDictionary<string, object> mappings = this.GetMappings(context);
        string reference;
        if (!mappings.TryGetFirst(value, out reference))
        {
            // Ids count from 1 on each resolver: the first unseen object gets "1" and the next
            // gets "2", while an object already mapped keeps its id.
            this.referenceCount++;
            reference = this.referenceCount.ToString(CultureInfo.InvariantCulture);
            mappings.Add(reference, value);
        }

        return reference;
    }

    public void SetProperty(object context, string reference, object value)
    {
        this.GetMappings(context).Add(reference, value);
    }

    public bool HasProperty(object context, object value)
    {
        string reference;
        // Reports whether the object already has an id, without creating one as GetPropertyName
        // would.
        return this.GetMappings(context).TryGetFirst(value, out reference);
    }
}
