/*
 * Reads ten consecutive bytes into a ProfileData, casting each one to its own enum type in a fixed
 * order.
 */
using System.Runtime.CompilerServices;
using System.IO;

internal sealed class ProfileReader : RecordReaderBase 
{
    public ProfileReader() 
    {
    }

    internal override Record4 Read(BinaryReader reader) 
    {
        ProfileData h = new ProfileData();
        // The casts do no range checking, so a byte with no named member is stored as an undefined
        // enum value.
        h.d((SpeedMode)reader.ReadByte());
        h.d((ModeHint)reader.ReadByte());
        h.d((GainLevel)reader.ReadByte());
        h.d((EchoType)reader.ReadByte());
        h.d((FilterType)reader.ReadByte());
        h.d((JitterMode)reader.ReadByte());
        h.d((KeyMode)reader.ReadByte());
        h.d((WidthMode)reader.ReadByte());
        h.d((XMode)reader.ReadByte());
        h.d((ZoneMode)reader.ReadByte());
        return h;
    }
}
