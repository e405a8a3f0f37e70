/*
 * Writes a DetailViewStyle as a fixed sequence of coded attributes after the base class has
 * written the common object data. Order matters because each value is identified only by its code
 * and its place in the sequence, and several codes repeat. Cad071 markers numbered 0 through 4
 * split the style's settings into groups.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

#nullable disable

internal sealed class CadEntityWriter3 : CadObjectWriter2
{
  protected override string __nccee5204db7a81a8c7f43a5f() => ResourceStrings2.GetString(-923313134);

  protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
  {
    // Base data comes first; the subclass marker and the style fields below must follow it.
    base.WriteSubclassData(obj, writer);
    // The cast throws InvalidCastException if any other object type is passed.
    DetailViewStyle style = (DetailViewStyle) obj;
    writer.WriteAttribute(CadEntityAttribute.Cad070, style.Version);
    writer.WriteAttribute(CadEntityAttribute.Cad003, style.StyleName);
    writer.WriteAttribute(CadEntityAttribute.Cad290, style.IsEnabled);
    // Code 100 with a resource string opens the style-specific section; Cad070 is then reused
    // right after it for the view type.
    writer.WriteAttribute(100, ResourceStrings2.GetString(-923312650));
    writer.WriteAttribute(CadEntityAttribute.Cad070, style.GetViewType());
    // Markers 0 to 4 separate the groups below, and groups 1 through 4 each start with a Cad340
    // value.
    writer.WriteAttribute(CadEntityAttribute.Cad071, (short) 0);
    writer.WriteAttribute(CadEntityAttribute.Cad090, style.GetFlags());
    writer.WriteAttribute(CadEntityAttribute.Cad071, (short) 1);
    writer.WriteAttribute(CadEntityAttribute.Cad340, style.GetPrefix());
    writer.WriteAttribute(CadEntityAttribute.Cad062, style.GetKind());
    writer.WriteAttribute(CadEntityAttribute.Cad040, style.GetWidth(), false);
    writer.WriteAttribute(CadEntityAttribute.Cad340, style.GetSuffix());
    writer.WriteAttribute(CadEntityAttribute.Cad062, style.GetShadeMode());
    writer.WriteAttribute(CadEntityAttribute.Cad040, style.GetScale(), false);
    writer.WriteAttribute(CadEntityAttribute.Cad300, style.GetLabel());
    writer.WriteAttribute(CadEntityAttribute.Cad040, style.GetHeight(), false);
    // Enum and unsigned values are cast here so that the short or int overload of WriteAttribute
    // is used.
    writer.WriteAttribute(CadEntityAttribute.Cad280, (short) style.GetAlignment());
    writer.WriteAttribute(CadEntityAttribute.Cad071, (short) 2);
    writer.WriteAttribute(CadEntityAttribute.Cad340, style.GetTemplate());
    writer.WriteAttribute(CadEntityAttribute.Cad090, (int) style.GetPrecision());
    writer.WriteAttribute(CadEntityAttribute.Cad062, style.GetStyle());
    writer.WriteAttribute(CadEntityAttribute.Cad071, (short) 3);
    writer.WriteAttribute(CadEntityAttribute.Cad340, style.GetPath());
    writer.WriteAttribute(CadEntityAttribute.Cad062, style.GetColor());
    writer.WriteAttribute(CadEntityAttribute.Cad040, style.GetOffset(), false);
    writer.WriteAttribute(CadEntityAttribute.Cad090, style.GetLayer());
    writer.WriteAttribute(CadEntityAttribute.Cad040, style.GetAngle(), false);
    writer.WriteAttribute(CadEntityAttribute.Cad090, style.GetWeight());
    writer.WriteAttribute(CadEntityAttribute.Cad300, style.GetComment());
    writer.WriteAttribute(CadEntityAttribute.Cad071, (short) 4);
    writer.WriteAttribute(CadEntityAttribute.Cad340, style.GetSource());
    writer.WriteAttribute(CadEntityAttribute.Cad090, (int) style.GetLinetype());
    writer.WriteAttribute(CadEntityAttribute.Cad062, style.GetPriority());
    writer.WriteAttribute(CadEntityAttribute.Cad340, style.GetTarget());
    writer.WriteAttribute(CadEntityAttribute.Cad090, (int) style.GetVisibility());
    writer.WriteAttribute(CadEntityAttribute.Cad062, style.GetGroup());
    writer.WriteAttribute(CadEntityAttribute.Cad280, (short) style.GetFlag());
  }
}
