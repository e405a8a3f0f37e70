/*
 * Reading wraps the base font from EmfLogFontExSerializer in an EmfLogFontExDv and then reads a
 * design vector after it. Writing adds the design vector only when the font is an EmfLogFontExDv.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;
using System.IO;

internal sealed class EmfLogFontExSerializer2
{
    public static EmfLogFontEx ReadLogFontEx(BinaryReader reader)
    {
        EmfLogFontEx result = new EmfLogFontExDv(EmfLogFontExSerializer.ReadLogFontEx(reader));
        ((EmfLogFontExDv)result).DesignVector = EmfDesignVectorSerializer.ReadDesignVector(reader);
        return result;
    }

    public static void WriteLogFontEx(BinaryWriter writer, EmfLogFontEx font)
    {
        EmfLogFontExSerializer.WriteLogFontEx(writer, font);
        if (font is EmfLogFontExDv)
            EmfDesignVectorSerializer.WriteDesignVector(writer, ((EmfLogFontExDv)font).DesignVector);
    }
}
