/*
 * Reuses the attribute definition converter but reports its entity type as ATTRIB.
 */
using ZenviNor.FileFormats.Cad.CadConsts;

internal sealed class AttribEntityType : AttDefConverter
{
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.ATTRIB;
    }
}
