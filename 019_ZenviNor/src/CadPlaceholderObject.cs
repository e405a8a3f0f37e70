/// <summary>
/// A CAD base object that passes the ACDBPLACEHOLDER type name to the inherited fokl call on
/// construction, reports the matching DWG object type and hands itself to visitors.
/// </summary>
internal sealed class CadPlaceholderObject : ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject
{
    public CadPlaceholderObject()
    {
        fokl(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBPLACEHOLDER);
    }

    internal override ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType GetObjectType()
    {
        return ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACDBPLACEHOLDER;
    }

    internal override void Accept(ICadEntityVisitor visitor)
    {
        visitor.Visit(this);
    }
}
