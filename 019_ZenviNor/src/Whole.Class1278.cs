/// <summary>
/// Writes a block point parameter: the base block data first, then the AcDbBlockParameter subclass
/// marker, each parameter in list order, and finally the code values of the third extended-data
/// entry.
/// </summary>
internal sealed class BlockPointParameterWriter : Block1PtEntityWriter {
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject obj, CadFileWriter out_helper) {
        base.WriteSubclassData(obj, out_helper);

        ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockPointParameter seblObj = (ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockPointParameter)obj;
        out_helper.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, "AcDbBlockParameter");

        foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter param in seblObj.BlockPointParameterList) {
            out_helper.WriteAttribute(param.Type, param, false);
        }

        // Index 2 is read directly, so that entry must exist.
        foreach (ZenviNor.FileFormats.Cad.CadCodeValue obj2 in seblObj.XdataContainer.Xdatas[2].DataList) {
            out_helper.WriteCodeValue(obj2);
        }
    }
}
