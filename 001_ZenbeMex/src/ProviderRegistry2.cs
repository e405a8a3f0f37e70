/*
 * Ordered provider list: FindEntry asks each provider's tracker for the feature in insertion order
 * and returns the first non-null RecordInfo, or null if none has it. Earlier providers win, and
 * duplicates are kept.
 */
using System.Collections.Generic;

internal sealed class ProviderRegistry2
{
    public ProviderRegistry2()
    {
    }

    internal RecordInfo FindEntry(string feature)
    {
        foreach (ContextHolder2 holder in providers)
        {
            RecordInfo info = holder.GetTracker()[feature];
            if (info != null)
            {
                return info;
            }
        }
        return null;
    }

    internal void AddProvider(ContextHolder2 fac)
    {
        providers.Add(fac);
    }

    private readonly System.Collections.Generic.List<ContextHolder2> providers = new System.Collections.Generic.List<ContextHolder2>();
}
