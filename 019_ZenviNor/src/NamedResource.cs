/*
 * Pairs a name with an enabled flag; the setters are private, so both values are fixed once the
 * object is constructed.
 */
using System;

internal sealed class NamedResource
{
    private string name;
    private bool enabled;

    internal NamedResource(string value, bool isEnabled)
    {
        // Only null is rejected; an empty name is accepted.
        if (value == null) throw new ArgumentNullException(ResourceStrings2.GetString(-922964722));

        SetName(value);
        SetEnabled(isEnabled);
    }

    internal string GetName()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }

    internal bool IsEnabled()
    {
        return enabled;
    }

    private void SetEnabled(bool value)
    {
        enabled = value;
    }
}
