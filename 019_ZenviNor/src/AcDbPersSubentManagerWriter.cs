/*
 * Writes the subclass section of a persistent sub-entity manager object: the shared base data
 * first, then one code-90 attribute for each integer in the object's Attribute90List.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;

internal class AcDbPersSubentManagerWriter : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetSubclassName()
    {
        return ResourceStrings2.GetString(-923312215);
    }

    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);
        // The cast throws InvalidCastException if this writer is given any other kind of CAD
        // object.
        var list = ((ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbPersSubentManager)cadObject).Attribute90List;

        // Values keep their list order, and an empty list adds nothing after the base data.
        foreach (int value in list)
        {
            writer.WriteAttribute(
                ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090,
                value);
        }
    }
}
