/*
 * Writes a CAD visual style object under the name VS. After the base subclass data, it writes
 * every entry of VisualStyleParameters as an attribute with its key and parameter, passing false.
 */
using System.Collections.Generic;

internal sealed class VisualStyleSerializer : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetObjectName()
    {
        return "VS";
    }

    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);
        // The cast requires a CadVisualStyle; any other object type throws InvalidCastException
        // here.
        foreach (KeyValuePair<ZenviNor.FileFormats.Cad.CadEntityAttribute, ZenviNor.FileFormats.Cad.CadParameters.CadParameter> visualStyleParameter in ((ZenviNor.FileFormats.Cad.CadObjects.CadVisualStyle)cadObject).VisualStyleParameters)
        {
            writer.WriteAttribute(visualStyleParameter.Key, visualStyleParameter.Value, false);
        }
    }
}
