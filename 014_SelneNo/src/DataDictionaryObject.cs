/*
 * Dictionary object that sets its type to ACMDATADICTIONARY and dispatches to the visitor's
 * VisitEntity48.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class DataDictionaryObject : NamedEntityBase
{
    public DataDictionaryObject()
    {
        SetObjectType(CadObjectTypeName.ACMDATADICTIONARY);
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity48(this);
    }
}
