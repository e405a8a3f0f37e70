/*
 * Holds a list of RequestLog usage entries, either empty or the list passed in as-is.
 */
using System.Collections.Generic;

internal sealed class UsageContainer2
{
    public UsageContainer2()
    {
        Usages = new List<RequestLog>();
    }

    public UsageContainer2(List<RequestLog> usages)
    {
        Usages = usages;
    }

    public IList<RequestLog> Usages { get; set; }
}
