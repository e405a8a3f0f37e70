/// <summary>
/// Builds a KindParser and hands it out only when IsValidName accepts the path; otherwise the out
/// value stays null and false is returned.
/// </summary>
internal sealed class ChannelResolver : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395001);
    }

    internal override bool TryResolve(
      string path,
      out NameValidator image)
    {
        image = null;
        KindParser parser = new KindParser();
        if (!parser.IsValidName(path))
            return false;
        image = parser;
        return true;
    }
}
