using System.Collections.Generic;

/// <summary>
/// Holds a list of usages.
/// </summary>
internal sealed class UsageHolder
{
    private List<TraceStatus> usages;

    /// <summary>
    /// The list is null until it is set.
    /// </summary>
    public UsageHolder() { }
    
    /// <summary>
    ///  Gets and sets the usages.
    /// </summary>
    public List<TraceStatus> Usages
    {
        get { return usages; }
        set { usages = value; }
    }
}
