/*
 * Parses a brush definition: a handle list, then a brush type, then a payload whose reader is
 * chosen by that type; the payload is attached to the definition before it is returned.
 */
using System.IO;

internal sealed class BrushReader : RecordParserBase
{
    private readonly int recordSize;

    internal BrushReader(int size)
    {
        recordSize = size;
    }

    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        BrushDefinition definition = new BrushDefinition();
        definition.SetHandle(RecordArrayReaders.ReadIntList(reader));
        definition.SetBrushType((BrushType2)reader.ReadUInt32());
        // Only the texture-fill reader receives this count; a record size of 40 gives 32.
        int remaining = recordSize - 8;
        BrushType2 brushType = definition.BrushType();
        BrushBase brush;
        switch (brushType)
        {
            case BrushType2.BrushTypeSolidColor:
                brush = (ValueWrapper7)new CollectionReader2().ReadPayload(reader);
                break;
            case BrushType2.BrushTypeHatchFill:
                brush = (ChannelBinding)new RecordReader12().ReadPayload(reader);
                break;
            case BrushType2.BrushTypeTextureFill:
                brush = (CompositeKey8)new EntityReader5(remaining).ReadPayload(reader);
                break;
            case BrushType2.BrushTypePathGradient:
                brush = (LayoutRecord2)new BinaryRecordReader2().ReadPayload(reader);
                break;
            case BrushType2.BrushTypeLinearGradient:
                brush = (ImageState2)new PropertiesReader().ReadPayload(reader);
                break;
            // Any type outside the five handled cases stops parsing with CorruptDataException
            // instead of guessing how long the payload is.
            default:
                throw new CorruptDataException("Unknown brush type " + definition.BrushType().ToString());
        }

        definition.SetBrush(brush);
        return definition;
    }
}
