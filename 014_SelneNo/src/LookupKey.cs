/*
 * Holds a name, culture, scope and timestamp for a lookup, fixed once built and read back through
 * getters.
 */
using System;

internal class LookupKey
{
    private string name;

    private string culture;

    private StreamSource3 scope;

    private long timestamp;

    private LookupKey(string name, string culture, StreamSource3 scope, long timestamp)
    {
        this.timestamp = timestamp;
        // Name and culture are lowercased with the current culture's rules; null stays null.
        this.name = name?.ToLower();
        this.culture = culture?.ToLower();
        this.scope = scope;
    }

    public string GetName()
    {
        return name;
    }

    public string GetCulture()
    {
        return culture;
    }

    public StreamSource3 GetScope()
    {
        return scope;
    }

    public long GetTimestamp()
    {
        return timestamp;
    }
}
