/*
 * Filters field characters by type, using a set of types filled once by the constructor.
 */
using ZenbeMex.Fields;

internal sealed class FieldTypeFilter : IFieldFilter
{
    private readonly IdSet<FieldType> mPermittedFieldTypes;

    internal FieldTypeFilter(params FieldType[] permitted)
    {
        this.mPermittedFieldTypes = new IdSet<FieldType>();
        foreach (FieldType permittedFieldType in permitted)
            this.mPermittedFieldTypes.eidy(permittedFieldType);
    }

    bool IFieldFilter.ctdf(FieldChar fieldChar)
    {
        // The result is the negation of querying the set with the character's type.
        return !this.mPermittedFieldTypes.eiea(fieldChar.FieldType);
    }
}
