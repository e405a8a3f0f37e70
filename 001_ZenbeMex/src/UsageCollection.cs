/*
 * Holds a list of UsageEntry; the list-taking constructor stores the caller's list itself, so
 * changes made on either side are shared.
 */
using ZenbeMex;
using System.Collections.Generic;

internal sealed class UsageCollection
{
    private IList<UsageEntry> usages;

    public UsageCollection()
    {
        Usages = new List<UsageEntry>();
    }

    public UsageCollection(List<UsageEntry> usages)
    {
        Usages = usages;
    }

    public IList<UsageEntry> Usages
    {
        get
        {
            return usages;
        }

        set
        {
            usages = value;
        }
    }
}
