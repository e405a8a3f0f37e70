/*
 * Reads and writes one typed entry. Read works out the payload size and hands the stream to the
 * reader chosen by the entry's status. It then seeks to the end of the declared payload and on to
 * a 4-byte boundary. When the register is enabled, the tables in next link entries by their value.
 * Write dispatches on the same status values and pads its output to a multiple of 4 bytes.
 */
using System.IO;

internal sealed class EntrySerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags property, BinaryReader reader, DecoderTables3 next)
    {
        // The wrapper replaces the caller's property through the ref parameter, but only after the
        // payload has been read.
        ControlRegister answer = new ControlRegister(property);
        ContextHolder7 answer1;
        int flag1, propertySize;
        ContextHolder7 linked = null;

        if (answer.GetEnabled())
        {
            // In the enabled case the size includes the Int32 read next. For example, a second
            // value of 20 gives a payload size of 16. That Int32 then becomes the second value and
            // flag1.
            answer.SetCounter(answer.GetSecondValue());
            propertySize = answer.GetCounter() - 4;
            answer.SetSecondValue(reader.ReadInt32());
            flag1 = answer.GetSecondValue();

            // A key already in the primary table supplies the linked object for the image reader.
            // Otherwise the value is stored as the current mode for the check after the payload.
            if (next.GetPrimaryTable().ContainsKey((int)answer.GetValue()))
            {
                linked = next.GetPrimaryTable()[(int)answer.GetValue()];
            }
            else
            {
                next.SetMode(answer.GetValue());
            }
        }
        else
        {
            propertySize = answer.GetSecondValue();
            flag1 = propertySize;
        }

        long position = reader.BaseStream.Position;

        switch (answer.GetStatus())
        {
            case EntryKind4.Undefined:
                throw new BlockFormatException("Not Supported");
            case EntryKind4.Brush:
                answer1 = BrushSerializer.ReadBrush(flag1, reader);
                break;
            case EntryKind4.Packed:
                answer1 = PackedCodec.ReadPacked(flag1, reader);
                break;
            case EntryKind4.RasterBlock:
                answer1 = RasterBlockSerializer.ReadBlock(reader, false, propertySize);
                break;
            case EntryKind4.DataBlock:
                answer1 = DataBlockSerializer.ReadDataBlock(reader, propertySize);
                break;
            case EntryKind4.Image:
                answer1 = ImageSerializer2.ReadImage((LinkHolder)linked, propertySize, flag1, reader, next);
                break;
            case EntryKind4.Record:
                answer1 = RecordCodec2.ReadRecord(reader);
                break;
            case EntryKind4.BinaryRecord:
                answer1 = BinaryRecordSerializer2.ReadHeader(reader);
                break;
            case EntryKind4.Style:
                answer1 = StyleRecordSerializer.ReadStyle(reader);
                break;
            case EntryKind4.Entity:
                answer1 = EntitySerializer2.ReadEntity(reader);
                break;
            default:
                throw new BlockFormatException(ResourceStrings2.GetString(-923686335) + ((byte)answer.GetStatus()).ToString());
        }
        {
            // The stream is moved to the payload end before the check. Reading more than the
            // declared size throws. Reading less is allowed, and the unread rest is skipped.
            var cost = (int)(reader.BaseStream.Position - position);
            reader.BaseStream.Position = position + propertySize;
            if (cost > propertySize)
                throw new BlockFormatException("Description and Offset table are incompatible");

            reader.BaseStream.Position = position + propertySize;

            // Alignment uses the absolute stream position. For example, a payload ending at 13
            // gives filler 1, so 3 bytes are skipped to reach 16.
            var filler = (int)(reader.BaseStream.Position % 4);

            if (filler > 0)
            {
                reader.BaseStream.Seek(4 - filler, SeekOrigin.Current);
            }
        }
        answer.SetOwner(answer1);

        property = answer;

        // If the secondary table holds the mode, the parsed object is stored under the entry's
        // value and the method returns false. Otherwise the key is removed, the mode is reset to
        // -1, and the method returns true.
        if (answer.GetEnabled())
        {
            if (next.GetSecondaryTable().ContainsKey((int)next.GetMode()))
            {
                next.GetPrimaryTable()[(int)answer.GetValue()] = answer1;
                return false;
            }
            else
            {
                next.GetPrimaryTable().Remove((int)answer.GetValue());
                next.SetMode(-1);
            }
        }

        return true;
    }

    public override void Write(CadEntityFlags property, BinaryWriter writer, ResourceHolder7 next)
    {
        var beginPos = writer.BaseStream.Position;
        ControlRegister answer = property as ControlRegister;

        // Write clears the enabled flag on the property before dispatch, and it writes no size
        // field itself.
        answer.SetEnabled(false);

        switch (answer.GetStatus())
        {
            case EntryKind4.Undefined:
                throw new BlockFormatException("Not Supported");
            case EntryKind4.Brush:
                BrushSerializer.WriteBrush(answer.GetOwner() as SlotHolder, writer, next);
                break;
            case EntryKind4.Packed:
                PackedCodec.WritePacked(answer.GetOwner() as RenderContext, writer, next);
                break;
            case EntryKind4.RasterBlock:
                RasterBlockSerializer.WriteBlock(answer.GetOwner() as ShapeGeometry3, writer, false);
                break;
            case EntryKind4.DataBlock:
                DataBlockSerializer.WriteDataBlock(answer.GetOwner() as EntryCollection7, writer);
                break;
            case EntryKind4.Image:
                ImageSerializer2.WriteImage(answer.GetOwner() as LinkHolder, writer, next);
                break;
            case EntryKind4.Record:
                RecordCodec2.WriteRecord(answer.GetOwner() as LabelSettings2, writer);
                break;
            case EntryKind4.BinaryRecord:
                BinaryRecordSerializer2.WriteHeader(answer.GetOwner() as DrawingState4, writer);
                break;
            case EntryKind4.Style:
                StyleRecordSerializer.WriteStyle(answer.GetOwner() as ObjectEntryRecord, writer);
                break;
            case EntryKind4.Entity:
                EntitySerializer2.WriteEntity(answer.GetOwner() as CadFormatRecord, writer);
                break;
            default:
                throw new BlockFormatException(ResourceStrings2.GetString(-923686335) + ((byte)answer.GetStatus()).ToString());
        }

        {
            // Padding here is counted from this entry's start, not from the absolute position. For
            // example, 6 bytes written give filler 2, so 2 zero bytes are added.
            int filler = (int)(writer.BaseStream.Position - beginPos) % 4;

            if (filler != 0)
            {
                writer.Write(new byte[4 - filler]);
            }
        }
    }
}
