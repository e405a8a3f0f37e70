using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

/// <summary>
/// Writes block scale actions.
/// </summary>
internal sealed class BlockScaleActionWriter : BlockActionWriter
{
    /// <summary>
    /// Writes the subclass data.
    /// </summary>
    /// <param name="cadObj">The cad object.</param>
    /// <param name="writer">The writer.</param>
    protected override void WriteSubclassData(CadBaseObject cadObj, CadFileWriter writer)
    {
        // The base subclass data is written first, then the base point data, then the subclass
        // marker, so this order must match what the reader expects.
        base.WriteSubclassData(cadObj, writer);

        CadBlockScaleAction action = (CadBlockScaleAction)cadObj;
        WriteBasePointData(action, writer);
        writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313394));

        // Each parameter is written with its own type as the group code.
        foreach (CadParameter parameter in action.BlockScaleActionList) { writer.WriteAttribute(parameter.Type, parameter, false); }
    }
}
