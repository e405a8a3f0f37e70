/*
 * Keeps font descriptors in a dictionary keyed by StringHelper.dwle applied to each descriptor's
 * dupg() name, together with an enabled flag that nothing else here reads. Find normalizes the
 * lookup name the same way, so it reaches entries stored by the constructor or by Add. ToString
 * joins the descriptors with a separator from StringTable.
 */
using System.Linq;
using System.Security.Policy;
using System.Text;

internal sealed class StyleSet3
{
    private bool enabled = false;
    private readonly StringKeyedDictionary<FieldValue> descriptors = new StringKeyedDictionary<FieldValue>();

    internal StyleSet3(params FieldValue[] fontDescriptors)
    {
        foreach (FieldValue fontDescriptor in fontDescriptors)
        {
            // Stored by indexer assignment under the normalized key, the same key that Add and
            // Find use.
            descriptors[StringHelper.dwle(fontDescriptor.dupg())] = fontDescriptor;
        }
    }

    internal void Add(FieldValue fontDescriptor)
    {
        descriptors[StringHelper.dwle(fontDescriptor.dupg())] = fontDescriptor;
    }

    internal FieldValue Find(string name)
    {
        return descriptors[StringHelper.dwle(name)];
    }

    internal bool IsEnabled()
    {
        return enabled;
    }

    internal void SetEnabled(bool value)
    {
        enabled = value;
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        
        foreach (var descriptor in descriptors.Values())
        {
            // The separator goes only between descriptors, so an empty set produces an empty
            // string and a single descriptor has no separator.
            if (builder.Length > 0)
                builder.Append(StringTable.cgza(1247207946));

            builder.Append(descriptor);
        }

        return builder.ToString();
    }
}
