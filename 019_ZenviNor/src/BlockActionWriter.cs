/// <summary>
/// Writes the action section of a block action object after the base writer's data. It emits a
/// subclass marker, then every entry of BlockActionParameterList under its own type code, then the
/// raw code values held in xdata entry 1. WriteBasePointData is a helper for subclasses whose
/// actions carry a base point, and it adds a second marker and a fixed sequence.
/// </summary>
internal abstract class BlockActionWriter : CadWriterBase {
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject cadObject, CadFileWriter writer) {
        base.WriteSubclassData(cadObject, writer);
        // The cast throws if this writer is given an object that is not a CadBlockAction.
        ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockAction action = (ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockAction)cadObject;
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313867));
        foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter parameter in action.BlockActionParameterList) {
            writer.WriteAttribute(parameter.Type, parameter, false);
        }
        // Xdatas must hold an entry at index 1; its code values are copied out unchanged and in
        // order.
        foreach (ZenviNor.FileFormats.Cad.CadCodeValue codeValue in action.XdataContainer.Xdatas[1].DataList) {
            writer.WriteCodeValue(codeValue);
        }
    }
    protected void WriteBasePointData(ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockActionWithBasePt action, CadFileWriter writer) {
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313905));
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad092, action.Attribute92);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad093, action.Attribute93);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad301, action.Attribute301);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad302, action.Attribute302);
        // Xdata entries 2 and 3 are split around attribute 280, so the output order is 92, 93,
        // 301, 302, entry 2, 280, entry 3.
        foreach (ZenviNor.FileFormats.Cad.CadCodeValue codeValue in action.XdataContainer.Xdatas[2].DataList) {
            writer.WriteCodeValue(codeValue);
        }
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280, action.Attribute280);
        foreach (ZenviNor.FileFormats.Cad.CadCodeValue codeValue in action.XdataContainer.Xdatas[3].DataList) {
            writer.WriteCodeValue(codeValue);
        }
    }
}
