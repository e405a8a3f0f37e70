/// <summary>
/// Holds style values decoded from a tagged binary message. ReadStyle reads a length prefix, then
/// loops over tags, storing known field numbers and skipping the rest by wire type until a zero
/// field number ends it.
/// </summary>
internal sealed class DocumentStyle
{
    internal float Left;
    internal float Right;
    internal bool Underlined;
    internal float FontSize;
    internal float CharacterSpacing;
    internal float LineHeight;
    internal bool Italic;
    internal int Weight;
    internal int Color;
    internal bool Hidden;

    internal void ReadStyle(ByteReader2 reader)
    {
        // The prefix must be read before the first tag, or its bytes would be parsed as a tag.
        reader.ReadLengthPrefix();

        while (true)
        {
            // Fields missing from the message keep their current values, since nothing is reset. A
            // repeated field number overwrites the earlier value, so the last one wins.
            ReadToken tag = reader.ReadTagWire();
            switch (tag.fieldNumber)
            {
                case 0:
                    return;
                case 1:
                    Left = reader.ReadFloat();
                    break;
                case 10:
                    Right = reader.ReadFloat();
                    break;
                case 13:
                    Underlined = reader.ReadBool();
                    break;
                case 15:
                    FontSize = reader.ReadFloat();
                    break;
                case 16:
                    CharacterSpacing = reader.ReadFloat();
                    break;
                case 17:
                    LineHeight = reader.ReadFloat();
                    break;
                case 18:
                    Italic = reader.ReadBool();
                    break;
                case 20:
                    Weight = reader.ReadVarInt32();
                    break;
                case 21:
                    Color = reader.ReadVarInt32();
                    break;
                case 22:
                    Hidden = reader.ReadBool();
                    break;
                default:
                    // Skipping by wire type keeps the loop in step past unrecognised fields.
                    reader.SkipField(tag.wireType);
                    break;
            }
        }
    }
}
