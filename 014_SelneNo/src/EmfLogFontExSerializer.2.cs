/// <summary>
/// Reads and writes a font description that may carry a design vector after its base fields.
/// </summary>
internal sealed class EmfLogFontExSerializer
{
    public EmfLogFontExSerializer()
    {
    }

    public static global::SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFontEx ReadLogFont(global::System.IO.BinaryReader reader)
    {
        // Reading always returns the design-vector form, with the vector read right after the base
        // fields.
        return new global::SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFontExDv(EmfLogFontExSerializer2.ReadLogFontEx(reader)) {
            DesignVector = mrz.dgrr(reader)
        };
    }

    public static void WriteLogFont(global::System.IO.BinaryWriter writer, global::SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFontEx font)
    {
        EmfLogFontExSerializer2.WriteLogFontEx(writer, font);
        // Writing adds the vector only when the font is of the design-vector type.
        if ((font is global::SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFontExDv))
        {
            mrz.dgrs(writer, ((global::SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFontExDv)font).DesignVector);
        }
        return ;
    }
}
