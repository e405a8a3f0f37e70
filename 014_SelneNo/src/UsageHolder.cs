/*
 * Holds a list of service request states behind a get/set property; the list starts null.
 */
using System.Collections.Generic;

/// <summary>
/// Provides usage information.
/// </summary>
internal sealed class UsageHolder
{
    private List<ServiceRequestState> usages;

    public List<ServiceRequestState> Usages
    {
        get => usages;
        set => usages = value;
    }
}
