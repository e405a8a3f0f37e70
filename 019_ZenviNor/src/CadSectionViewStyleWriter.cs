/*
 * Writes a section view style as code and value pairs after the base object data. A first subclass
 * block carries the version, the description, the recompute flag and two further fields. A second
 * subclass marker follows, with settings grouped under code 71 indices 0 to 4. The groups cover
 * flags, then identifier and arrow, then cutting-plane and bend lines, then view label, then
 * hatch. The hatch group ends with a counted list of angles. The order of the calls is the file
 * layout, so reordering them changes the output.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadSectionViewStyleWriter : CadObjectWriter2
{
    [SpecialName]
    protected override string __nccee5204db7a81a8c7f43a5f()
    {
        return ResourceStrings2.GetString(-923313134);
    }

    protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter writer)
    {
        base.WriteSubclassData(baseObject, writer);
        CadSectionViewStyle cadSectionViewStyle = (CadSectionViewStyle)baseObject;
        writer.WriteAttribute(CadEntityAttribute.Cad070, cadSectionViewStyle.ModelDocClassVersion);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad003, cadSectionViewStyle.Description);
        // Wrapping the flag in a nullable selects the optional-attribute overload; the value
        // passed is never null.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad290, new bool?(cadSectionViewStyle.IsModifiedForRecompute));
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad300, cadSectionViewStyle.gkbt);
        CadFileWriter fileWriter = writer;
        CadEntityAttribute dxfPointerCode = CadEntityAttribute.Cad090;
        // A missing value becomes 0 through GetValueOrDefault before it reaches the writer.
        int? val = cadSectionViewStyle.gkbu;
        fileWriter.WriteAttribute(dxfPointerCode, val.GetValueOrDefault());
        // Raw code 100 opens the second subclass block.
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923316123));
        writer.WriteAttribute(CadEntityAttribute.Cad070, cadSectionViewStyle.ClassVersion);
        // Code 71 markers 0, 1, 2, 3 and 4 each open the group of settings that follows them.
        writer.WriteAttribute(CadEntityAttribute.Cad071, (short)0);
        writer.WriteAttribute(CadEntityAttribute.Cad090, cadSectionViewStyle.Flags);
        writer.WriteAttribute(CadEntityAttribute.Cad071, (short)1);
        writer.WriteAttribute(CadEntityAttribute.Cad340, cadSectionViewStyle.IdentifierStyleHandle);
        writer.WriteAttribute(CadEntityAttribute.Cad062, cadSectionViewStyle.IdentifierColor);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.IdentifierHeight, false);
        writer.WriteAttribute(CadEntityAttribute.Cad340, cadSectionViewStyle.ArrowStartSymbolHandle);
        writer.WriteAttribute(CadEntityAttribute.Cad340, cadSectionViewStyle.ArrowEndSymbolHandle);
        writer.WriteAttribute(CadEntityAttribute.Cad062, cadSectionViewStyle.ArrowSymbolColor);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.ArrowSymbolSize, false);
        writer.WriteAttribute(CadEntityAttribute.Cad300, cadSectionViewStyle.IdentifierExcludeCharacters);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.IdentifierOffset, false);
        // Enum-typed positions and line weights are written as their integer values.
        writer.WriteAttribute(CadEntityAttribute.Cad090, (int)cadSectionViewStyle.IdentifierPosition);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.ArrowSymbolExtensionLength, false);
        writer.WriteAttribute(CadEntityAttribute.Cad090, (int)cadSectionViewStyle.ArrowPosition);
        writer.WriteAttribute(CadEntityAttribute.Cad071, (short)2);
        writer.WriteAttribute(CadEntityAttribute.Cad340, cadSectionViewStyle.PlaneLTypeHandle);
        writer.WriteAttribute(CadEntityAttribute.Cad090, (int)cadSectionViewStyle.CuttingPlaneLineWeight);
        writer.WriteAttribute(CadEntityAttribute.Cad062, cadSectionViewStyle.CuttingPlaneColor);
        writer.WriteAttribute(CadEntityAttribute.Cad340, cadSectionViewStyle.BendLTypeHandle);
        writer.WriteAttribute(CadEntityAttribute.Cad090, (int)cadSectionViewStyle.BendLineWeight);
        writer.WriteAttribute(CadEntityAttribute.Cad062, cadSectionViewStyle.BendLineColor);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.BendLineLength, false);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.EndLineLength, false);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.EndLineOvershoot, false);
        writer.WriteAttribute(CadEntityAttribute.Cad071, (short)3);
        writer.WriteAttribute(CadEntityAttribute.Cad340, cadSectionViewStyle.ViewLabelTextStyleHandle);
        writer.WriteAttribute(CadEntityAttribute.Cad062, cadSectionViewStyle.ViewLabelTextColor);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.ViewLabelTextHeight, false);
        writer.WriteAttribute(CadEntityAttribute.Cad090, cadSectionViewStyle.ViewLabelAttachment);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.ViewLabelOffset, false);
        writer.WriteAttribute(CadEntityAttribute.Cad090, cadSectionViewStyle.ViewLabelAlignment);
        writer.WriteAttribute(CadEntityAttribute.Cad300, cadSectionViewStyle.ViewLabelPattern);
        writer.WriteAttribute(CadEntityAttribute.Cad071, (short)4);
        writer.WriteAttribute(CadEntityAttribute.Cad062, cadSectionViewStyle.HatchColor);
        writer.WriteAttribute(CadEntityAttribute.Cad062, cadSectionViewStyle.HatchBackgroundColor);
        writer.WriteAttribute(CadEntityAttribute.Cad300, cadSectionViewStyle.HatchPattern);
        writer.WriteAttribute(CadEntityAttribute.Cad040, cadSectionViewStyle.HatchScale, false);
        writer.WriteAttribute(CadEntityAttribute.Cad090, cadSectionViewStyle.HatchTransparency);
        // These two flags are written as constant false, whatever the object holds.
        writer.WriteAttribute(CadEntityAttribute.Cad290, false);
        writer.WriteAttribute(CadEntityAttribute.Cad290, false);
        // The count precedes the angles so a reader knows how many code-40 values follow. For
        // example, two angles give 90 = 2, then two 40 lines.
        writer.WriteAttribute(CadEntityAttribute.Cad090, cadSectionViewStyle.HatchAngels.Count);
        foreach (double value in cadSectionViewStyle.HatchAngels)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad040, value, false);
        }
    }
}
