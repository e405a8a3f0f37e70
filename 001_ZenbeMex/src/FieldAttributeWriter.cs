/// <summary>
/// Writes a primary class attribute, two secondary ones when includeExtra is set, and then the
/// shared attributes through WriteCommon with false.
/// </summary>
internal sealed class FieldAttributeWriter : AttributeWriter
{
    private readonly bool includeExtra;

    internal FieldAttributeWriter(bool includeExtra)
    {
        this.includeExtra = includeExtra;
    }

    protected override void WriteAttributes(DocumentContext5 context, FieldCollection fields)
    {
        fields.Set(new ClassAttribute(StringTable.GetString(1247615198), ColorKind2.Primary));
        // includeExtra is fixed at construction, so one writer always writes the same set.
        if (includeExtra)
        {
            fields.Set(new ClassAttribute(StringTable.GetString(1247615929), ColorKind2.Secondary));
            fields.Set(new ClassAttribute(StringTable.GetString(1247615912), ColorKind2.Secondary));
        }

        AttributeWriter.WriteCommon(context, fields, false);
    }
}
