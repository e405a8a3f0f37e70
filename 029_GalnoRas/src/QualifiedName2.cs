/*
 * Holds a required name and an optional prefix; ToString joins the two through a lookup format
 * string when a prefix is present, and otherwise returns the name alone.
 */
using System;

internal sealed class QualifiedName2 : INamed2
{
    private readonly string name;
    private readonly string prefix;

    public QualifiedName2(string prefix, string name)
    {
        // The name must be non-empty; the prefix may be null.
        if (TextFlow.IsNullOrEmpty(name))
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678607527)), StringTable.Lookup(678607504));
        }
        this.prefix = prefix;
        this.name = name;
    }

    public string GetDisplayName()
    {
        return name;
    }

    public string GetPrefix()
    {
        return prefix;
    }

    public override string ToString()
    {
        // Only null drops the prefix; an empty prefix still goes through the format.
        if (GetPrefix() != null)
        {
            return string.Format(StringTable.Lookup(678607488), GetPrefix(), GetDisplayName());
        }
        return GetDisplayName();
    }
}
