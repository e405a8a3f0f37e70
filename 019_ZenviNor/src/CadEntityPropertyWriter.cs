/*
 * Writes a model definition object. After the base data it writes the name, the enabled flag, the
 * minimum and maximum corner points and the locked flag.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

#pragma warning disable CS1591
/// <summary>
/// Writes Cad model definition data
/// </summary>
sealed internal class CadEntityPropertyWriter : CadObjectWriter2
{
    protected override string GetDXFName() => ResourceStrings2.GetString(-923312632);

    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter cadWriter)
    {
        base.WriteSubclassData(obj, cadWriter);

        CadNavisworksModelDef ent = (CadNavisworksModelDef)obj;
        cadWriter.WriteAttribute(CadEntityAttribute.Cad001, ent.ModelDefName);
        cadWriter.WriteAttribute(CadEntityAttribute.Cad290, ent.IsEnabled());

        // Each point is written as three coordinate attributes, 10/20/30 for the minimum and
        // 11/21/31 for the maximum.
        cadWriter.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, ent.MinPoint);
        cadWriter.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, ent.MaxPoint);

        // This reuses attribute 290, so only its position after the points separates it from the
        // enabled flag.
        cadWriter.WriteAttribute(CadEntityAttribute.Cad290, ent.IsLocked());
    }
}
#pragma warning restore CS1591
