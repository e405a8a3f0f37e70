/*
 * Reads a font name as a DwfString, creating a fresh instance on every read so that a previous
 * name is replaced rather than reused.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class DwfWhipOptionFontName : DwfWhipObject
{
    private DwfString name;

    public DwfString Value
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader dataReader)
    {
        base.ReadFrom(reader, dataReader);
        Value = new DwfString();
        Value.ReadString(dataReader);
        // The object is marked materialized before the token-kind check, so the binary path can
        // return early with the flag already set.
        IsMaterialized = true;
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            return;
        }

        reader.WriteTo(dataReader);
    }
}
