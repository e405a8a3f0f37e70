/// <summary>
/// Object-array list built from params values; the DefaultConstructor-marked constructor starts it
/// empty.
/// </summary>
[Configuration(FormatKind.Array)]
internal sealed class ArgumentList : ObjectArrayList
{
    public ArgumentList(params object[] values) : base(values)
    {
    }

    [DefaultConstructor]
    private protected ArgumentList() : base(new object[0])
    {
    }
}
