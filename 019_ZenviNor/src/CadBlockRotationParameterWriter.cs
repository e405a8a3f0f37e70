/*
 * Writes the subclass part of a block rotation parameter after the base block-parameter data. The
 * order is a subclass marker on code 100, two optional attributes, the raw code values of one
 * extended-data entry, and then each stored parameter under its own type code. The sequence of
 * writes is the output layout.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed class CadBlockRotationParameterWriter : BlockParametersWriter
{
    protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter writer)
    {
        // Base data is written first, so the shared block-parameter fields come before this
        // subclass's fields.
        base.WriteSubclassData(baseObject, writer);
        CadBlockRotationParameter cadBlockRotationParameter = (CadBlockRotationParameter)baseObject;
        writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313361));
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad305, cadBlockRotationParameter.Attribute305);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad306, cadBlockRotationParameter.Attribute306);
        // Entry 2 of the extended data is copied value by value, in its stored order.
        foreach (CadCodeValue codeValue in cadBlockRotationParameter.XdataContainer.Xdatas[2].DataList)
        {
            writer.WriteCodeValue(codeValue);
        }
        foreach (CadParameter parameter in cadBlockRotationParameter.BlockRotationParameterList)
        {
            // Each parameter writes itself under the code held in its own Type.
            writer.WriteAttribute(parameter.Type, parameter, false);
        }
    }
}
