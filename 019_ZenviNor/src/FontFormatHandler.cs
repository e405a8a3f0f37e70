/// <summary>
/// Reports its attribute name from a resource string. TryResolve succeeds only when a new
/// DoubleArrayValidator accepts the text, and it hands back that validator; otherwise it leaves the
/// output null and returns false.
/// </summary>
internal sealed class FontFormatHandler : AttributeResolver
{
    [System.Runtime.CompilerServices.SpecialName]
	internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923394897);
    }

    internal override bool TryResolve(string encodedText, out NameValidator text)
    {
        text = null;
        DoubleArrayValidator validator = new DoubleArrayValidator();
        if (validator.IsValidName(encodedText))
        {
            text = validator;
            return true;
        }
        return false;
    }
}
