/// <summary>
/// A profile element that writes its constructor-given string as a single named value. Both the
/// value name and TypeName come from the string table.
/// </summary>
internal sealed class NamedValueWriter : ProfileElement
{
    private readonly string value;

    internal NamedValueWriter(RenderContext3 context, string value) : base(context)
    {
        this.value = value;
    }

    [AutoporterFlag(true)]
    internal override void Write(ImageResourceWriter writer)
    {
        writer.WriteNamedValue(StringTable.DecodeString(2109725962), this.value);
    }

    internal override string TypeName
    {
        get { return StringTable.DecodeString(2109713287); }
    }
}
