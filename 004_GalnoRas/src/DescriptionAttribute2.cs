/*
 * A sealed attribute, usable on any target, that carries one settable description string given at
 * construction.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
internal sealed class DescriptionAttribute2 : Attribute
{
    private string description;

    public DescriptionAttribute2(string description)
    {
        this.description = description;
    }

    public string Description
    {
        get { return this.description; }
        set { this.description = value; }
    }
}
