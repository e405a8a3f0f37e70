/// <summary>
/// A resolver that offers a TransformStringParser as the result when that parser accepts the path
/// as a valid name. Otherwise it returns false with a null result.
/// </summary>
internal sealed class NamedObjectFactory : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923394829);
    }

    internal override bool TryResolve(string path, out NameValidator obj)
    {
        obj = null;
        TransformStringParser parser = new TransformStringParser();
        if (parser.IsValidName(path))
        {
            obj = parser;
            return true;
        }
        return false;
    }
}
