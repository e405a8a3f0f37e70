/*
 * A command context that carries a name fixed at construction. A null or empty name throws
 * ArgumentException, a whitespace name is accepted, and only subclasses can read the name.
 */
using System;

internal abstract class NamedObject2 : CommandContext
{
    private string name;

    protected NamedObject2(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException(StringTable.GetString(1522698166));
        }

        SetName(name);
    }

    protected string GetName()
    {
        return name;
    }

    private void SetName(string name)
    {
        this.name = name;
    }
}
