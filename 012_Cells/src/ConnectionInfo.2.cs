/*
 * Holds a connection's name, display name, location and read-only flag. All four are fixed at
 * construction and exposed only through getters.
 */
using System.Linq;

internal sealed class ConnectionInfo
{
    private readonly string name;

    private readonly string displayName;

    private readonly string location;

    private readonly bool readOnly;

    /// <summary>
    /// Each of the three strings goes through IoUtil.RequireNotEmpty before any field is assigned,
    /// so a rejected argument leaves no partly filled instance.
    /// </summary>
    public ConnectionInfo(string name, string displayName, string location, bool isReadOnly)
    {
        IoUtil.RequireNotEmpty(name, StringPool.Lookup(-187707662));
        IoUtil.RequireNotEmpty(displayName, StringPool.Lookup(-187747941));
        IoUtil.RequireNotEmpty(location, StringPool.Lookup(-187855351));
        this.name = name;
        this.location = location;
        this.displayName = displayName;
        readOnly = isReadOnly;
    }

    public string GetName()
    {
        return name;
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public string GetLocation()
    {
        return location;
    }

    public bool IsReadOnly()
    {
        return readOnly;
    }
}
