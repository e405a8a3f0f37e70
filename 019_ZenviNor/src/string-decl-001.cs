/// <summary>
/// Two attribute resolvers that differ only in the attribute name they report and the validator
/// they try. Each creates a fresh validator; on success it returns that validator through the out
/// parameter along with true. Otherwise the out value stays null and the result is false.
/// </summary>
internal sealed class PrimaryMatcher : AttributeResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923394990);
    }

    internal override bool TryResolve(string value, out NameValidator validator)
    {
        // Assigned first so the out parameter is null on every false return.
        validator = null;
        ValueRangeValidator2 rangeValidator = new ValueRangeValidator2();
        if (rangeValidator.IsValidName(value))
        {
            validator = rangeValidator;
            return true;
        }
        return false;
    }
}

internal sealed class SecondaryMatcher : AttributeResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395569);
    }

    internal override bool TryResolve(string value, out NameValidator validator)
    {
        validator = null;
        HexColorValue colorValue = new HexColorValue();
        if (colorValue.IsValidName(value))
        {
            validator = colorValue;
            return true;
        }
        return false;
    }
}
