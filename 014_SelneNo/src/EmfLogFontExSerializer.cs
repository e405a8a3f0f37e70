/*
 * Reads and writes the extended logical font record: first the base logical font through
 * EmfLogFontSerializer, then a 256-byte block of UTF-16 text holding the full name, style and
 * script, so the reader and writer must keep the same layout.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;
using System.IO;

internal sealed class EmfLogFontExSerializer {
    public static EmfLogFontEx ReadLogFontEx(BinaryReader reader) {
        EmfLogFontEx emfLogFontEx = new EmfLogFontEx(EmfLogFontSerializer.ReadLogFont(reader));
        byte[] numArray = reader.ReadBytes(256);
        // Bytes 0–127 hold 64 name characters, and two 64-byte parts hold 32 characters each;
        // GetString keeps the null padding in the strings.
        emfLogFontEx.FullName = System.Text.Encoding.Unicode.GetString(numArray, 0, 128);
        emfLogFontEx.Style = System.Text.Encoding.Unicode.GetString(numArray, 128, 64);
        emfLogFontEx.Script = System.Text.Encoding.Unicode.GetString(numArray, 128 + 64, 64);
        return emfLogFontEx;
    }

    public static void WriteLogFontEx(BinaryWriter writer, EmfLogFontEx logFont) {
        EmfLogFontSerializer.WriteLogFont(writer, logFont);
        // The strings are padded with null characters to 64, 32 and 32 characters so that they
        // fill the block that the reader expects.
        writer.Write(System.Text.Encoding.Unicode.GetBytes(logFont.FullName.PadRight(64, '\0')));
        writer.Write(System.Text.Encoding.Unicode.GetBytes(logFont.Style.PadRight(32, '\0')));
        writer.Write(System.Text.Encoding.Unicode.GetBytes(logFont.Script.PadRight(32, '\0')));
    }
}
