/*
 * Attribute for a property or field, at most one per member, carrying Enabled and Visible flags
 * that both default to true and can be set where the attribute is applied.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class PropertyFlagsAttribute : Attribute
{
    private bool enabled;
    private bool visible;

    public PropertyFlagsAttribute()
    {
        this.Enabled = true;
        this.Visible = true;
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

    public bool Visible
    {
        get
        {
            return visible;
        }
        set
        {
            visible = value;
        }
    }
}
