/*
 * Holds one boolean setting with value equality, a matching hash, a copy method and a formatted
 * text form; two instances are equal exactly when their enabled values match.
 */
using System;

internal sealed class FlagOption : ICallback, IEquatable<FlagOption>
{
    private bool enabled;
    public FlagOption(bool enabled)
    {
        SetEnabled(enabled);
    }
    public FlagOption(): this(false)
    {
    }
    public bool GetEnabled()
    {
        return enabled;
    }
    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }
    public string ToDisplayString()
    {
        return string.Format(ResourceStrings.GetString(-1405815098), ResourceStrings.GetString(-1405841089),
            (GetEnabled() ? ResourceStrings.GetString(-1405732740) : ResourceStrings.GetString(-1405732780)));
    }
    public bool Equals(FlagOption other)
    {
        if (other == null)
        {
            return false;
        }
        return GetEnabled().Equals(other.GetEnabled());
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object) this == obj)
        {
            return true;
        }
        // FlagOption is sealed, so this check only turns away objects that are not FlagOption; the
        // cast below then cannot yield null.
        if (GetType() != obj.GetType())
        {
            return false;
        }
        return Equals(obj as FlagOption);
    }
    public override int GetHashCode()
    {
        // A fixed resource string is joined with the bool's text, so equal flags always hash
        // alike.
        return (ResourceStrings.GetString(-1405815074) + GetEnabled().ToString()).GetHashCode();
    }
    /// <summary>
    /// Gives a separate instance with the same value, so changing the copy leaves this one as it
    /// was.
    /// </summary>
    internal FlagOption Clone()
    {
        return new FlagOption(GetEnabled());
    }
}
