/*
 * Writes a break-data object: first the base fields, then the flags, owner handle and point count,
 * then each group of break-point parameters.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConstants;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BreakDataSerializer : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetSubclassName()
    {
        return ResourceStrings2.GetString(-923312993);
    }

    protected override void WriteSubclassData(CadBaseObject cadObj, CadFileWriter writer)
    {
        // Base data is written first so the common fields come before this subclass's attributes.
        base.WriteSubclassData(cadObj, writer);
        CadBreakData cadBreakData = (CadBreakData)cadObj;
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad070, cadBreakData.Flags);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad330, cadBreakData.OwnerHandle);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad090, cadBreakData.PointCount);
        foreach (System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadParameters.CadParameter> breakPointRef in cadBreakData.BreakPointRefList)
        {
            // Each parameter group starts with its own Cad100 attribute carrying a fixed resource
            // string, which keeps the groups apart in the output. Each parameter inside a group is
            // written under its own type code.
            writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313045));
            foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter item in breakPointRef)
            {
                writer.WriteAttribute(item.Type, item, false);
            }
        }
    }
}
