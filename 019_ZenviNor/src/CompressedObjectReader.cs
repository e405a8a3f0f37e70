/// <summary>
/// Decodes one object record into a HandleHolder3 and joins objects that arrive split across
/// several records. Partial byte runs wait in the shared dictionary returned by
/// record.Context().cdio(), keyed by the record's type byte. Once their joined length reaches the
/// total announced in the split record, CreateObject parses them by object type. Every return first
/// replaces the incoming header with the new EmfPlusRecord, and a joined length above the total
/// raises CorruptDataException.
/// </summary>
internal sealed class CompressedObjectReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
    {
        EmfPlusRecord record = new EmfPlusRecord(header);
        byte[] array = null;
        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
        // Split form: a 32-bit total comes first, so the chunk is Offset() minus those 4 bytes. An
        // Offset() below 4 gives ReadBytes a negative count, which throws.
        if (record.IsDualMode())
        {
            record.SetCount(binaryReader.ReadInt32());
            byte[] chunk = binaryReader.ReadBytes(record.Offset() - 4);
            record.SetPayload(chunk);
            if (record.Context().cdio().ContainsKey((int)record.GetTypeByte()))
            {
                byte[] pending = record.Context().cdio()[(int)record.GetTypeByte()];
                int pendingLength = pending.Length;
                array = new byte[pending.Length + chunk.Length];
                System.Array.Copy(pending, 0, array, 0, pending.Length);
                System.Array.Copy(chunk, 0, array, pendingLength, chunk.Length);
                // Example: a total of 100, 60 bytes pending and a 30-byte chunk give 90, which is
                // stored back to wait for more. A later 10-byte chunk reaches exactly 100 and the
                // object is built.
                if (array.Length < record.GetCount())
                {
                    record.Context().cdio()[(int)record.GetTypeByte()] = array;
                    header = record;
                    return true;
                }
                if (array.Length == record.GetCount())
                {
                    record.SetData(CreateObject(record.GetStyle(), array));
                    record.Context().cdio().Remove((int)record.GetTypeByte());
                    header = record;
                    return true;
                }
                // The joined bytes passed the announced total, e.g. 60 + 50 = 110 against 100.
                throw new CorruptDataException(ResourceStrings2.GetString(-923732254));
            }
            // First piece with nothing pending: a short chunk opens a new entry, and Add cannot
            // collide because ContainsKey has just ruled the key out.
            if (chunk.Length < record.GetCount())
            {
                record.Context().cdio().Add((int)record.GetTypeByte(), chunk);
                header = record;
                return true;
            }
            // A single chunk that already holds the whole total is parsed at once and never enters
            // the dictionary.
            if (chunk.Length == record.GetCount())
            {
                record.SetData(CreateObject(record.GetStyle(), chunk));
                header = record;
                return true;
            }
            throw new CorruptDataException(ResourceStrings2.GetString(-923732254));
        }
        // Unsplit form: Offset() bytes are the payload. A run still pending for this type byte is
        // completed with them and cleared, with no check against any total.
        byte[] body = binaryReader.ReadBytes(record.Offset());
        if (record.Context().cdio().ContainsKey((int)record.GetTypeByte()))
        {
            byte[] pending = record.Context().cdio()[(int)record.GetTypeByte()];
            int pendingLength = pending.Length;
            // The buffer is sized from Offset(), not body.Length, so if the stream yields fewer
            // bytes its tail stays zero.
            array = new byte[pendingLength + record.Offset()];
            System.Array.Copy(pending, 0, array, 0, pending.Length);
            System.Array.Copy(body, 0, array, pendingLength, body.Length);
            record.Context().cdio().Remove((int)record.GetTypeByte());
        }
        else
        {
            array = body;
        }
        record.SetData(CreateObject(record.GetStyle(), array));
        header = record;
        return true;
    }

    /// <summary>
    /// Wraps the bytes in a MemoryStream for the reader chosen by object type; the brush and pen
    /// readers also receive the byte length.
    /// </summary>
    private HandleHolder3 CreateObject(EmfObjectType objectType, byte[] data)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        HandleHolder3 result;
        switch (objectType)
        {
            default:
                {
                    string text = ResourceStrings2.GetString(-923686335);
                    // The enum value is narrowed to a byte before it is appended to the error
                    // message.
                    int typeValue = (byte)objectType;
                    throw new CorruptDataException(text + typeValue.ToString());
                }
            case EmfObjectType.ObjectTypeInvalid:
                throw new CorruptDataException(ResourceStrings2.GetString(-923686247));
            case EmfObjectType.ObjectTypeBrush:
                result = (HandleHolder3)new BrushReader(data.Length).ReadPayload(reader);
                break;
            case EmfObjectType.ObjectTypePen:
                result = (HandleHolder3)new SizedRecordReader(data.Length).ReadPayload(reader);
                break;
            case EmfObjectType.ObjectTypePath:
                result = (HandleHolder3)new PathRecordReader().ReadPayload(reader);
                break;
            case EmfObjectType.ObjectTypeRegion:
                result = (HandleHolder3)new HeaderReader35().ReadPayload(reader);
                break;
            case EmfObjectType.ObjectTypeImage:
                result = (HandleHolder3)new ImageDataParser().ReadPayload(reader);
                break;
            case EmfObjectType.ObjectTypeFont:
                result = (HandleHolder3)new RecordReader6().ReadPayload(reader);
                break;
            case EmfObjectType.ObjectTypeStringFormat:
                result = (HandleHolder3)new RecordReader5().ReadPayload(reader);
                break;
            case EmfObjectType.ObjectTypeImageAttributes:
                result = (HandleHolder3)new RecordReader18().ReadPayload(reader);
                break;
            case EmfObjectType.ObjectTypeCustomLineCap:
                result = (HandleHolder3)new CustomLineCapReader().ReadPayload(reader);
                break;
        }
        return result;
    }
}
