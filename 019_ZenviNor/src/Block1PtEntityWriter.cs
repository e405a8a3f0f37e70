/*
 * Writes the subclass data of a block one-point parameter entity in a fixed order: the base
 * subclass data, a subclass marker, every block parameter, a second marker, the code values of the
 * second xdata entry, then every point parameter. Reordering these writes changes the written
 * layout.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

internal abstract class Block1PtEntityWriter : CadWriterBase
{
    protected override void WriteSubclassData(CadBaseObject entity, CadFileWriter writer)
    {
        base.WriteSubclassData(entity, writer);
        CadBlock1PtParameters parameters = (CadBlock1PtParameters)entity;
        writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313818));
        foreach (CadParameter parameter in parameters.BlockParameterList)
        {
            writer.WriteAttribute(parameter.Type, parameter, false);
        }
        writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313795));
        // Index 1 is read directly, so the container must hold at least two xdata entries.
        foreach (CadCodeValue codeValue in parameters.XdataContainer.Xdatas[1].DataList)
        {
            writer.WriteCodeValue(codeValue);
        }
        foreach (CadParameter pointParameter in parameters.Block1PtParameterList)
        {
            writer.WriteAttribute(pointParameter.Type, pointParameter, false);
        }
    }
}
