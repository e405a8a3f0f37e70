/// <summary>
/// Writes a single named entry holding the reference string given at construction, under a key
/// taken from the resource strings. TypeName also comes from the resource strings.
/// </summary>
internal sealed class ReferenceWriter : NamedObjectBase
{
    private readonly string reference;

    internal ReferenceWriter(ConversionContext context, string reference)
        : base(context)
    {
        this.reference = reference;
    }

    [Portable(true)]
    internal override void WriteFields(OffsetTableWriter writer)
    {
        writer.WriteEntry(ResourceStrings2.GetString(-922785159), this.reference);
    }

    internal override string TypeName
    {
        get
        {
            return ResourceStrings2.GetString(-922786510);
        }
    }
}
