/*
 * Writes a Message record to a BinaryWriter in a fixed order: the header cell address, the id, the
 * kind as a short, the offset, the pairs, one byte per entry, and then any trailer bytes. The kind
 * decides which pair and entry types are expected, so the layout changes with the kind.
 */
using System.IO;


using System.Runtime.Serialization.Formatters;
using System.Runtime.CompilerServices;

internal sealed class MessageWriter : RecordWriterBase2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MessageWriter"/> class.
    /// </summary>
    public MessageWriter()
    {
    }

    /// <summary>
    /// Serializes the provided message into the binary writer.
    /// </summary>
    /// <param name="record">The source object.</param>
    /// <param name="writer">The destination object.</param>
    internal override void WriteMessage(Record3 record, BinaryWriter writer)
    {
        Message value = (Message)record;

        RecordSerializer.WriteCellAddress(((CapEntryBase)value).GetHeader(), writer);

        writer.Write(value.GetId());
        writer.Write((short)value.GetKind());

        writer.Write(value.GetOffset());

        // The kind picks the element type for the pairs cast, and the cast throws
        // InvalidCastException if the stored pairs are of another type.
        if (VersionCheck.IsVersion((short)value.GetKind(), (short)11))
        {
            RecordSerializer.WriteColumnPairs((ColumnPair[])value.GetPairs(), writer);
        }
        else if (VersionCheck.IsVersion((short)value.GetKind(), (short)14))
        {
            RecordSerializer.WriteRowPairs((Int16Pair[])value.GetPairs(), writer);
        }
        else
        {
            RecordSerializer.WriteSwappedPairs((BrushTransform[])value.GetPairs(), writer);
        }

        for (int i = 0; i < value.GetEntries().Length; i++)
        {
            // This repeats the kind check for each entry. Both branches write a single byte, so
            // only the cast differs.
            if (VersionCheck.IsVersion((short)value.GetKind(), (short)11) == true)
            {
                ByteEntry chunkInfo = (ByteEntry)value.GetEntries()[i];

                writer.Write((byte)chunkInfo.GetValue());
            }
            else
            {
                ValueEntry chunkInfo = (ValueEntry)value.GetEntries()[i];

                writer.Write((byte)chunkInfo.GetValue());
            }
        }

        // A null or empty trailer writes nothing, so the output ends after the entry bytes.
        if (value.GetTrailer() != null && value.GetTrailer().Length > 0)
        {
            writer.Write(value.GetTrailer());
        }
    }
}
