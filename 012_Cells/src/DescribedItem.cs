/*
 * Exposes the inherited abww() value as a descriptor. ToString puts a pooled prefix before it and
 * adds nothing when the descriptor is null.
 */
using System.Linq;

internal sealed class DescribedItem : Header
{
    public BigNumber2 GetDescriptor()
    {
        return abww();
    }

    public override string ToString()
    {
        string text = StringPool.Lookup(-188309402);
        BigNumber2 descriptor = GetDescriptor();
        return text + ((descriptor != null) ? descriptor.ToString() : null);
    }
}
