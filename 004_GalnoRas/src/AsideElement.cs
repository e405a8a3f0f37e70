/// <summary>
/// Represents 'aside' tag
/// </summary>
internal sealed class AsideElement : ElementBase6
{
    /// <summary>
    /// Tag name
    /// </summary>
    public const string TagName = "aside";

    public override string ElementName()
    {
        return TagName;
    }

    public override DocumentNode CloneNode()
    {
        AsideElement result = new AsideElement();
        // Cloning builds a fresh AsideElement and copies this node's context properties into the
        // clone's context, passing null as the third argument.
        NamedItemCollection2.CopyProperties(GetContext(), result.GetContext(), null);

        return result;
    }
}
