/// <summary>
/// Writes the subclass data of a CAD block element. The base class writes its part first. Then come
/// a fixed marker under the Cad100 attribute, the optional Cad300, Cad098 and Cad099 attributes,
/// and every code-value pair of the element's first xdata entry, in that order.
/// </summary>
internal abstract class CadWriterBase : DbEvalExprSerializer
{
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);
        // The direct cast throws InvalidCastException for any other object type, so callers must
        // pass a CadBlockElement.
        ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockElement element = (ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockElement)cadObject;
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313522));
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad300, element.Label);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad098, element.OptionalValue1);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad099, element.OptionalValue2);
        // Index 0 is read with no count check, so the element must carry at least one xdata entry.
        foreach (ZenviNor.FileFormats.Cad.CadCodeValue codeValue in element.XdataContainer.Xdatas[0].DataList)
        {
            writer.WriteCodeValue(codeValue);
        }
    }
}
