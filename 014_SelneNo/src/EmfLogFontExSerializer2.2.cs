/*
 * Reads and writes an extended EMF log font: first the base log font through EmfLogFontIO, then a
 * fixed 256-byte tail of three UTF-16 strings.
 */
using System.IO;
using System.Text;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfLogFontExSerializer2
{
    public EmfLogFontExSerializer2()
    {
    }

    public static EmfLogFontEx ReadLogFontEx(BinaryReader reader)
    {
        byte[] tail;

        EmfLogFontEx result = new EmfLogFontEx(EmfLogFontIO.ReadLogFont(reader));

        // The tail holds 64, 32 and 32 UTF-16 characters, and the strings keep their trailing null
        // characters. If the stream ends early, ReadBytes returns fewer bytes and GetString
        // throws, because the offsets run past the end of the array.
        tail = reader.ReadBytes(256);

        result.FullName = Encoding.Unicode.GetString(tail, 0, 128);
        result.Style = Encoding.Unicode.GetString(tail, 128, 64);
        result.Script = Encoding.Unicode.GetString(tail, 192, 64);

        return result;
    }

    /// <summary>
    /// Strings are padded with null characters to 64, 32 and 32 UTF-16 characters, so the output
    /// fills the 128/64/64 layout read above.
    /// </summary>
    public static void WriteLogFontEx(BinaryWriter writer, EmfLogFontEx toSave)
    {
        EmfLogFontIO.WriteLogFont(writer, toSave);
        // PadRight never shortens a string, so each string must fit its width for the fixed layout
        // to hold.
        writer.Write(Encoding.Unicode.GetBytes(toSave.FullName.PadRight(64, '\0')));
        writer.Write(Encoding.Unicode.GetBytes(toSave.Style.PadRight(32, '\0')));
        writer.Write(Encoding.Unicode.GetBytes(toSave.Script.PadRight(32, '\0')));
    }
}
