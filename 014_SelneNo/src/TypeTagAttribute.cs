/// <summary>
/// Attribute that tags a target with one required type and optional arguments, at most once per
/// target.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Interface | System.AttributeTargets.Parameter, AllowMultiple = false)]
internal sealed class TypeTagAttribute : System.Attribute
{
    private readonly System.Type tagType;
    private readonly object[] tagArguments;

    public TypeTagAttribute(System.Type type)
    {
        if (type == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1523563486));
        }

        tagType = type;
    }

    /// <summary>
    /// A call with only a type binds to the one-argument constructor, so TagArguments stays null;
    /// with extra values it holds the array as passed.
    /// </summary>
    public TypeTagAttribute(System.Type type, params object[] arguments)
        : this(type)
    {
        tagArguments = arguments;
    }

    public System.Type GetTagType()
    {
        return tagType;
    }

    public object[] TagArguments
    {
        get
        {
            return tagArguments;
        }
    }
}
