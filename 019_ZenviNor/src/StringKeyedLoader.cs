/// <summary>
/// Resolver that accepts a layout string only when a fresh IntegerParameter2 validates it as a
/// name, and then returns that instance. Otherwise it returns false with a null validator.
/// </summary>
internal sealed class StringKeyedLoader : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395241);
    }

    internal override bool TryResolve(string layout, out NameValidator apply)
    {
        apply = null;
        IntegerParameter2 textApply = new IntegerParameter2();
        if (textApply.IsValidName(layout))
        {
            apply = textApply;
            return true;
        }
        
        return false;
    }
}
