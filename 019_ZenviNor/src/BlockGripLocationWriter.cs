/*
 * Writes a grip location component by writing the base serializer's data first. It then writes a
 * subclass marker string under attribute 100, followed by the grip flags and the value as optional
 * attributes.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

#pragma warning disable CS1591
/// <summary>
/// Writes Cad block grip location component data
/// </summary>
sealed internal class BlockGripLocationWriter : DbEvalExprSerializer
{
    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter cadWriter)
    {
        // Base data must come first so the inherited fields precede this subclass's fields in the
        // output.
        base.WriteSubclassData(obj, cadWriter);

        CadBlockGripLocationComponent ent = (CadBlockGripLocationComponent)obj;
        cadWriter.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313624));
        cadWriter.WriteOptionalAttribute(CadEntityAttribute.Cad091, ent.GripOPMFlags);
        cadWriter.WriteOptionalAttribute(CadEntityAttribute.Cad300, ent.Value);
    }
}
#pragma warning restore CS1591
