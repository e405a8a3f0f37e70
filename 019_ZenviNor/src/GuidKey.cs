/*
 * Wraps a Guid as a key whose equality and hash code depend only on the Guid value. Three shared
 * instances are parsed once from resource strings. ToString returns a resource-string name when
 * the instance is one of those three by reference. Otherwise it returns the Guid text between two
 * resource-string pieces.
 */
using System;

internal sealed class GuidKey
{
    private Guid guid;

    public GuidKey(Guid guid)
    {
        this.guid = guid;
    }

    /// <summary>
    /// Parsed during static initialization. A string that cannot be parsed throws FormatException,
    /// which surfaces as TypeInitializationException on first use of the class.
    /// </summary>
    private static GuidKey primary = new GuidKey(new Guid(ResourceStrings2.GetString(-923562956)));

    private static GuidKey secondary = new GuidKey(new Guid(ResourceStrings2.GetString(-923562521)));

    private static GuidKey tertiary = new GuidKey(new Guid(ResourceStrings2.GetString(-923562550)));

    public static GuidKey GetPrimary()
    {
        return primary;
    }

    public static GuidKey GetSecondary()
    {
        return secondary;
    }

    public static GuidKey GetTertiary()
    {
        return tertiary;
    }

    public Guid GetGuid()
    {
        return guid;
    }

    public override bool Equals(object obj)
    {
        GuidKey other = obj as GuidKey;
        // Null, or an object of any other type, compares unequal.
        if (other == null)
        {
            return false;
        }

        return guid == other.guid;
    }

    public override int GetHashCode()
    {
        return guid.GetHashCode();
    }

    public override string ToString()
    {
        // These are reference checks, not Equals. A separate GuidKey holding the primary Guid
        // equals primary but still prints in the generic form.
        if (ReferenceEquals(this, primary))
        {
            return ResourceStrings2.GetString(-923357402);
        }

        if (ReferenceEquals(this, secondary))
        {
            return ResourceStrings2.GetString(-923456195);
        }

        if (ReferenceEquals(this, tertiary))
        {
            return ResourceStrings2.GetString(-923307356);
        }

        return ResourceStrings2.GetString(-923562563) + guid.ToString() + ResourceStrings2.GetString(-923330056);
    }
}
