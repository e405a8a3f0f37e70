/// <summary>
/// Extends the block parameter output with a flip parameter section. After the inherited data it
/// writes a subclass marker, the optional attributes 305 to 308, the code values kept in xdata
/// entry 2, and finally the optional attributes 309 and 96, always in that order.
/// </summary>
internal sealed class BlockFlipWriter : BlockParametersWriter {
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject cadObject, CadFileWriter writer) {
        base.WriteSubclassData(cadObject, writer);
        // Only CadBlockFlipParameter objects can be passed here; any other type fails this cast.
        ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockFlipParameter flip = (ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockFlipParameter)cadObject;
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313579));
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad305, flip.Attribute305);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad306, flip.Attribute306);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad307, flip.Attribute307);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad308, flip.Attribute308);
        foreach (ZenviNor.FileFormats.Cad.CadCodeValue codeValue in flip.XdataContainer.Xdatas[2].DataList) {
            writer.WriteCodeValue(codeValue);
        }
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad309, flip.Attribute309);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad096, flip.Attribute96);
    }
}
