/*
 * Writes a block flip action's subclass data: the base class writes the shared action fields
 * first, then a subclass marker, then each parameter in the flip parameter list under its own type
 * code, in list order.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed class BlockFlipActionWriter : BlockActionWriter
{
    protected override void WriteSubclassData(CadBaseObject cadBaseObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadBaseObject, writer);
        CadBlockFlipAction cadBlockFlipAction = (CadBlockFlipAction)cadBaseObject;
        writer.WriteAttribute(CadEntityAttribute.Cad100, "AcDbBlockFlipAction");
        foreach (CadParameter cadParameter in cadBlockFlipAction.BlockFlipActionParameterList)
        {
            writer.WriteAttribute(cadParameter.Type, cadParameter, false);
        }
    }
}
