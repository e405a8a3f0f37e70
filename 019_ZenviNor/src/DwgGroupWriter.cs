/*
 * Writes the subclass section of a CAD group. It writes the base data, then the description, the
 * unnamed flag and the selectability flag under codes 300, 70 and 71, and then one code-340
 * attribute per hard-pointer handle.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class DwgGroupWriter : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetSubclassName()
    {
        return ResourceStrings2.GetString(-923312407);
    }

    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);

        // The cast throws InvalidCastException for any object that is not a CadGroup.
        var group = (ZenviNor.FileFormats.Cad.CadObjects.CadGroup)cadObject;

        writer.WriteAttribute(
            ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad300,
            group.Description);

        writer.WriteAttribute(
            ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070,
            group.UnnamedFlag);

        writer.WriteAttribute(
            ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad071,
            group.SelectabilityFlag);

        // Handles keep their collection order, and an empty collection writes no code-340 entries.
        foreach (string handle in group.HardPointerHandles)
        {
            writer.WriteAttribute(
                ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340,
                handle);
        }
    }
}
