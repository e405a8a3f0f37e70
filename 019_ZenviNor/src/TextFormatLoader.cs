/// <summary>
/// Resolves a text setter for an attribute value.
/// </summary>
internal sealed class TextFormatLoader : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395565);
    }

    internal override bool TryResolve(string value, out NameValidator result)
    {
        result = null;
        TextSetter setter = new TextSetter();
        // A fresh setter is created on every call, and result stays null when the value is
        // rejected.
        if (setter.IsValidName(value))
        {
            result = setter;
            return true;
        }

        return false;
    }
}
