/*
 * Writes a block alignment grip: the base grip data first, then a subclass marker from resources,
 * then each parameter of the grip's list in list order, each under its own type code.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed class BlockAligmentGripWriter : BlockGripWriter
{
    protected override void WriteSubclassData(CadBaseObject element, CadFileWriter writer)
    {
        base.WriteSubclassData(element, writer);
        CadBlockAligmentGrip t = (CadBlockAligmentGrip)element;
        writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313425));
        foreach (CadParameter element1 in t.BlockAligmentGripParameterList)
        {
            writer.WriteAttribute(element1.Type, element1, false);
        }
    }
}
