/*
 * Wraps a non-empty string as a configuration key. Keys are made only through seven static
 * factories, each building a new instance from a resource lookup, and ToString returns the wrapped
 * text.
 */
using System;
internal sealed class ConfigKey
{
    private readonly string value;
    /// <summary>
    /// Private, so keys come only from the factories; an empty string is rejected with
    /// ArgumentNullException just as null is.
    /// </summary>
    private ConfigKey(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596777752));
        }
        this.value = value;
    }
    /// <summary>
    /// Each call allocates a new object and Equals is not overridden, so compare keys through
    /// ToString.
    /// </summary>
    public static ConfigKey Primary()
    {
        return new ConfigKey(ResourceCache.Lookup(596777743));
    }
    public static ConfigKey Secondary()
    {
        return new ConfigKey(ResourceCache.Lookup(596777842));
    }
    public static ConfigKey Tertiary()
    {
        return new ConfigKey(ResourceCache.Lookup(596777830));
    }
    public static ConfigKey Quaternary()
    {
        return new ConfigKey(ResourceCache.Lookup(596777834));
    }
    public static ConfigKey Quinary()
    {
        return new ConfigKey(ResourceCache.Lookup(596777822));
    }
    public static ConfigKey Senary()
    {
        return new ConfigKey(ResourceCache.Lookup(596777792));
    }
    public static ConfigKey Septenary()
    {
        return new ConfigKey(ResourceCache.Lookup(596777649));
    }
    public override string ToString()
    {
        return this.value;
    }
}
