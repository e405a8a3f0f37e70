/// <summary>
/// Load options read from the layer table of an entity context.
/// </summary>
internal sealed class LoadOptions3 : EntityContextBase
{
    private string mode;
    private bool hasTransparency;

    public LoadOptions3(ListElement element, string name)
        : base(element, name)
    {
        // Transparency becomes true only when the node's first integer is positive; with no node,
        // the field keeps its default of false.
        TreeNode7 transparencyNode = GetLayerTable().FindChild(ResourceStrings2.GetString(-923364392));
        if (transparencyNode != null)
        {
            SetHasTransparency(transparencyNode.content.GetInteger(0) > 0);
        }

        TreeNode7 modeNode = GetLayerTable().FindChild(ResourceStrings2.GetString(-923364425));
        if (modeNode != null)
        {
            // The mode is lower-cased with the invariant culture. A missing node falls back to the
            // same resource string that the first branch below compares against.
            SetMode(modeNode.content.GetText(0).ToLowerInvariant());
        }
        else
        {
            SetMode(ResourceStrings2.GetString(-923364476));
        }

        string currentMode = GetMode();
        string style;
        // Only two mode values map to a style, and any other mode passes null to ResolveStyle. The
        // comparisons use ordinal string equality.
        if (currentMode == ResourceStrings2.GetString(-923364476))
        {
            style = ResourceStrings2.GetString(-923364454);
        }
        else if (currentMode == ResourceStrings2.GetString(-923364472))
        {
            style = ResourceStrings2.GetString(-923364485);
        }
        else
        {
            style = null;
        }

        ResolveStyle(style);
    }

    public string GetMode()
    {
        return mode;
    }

    private void SetMode(string value)
    {
        mode = value;
    }

    public bool GetHasTransparency()
    {
        return hasTransparency;
    }

    private void SetHasTransparency(bool value)
    {
        hasTransparency = value;
    }
}
