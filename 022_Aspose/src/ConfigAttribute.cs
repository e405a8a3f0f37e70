/*
 * Attribute, allowed at most once on a class or interface, that carries a settable Enabled flag.
 * Only the bool constructor sets the flag; the other two leave it false.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
internal sealed class ConfigAttribute : ConfigurationAttribute
{
    private bool enabled;

    public ConfigAttribute()
    {
    }

    public ConfigAttribute(bool isMarked)
    {
        enabled = isMarked;
    }

    public ConfigAttribute(string comment)
        : base(comment)
    {
    }

    public bool Enabled
    {
        get
        {
            return enabled;
        }
        set
        {
            enabled = value;
        }
    }
}
