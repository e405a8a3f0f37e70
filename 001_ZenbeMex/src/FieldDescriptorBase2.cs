/// <summary>
/// Holds a field's source context, name, optional separator and argument, and turns them into field
/// code and a sort key. ToFieldCode escapes the name, resolves it through the source in the default
/// mode, and appends the separator and quote-escaped argument only when the separator is valid.
/// BuildSortKey joins the same parts without escaping.
/// </summary>
internal abstract class FieldDescriptorBase2 : ContentBase2
{
    protected FieldDescriptorBase2(FieldContext6 source, string name, string separator, string argument)
    {
        SetSource(source);
        SetName(name);
        this.separator = separator;
        this.SetArgument(argument);
    }

    private readonly string separator;

    internal override string ToFieldCode()
    {
        string escapedName = StringEscaper.EscapeIdentifier(this.GetName());
        string resolved = this.GetSource().Resolve(escapedName, FieldContext6.Default.GetMode());

        // The separator alone decides whether the argument is emitted. An argument set without a
        // valid separator is ignored in both outputs.
        if (StringHelper.IsValid(this.separator))
        {
            string escapedArgument = StringEscaper.EscapeDoubleQuotes(this.GetArgument());
            return StringTable2.Lookup(-2076716280) + resolved + this.separator + StringTable2.Lookup(-2076873935) + escapedArgument + StringTable2.Lookup(-2076439891);
        }

        return StringTable2.Lookup(-2076716280) + resolved + StringTable2.Lookup(-2076913842);
    }

    protected override string BuildSortKey()
    {
        if (!StringHelper.IsValid(this.separator))
            return this.GetName();

        // For example, name N, separator ':' and argument x give the sort key "N:x". Without a
        // valid separator the key is just N.
        return this.GetName() + this.separator + this.GetArgument();
    }

    protected FieldContext6 GetSource()
    {
        return this.source;
    }

    private void SetSource(FieldContext6 value)
    {
        this.source = value;
    }

    private FieldContext6 source;

    protected string GetName()
    {
        return this.name;
    }

    private void SetName(string value)
    {
        this.name = value;
    }
    private string name;

    protected string GetArgument()
    {
        return this.argument;
    }

    private void SetArgument(string value)
    {
        this.argument = value;
    }

    private string argument;
    /// <summary>
    /// Every instance returns this same shared version object.
    /// </summary>
    private static readonly VersionInfo version = new VersionInfo(0, 1, 0);

    internal override VersionInfo GetVersion()
    {
        return version;
    }
}
