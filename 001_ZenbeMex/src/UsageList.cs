/*
 * Holds a list of API request records. The default constructor starts an empty list, the other
 * keeps the given list reference itself, and the property can replace the list, null included.
 */
using System.Collections.Generic;

internal sealed class UsageList
{
    private IList<ApiRequestRecord> usages;

    public UsageList()
    {
        this.Usages = new List<ApiRequestRecord>();
    }

    public UsageList(List<ApiRequestRecord> usages)
    {
        this.Usages = usages;
    }

    public IList<ApiRequestRecord> Usages
    {
        get => 
            this.usages;
        set => 
            this.usages = value;
    }
}
