using System.Collections.Generic;

/// <summary>
/// Holds a list of usages.
/// </summary>
internal sealed class UsageContainer
{
    private List<TraceStatusInfo> _usages;
    /// <summary>
    /// Gets or sets the usages.
    /// </summary>
    public List<TraceStatusInfo> Usages
    {
        get { return this._usages; }
        set { this._usages = value; }
    }
}
