/*
 * Writes a DIMASSOC object as tagged CAD attributes. The base object data goes first, then the
 * dimension reference and its flags, then one block per object-snap point reference. The order of
 * the WriteAttribute calls is the order of the output.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;

internal sealed class DimAssocWriter : CadObjectWriter2
{
    protected override string GetTypeName()
    {
        return "DIMASSOC";
    }
    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter tags)
    {
        // The base writer must emit its common data before this subclass data, so it is called
        // first.
        base.WriteSubclassData(obj, tags);
        CadDimAssoc dimAssoc = (CadDimAssoc)obj;
        tags.WriteAttribute(CadEntityAttribute.Cad330, dimAssoc.DimensionObjectId);
        tags.WriteAttribute(CadEntityAttribute.Cad090, dimAssoc.AssociativityFlag);
        tags.WriteAttribute(CadEntityAttribute.Cad070, dimAssoc.TransSpaceFlag);
        tags.WriteAttribute(CadEntityAttribute.Cad071, dimAssoc.RotatedDimensionType);
        // Each point reference is written as a complete block before the next one, and an empty
        // collection writes no blocks.
        foreach (CadOsnapPointRef pointRef in dimAssoc.CadOsnapPointRefs)
        {
            WriteOsnapPointRef(pointRef, tags);
        }
    }
    void WriteOsnapPointRef(CadOsnapPointRef v, CadFileWriter tags)
    {
        tags.WriteAttribute(CadEntityAttribute.Cad001, v.ClassName);
        tags.WriteAttribute(CadEntityAttribute.Cad072, v.OsnapType);
        // The 331 and 332 codes repeat once per ID, so an empty list leaves out that code
        // entirely, while the scalar codes around it are always written.
        foreach (string mainObjectId in v.MainObjectIds)
        {
            tags.WriteAttribute(CadEntityAttribute.Cad331, mainObjectId);
        }
        tags.WriteAttribute(CadEntityAttribute.Cad073, v.MainObjectSubentType);
        tags.WriteAttribute(CadEntityAttribute.Cad091, v.MainObjectGsMarker);
        tags.WriteAttribute(CadEntityAttribute.Cad301, v.HandleXrefObject);
        tags.WriteAttribute(CadEntityAttribute.Cad040, v.GeometryParameter, false);
        // The snap point is split across three codes, 10, 20 and 30, one for each coordinate.
        tags.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, v.OsnapPoint);
        foreach (string intersectionObjectId in v.IntersectionObjectIds)
        {
            tags.WriteAttribute(CadEntityAttribute.Cad332, intersectionObjectId);
        }
        tags.WriteAttribute(CadEntityAttribute.Cad074, v.IntersctionObjectSubentType);
        tags.WriteAttribute(CadEntityAttribute.Cad092, v.IntersctionObjectGsMarker);
        tags.WriteAttribute(CadEntityAttribute.Cad302, v.HandleIntersectionXrefObject);
        tags.WriteAttribute(CadEntityAttribute.Cad075, v.HasLastPointRef);
    }
}
