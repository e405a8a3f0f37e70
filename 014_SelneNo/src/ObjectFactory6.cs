/// <summary>
/// Represents a style rule factory class
/// </summary>
internal sealed class ObjectFactory6
{
    /// <summary>
    /// Creates a rule instance of the given type.
    /// </summary>
    /// <param name="blockType">Rule type.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="metadata">The rule metadata.</param>
    /// <returns> Rule instance, or null for an unsupported type. </returns>
    public ICssRule CreateByType(short blockType, StyleSheetContext reader, ICssRule metadata)
    {
        // Codes 7 to 10 and any value outside 0 to 11 return null, so callers must handle a null
        // rule.
        switch (blockType)
        {
            case 1:
                {
                    return new CssStyleDeclaration2(reader, metadata);
                }
            case 4:
                {
                    return new CssStyleDeclaration(reader, metadata);
                }
            case 2:
                {
                    return new StyleRule(reader, metadata);
                }
            case 5:
                {
                    return new FontFaceRule(reader, metadata);
                }
            case 3:
                {
                    return new CssStyleRule(reader, metadata);
                }
            case 6:
                {
                    return new CssRule(reader, metadata);
                }
            case 0:
                {
                    return new EmptyRecord(reader, metadata);
                }
            case 11:
                {
                    return new FontFaceRule2(reader, metadata);
                }
            case 7:
            case 8:
            case 9:
            case 10:
            default:
                return null;
        }
    }

    /// <summary>
    /// Creates the default rule instance
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="metaData">The rule metadata.</param>
    /// <returns>The rule instance.</returns>
    public ILabeledContent CreateDefault(StyleSheetContext reader, ICssRule metaData)
    {
        // This builds the same rule type that code 1 yields in CreateByType.
        return new CssStyleDeclaration2(reader, metaData);
    }

    /// <summary>
    /// Creates a new instance of the <see cref="ObjectFactory6"/> class.
    /// </summary>
    public static ObjectFactory6 Create()
    {
        // Each call returns a new instance, and the factory itself holds no state.
        return new ObjectFactory6();
    }
}
