/// <summary>
/// Field-character check over a fixed set of field types; duplicate types passed in collapse in the
/// UniqueSet, and aboz returns the negation of ehts on the character's FieldType.
/// </summary>
internal sealed class FieldTypeFilter : IFieldCharCheck
{
    private readonly UniqueSet<ZenbeMex.Fields.FieldType> fieldTypes;

    internal FieldTypeFilter(params ZenbeMex.Fields.FieldType[] types)
    {
        fieldTypes = new UniqueSet<ZenbeMex.Fields.FieldType>();
        foreach (ZenbeMex.Fields.FieldType type in types)
        {
            fieldTypes.Add(type);
        }
    }

    bool IFieldCharCheck.aboz(ZenbeMex.Fields.FieldChar fieldChar)
    {
        return !fieldTypes.ehts(fieldChar.FieldType);
    }
}
