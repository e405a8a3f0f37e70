/*
 * Holds a dimension style's name, location, description, prefix, suffix and index as plain fields
 * behind get and set methods, with no checks on any value. The two Create factories build a style
 * whose only assigned field is the suffix, made by joining the caller's text with fixed resource
 * strings; every other field keeps its default value.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadDimensionStyle
{
    private string name;
    private Cad3DPoint location;
    private string description;
    private string prefix;
    private string suffix;
    private short index;

    internal string GetName()
    {
        return name;
    }

    internal void SetName(string value)
    {
        name = value;
    }

    internal Cad3DPoint GetLocation()
    {
        return location;
    }

    internal void SetLocation(Cad3DPoint value)
    {
        location = value;
    }

    internal string GetDescription()
    {
        return description;
    }

    internal void SetDescription(string value)
    {
        description = value;
    }

    internal string GetPrefix()
    {
        return prefix;
    }

    internal void SetPrefix(string value)
    {
        prefix = value;
    }

    internal string GetSuffix()
    {
        return suffix;
    }

    internal void SetSuffix(string value)
    {
        suffix = value;
    }

    internal short GetIndex()
    {
        return index;
    }

    internal void SetIndex(short value)
    {
        index = value;
    }

    /// <summary>
    /// Builds the suffix from a resource string, then the handle, then a closing resource string. A
    /// null handle adds nothing, because string concatenation treats null as empty.
    /// </summary>
    internal static CadDimensionStyle Create(string handle)
    {
        CadDimensionStyle style = new CadDimensionStyle();
        string str = ResourceStrings2.GetString(-923316960);
        string str2 = handle;
        style.SetSuffix(str + str2 + ResourceStrings2.GetString(-923316977));
        return style;
    }

    /// <summary>
    /// Uses the same pattern with two caller values: an opening string, the leader, a separator
    /// string, the follower, and then the closing string that the one-argument overload also uses.
    /// </summary>
    internal static CadDimensionStyle Create(string leader, string follower)
    {
        CadDimensionStyle style = new CadDimensionStyle();
        style.SetSuffix(ResourceStrings2.GetString(-923316969) + leader +
                        ResourceStrings2.GetString(-923316963) + follower +
                        ResourceStrings2.GetString(-923316977));
        return style;
    }
}
