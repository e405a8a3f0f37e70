/*
 * Keeps two names in lowercase together with an owning stream source and a numeric stamp. Later
 * name comparisons can then ignore case, and none of these values change after construction.
 */
using System;

internal class CaseInsensitiveKey
{
    private string primaryName;
    private string secondaryName;
    private StreamSourceBase owner;
    private long stamp;

    private CaseInsensitiveKey(string primary, string secondary, StreamSourceBase owner, long stamp)
    {
        this.stamp = stamp;

        // ToLower follows the current culture. A null name stays null rather than failing.
        primaryName = primary?.ToLower();
        secondaryName = secondary?.ToLower();
        this.owner = owner;
    }
    public string PrimaryName()
    {
        return primaryName;
    }
    public string SecondaryName()
    {
        return secondaryName;
    }
    public StreamSourceBase Owner()
    {
        return owner;
    }
    public long Stamp()
    {
        return stamp;
    }
}
