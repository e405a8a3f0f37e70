/*
 * Holds a replaceable list of API request logs; the parameterless constructor starts empty, the
 * other stores the given list.
 */
using System.Collections.Generic;

internal sealed class UsageCollection
{
    private IList<ApiRequestLog> usages;

    public UsageCollection() => Usages = new List<ApiRequestLog>();
    public UsageCollection(List<ApiRequestLog> items) => Usages = items;
    public IList<ApiRequestLog> Usages { get => usages; set => usages = value; }
}
