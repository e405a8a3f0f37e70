/*
 * Appends one Cad100 attribute after the base writer's subclass data.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class BlockGripSerializer : BlockGripWriter
{
    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
    {
        base.WriteSubclassData(obj, writer);
        // The discarded cast throws InvalidCastException unless obj is a CadBlockXYGrip.
        _ = (CadBlockXYGrip)obj;
        writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313019));
    }
}
