/*
 * Reads one record from a binary stream: a 32-bit code and a 16-bit version. Only for version 2
 * does it go on to read two zero-terminated strings and a mode; modes 1 and 3 add a target string,
 * and mode 3 also adds an offset. Other versions and modes leave the remaining fields null or
 * zero, and the reader stops right after the last item read.
 */
using System;
using System.IO;
using System.Text;

internal sealed class ParsedRecord
{
    internal int Code;
    internal int Version;
    internal string Title;
    internal string Description;
    internal int Mode;
    internal string Target;
    internal int Offset;
    internal ParsedRecord(BinaryReader reader)
    {
        Code = reader.ReadInt32();
        Version = reader.ReadUInt16();
        if (Version == 2)
        {
            Title = ReadTerminatedString(reader);
            Description = ReadTerminatedString(reader);
            // This 16-bit value is read only to advance the stream and is discarded.
            reader.ReadUInt16();
            Mode = reader.ReadUInt16();
            switch (Mode)
            {
                case 1:
                    reader.ReadUInt16();
                    Target = ReadTerminatedString(reader);
                    reader.ReadUInt16();
                    break;
                case 3:
                    reader.ReadInt32();
                    Target = ReadTerminatedString(reader);
                    Offset = reader.ReadInt32();
                    break;
            }
        }
    }
    private static string ReadTerminatedString(BinaryReader reader)
    {
        StringBuilder builder = new StringBuilder();
        char ch;
        // Each character is decoded with the reader's encoding until a NUL. If the stream ends
        // first, ReadChar throws EndOfStreamException.
        while ((ch = reader.ReadChar()) != 0)
        {
            builder.Append(ch);
        }
        return builder.ToString();
    }
}
