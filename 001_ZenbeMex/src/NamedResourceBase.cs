/// <summary>
/// Abstract SdtNodeBase subtype holding a title, an alias and a lock flag. Title and alias start as
/// empty strings. Clone uses MemberwiseClone, so the copy starts with the same string references
/// and the same flag value as the source.
/// </summary>
internal abstract class NamedResourceBase : SdtNodeBase
{
    private bool isLocked;
    private string alias = string.Empty;
    private string title = string.Empty;

    protected NamedResourceBase()
    {
    }

    internal override SdtNodeBase Clone()
    {
        return (NamedResourceBase)MemberwiseClone();
    }

    internal string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string value)
    {
        title = value;
    }

    internal string GetAlias()
    {
        return alias;
    }

    internal void SetAlias(string value)
    {
        alias = value;
    }

    internal bool GetIsLocked()
    {
        return isLocked;
    }

    internal void SetIsLocked(bool value)
    {
        isLocked = value;
    }
}
