/*
 * Holds a settable list of request statuses; the list is null until assigned.
 */
using System.Collections.Generic;

internal sealed class UsageContainer
{
    private List<RequestStatus> _usages;

    public UsageContainer()
    {
    }

    public List<RequestStatus> Usages
    {
        get
        {
            return _usages;
        }
        set
        {
            _usages = value;
        }
    }
}
