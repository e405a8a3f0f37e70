/*
 * Serializes a text-style table record. The owned object is cast to a style table object, and a
 * shared owned-object header is written with its name, a fixed type marker and its flag. The
 * style's numeric and font attributes then follow in a fixed order.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class CadTextStyleWriter : CadOwnedObjectWriter
{
    protected override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923315273);
    }

    protected override void WriteObject(CadOwnedObjectBase a, CadFileWriter b)
    {
        CadStyleTableObject cadStyleTableObject = (CadStyleTableObject)a;
        WriteOwnedHeader(cadStyleTableObject, cadStyleTableObject.StyleName, ResourceStrings2.GetString(-923315269), cadStyleTableObject.StyleFlag, b);
        b.WriteAttribute(CadEntityAttribute.Cad040, cadStyleTableObject.FixedHeight, false);
        b.WriteAttribute(CadEntityAttribute.Cad041, cadStyleTableObject.WidthFactor, false);
        b.WriteAttribute(CadEntityAttribute.Cad050, cadStyleTableObject.ObliqueAngle, false);
        b.WriteAttribute(CadEntityAttribute.Cad071, cadStyleTableObject.TextGenerationFlag);
        b.WriteAttribute(CadEntityAttribute.Cad042, cadStyleTableObject.LastHeight, false);
        b.WriteAttribute(CadEntityAttribute.Cad003, cadStyleTableObject.PrimaryFontName);
        // The big-font name goes through the optional writer, while the primary font name above is
        // written unconditionally.
        b.WriteOptionalAttribute(CadEntityAttribute.Cad004, cadStyleTableObject.BigFontName);
    }
}
