/*
 * Reads and writes EMF+ object records. ReadRecord wraps the generic record in an EmfPlusObject,
 * dispatches on its object type to the matching serializer, then seeks past the declared object
 * size and aligns to four bytes. InitializeWrite does the reverse dispatch and pads its output to
 * a multiple of four bytes. Continued objects share state with earlier records through
 * EmfPlusObjectState: the graphics-object-type map holds partly read objects by id, and the
 * current object id marks the one in progress. Continued records must therefore be read in stream
 * order.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusObjectRecordHandler : EmfPlusRecordSerializer
{
    public EmfPlusObjectRecordHandler()
    {
    }

    /// <summary>
    /// Returns false when a continued record's result is stored back into the state's type map, and
    /// true otherwise. Either way, record is replaced by the parsed EmfPlusObject.
    /// </summary>
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfPlusObject emfPlusEmfPlusObject = new EmfPlusObject(record);
        int objectSize;
        int dataSize;
        EmfPlusGraphicsObjectType emfPlusGraphicsObjectType;
        EmfPlusGraphicsObjectType item = null;
        // For a continued record, the header size becomes the total object size and the following
        // 32-bit value becomes DataSize. For example, a size of 1000 gives TotalObjectSize 1000
        // and objectSize 996, and the next int read is the new DataSize.
        if (emfPlusEmfPlusObject.IsContinuable)
        {
            emfPlusEmfPlusObject.TotalObjectSize = emfPlusEmfPlusObject.DataSize;
            objectSize = emfPlusEmfPlusObject.TotalObjectSize - 4;
            emfPlusEmfPlusObject.DataSize = reader.ReadInt32();
            dataSize = emfPlusEmfPlusObject.DataSize;
            // The first record for an id marks that id as current. A later record picks up the
            // object stored under that id so it can be passed to ReadImage.
            if (!state.GetGraphicsObjectTypes().ContainsKey(emfPlusEmfPlusObject.ObjectId))
            {
                state.SetCurrentObjectId(emfPlusEmfPlusObject.ObjectId);
            }
            else
            {
                item = state.GetGraphicsObjectTypes()[emfPlusEmfPlusObject.ObjectId];
            }
        }
        else
        {
            objectSize = emfPlusEmfPlusObject.DataSize;
            dataSize = objectSize;
        }
        // The start is kept so the bytes consumed by the type reader can be measured and the
        // stream can be repositioned regardless of how much the reader used.
        long position = reader.BaseStream.Position;
        switch (emfPlusEmfPlusObject.ObjectType)
        {
            case EmfPlusObjectType.ObjectTypeInvalid:
            {
                throw new EmfException(StringTable.GetString(1522682741));
            }
            case EmfPlusObjectType.ObjectTypeBrush:
            {
                emfPlusGraphicsObjectType = EmfPlusBrushSerializer2.ReadBrush(dataSize, reader);
                break;
            }
            case EmfPlusObjectType.ObjectTypePen:
            {
                emfPlusGraphicsObjectType = EmfPlusPenSerializer.ReadPen(dataSize, reader);
                break;
            }
            case EmfPlusObjectType.ObjectTypePath:
            {
                // Paths and regions receive objectSize, while brushes and pens receive dataSize;
                // for non-continued records the two are equal.
                emfPlusGraphicsObjectType = EmfPlusPathSerializer.ReadPath(reader, false, objectSize);
                break;
            }
            case EmfPlusObjectType.ObjectTypeRegion:
            {
                emfPlusGraphicsObjectType = EmfPlusRegionSerializer.ReadRegion(reader, objectSize);
                break;
            }
            case EmfPlusObjectType.ObjectTypeImage:
            {
                // Only images receive the object read earlier under the same id, and the cast
                // yields null when there was none.
                emfPlusGraphicsObjectType = EmfPlusImageCodec.ReadImage((EmfPlusImage)item, objectSize, dataSize, reader, state);
                break;
            }
            case EmfPlusObjectType.ObjectTypeFont:
            {
                emfPlusGraphicsObjectType = EmfPlusFontSerializer.ReadFont(reader);
                break;
            }
            case EmfPlusObjectType.ObjectTypeStringFormat:
            {
                emfPlusGraphicsObjectType = EmfPlusStringFormatCodec.ReadStringFormat(reader);
                break;
            }
            case EmfPlusObjectType.ObjectTypeImageAttributes:
            {
                emfPlusGraphicsObjectType = EmfPlusImageAttributesSerializer.ReadImageAttributes(reader);
                break;
            }
            case EmfPlusObjectType.ObjectTypeCustomLineCap:
            {
                emfPlusGraphicsObjectType = EmfPlusCustomLineCapSerializer.Read(reader);
                break;
            }
            default:
            {
                throw new EmfException(StringTable.GetString(1522682728) + ((byte)emfPlusEmfPlusObject.ObjectType).ToString());
            }
        }
        // The stream is moved to exactly start + objectSize whether or not the reader consumed
        // that many bytes. The overrun check runs after the seek, so on failure the stream is
        // already past the object.
        int bytesRead = (int)(reader.BaseStream.Position - position);
        reader.BaseStream.Position = position + objectSize;
        if (bytesRead > objectSize)
        {
            throw new EmfException(StringTable.GetString(1522682700));
        }
        // Alignment is measured on the absolute stream position: at position 102 the remainder is
        // 2, so 2 bytes are skipped to reach 104.
        int misalignment = (int)(reader.BaseStream.Position % 4L);
        if (misalignment > 0)
        {
            reader.BaseStream.Seek(4 - misalignment, SeekOrigin.Current);
        }
        emfPlusEmfPlusObject.ObjectData = emfPlusGraphicsObjectType;
        record = emfPlusEmfPlusObject;
        if (emfPlusEmfPlusObject.IsContinuable)
        {
            // If the current id has an entry in the graphics-object map, the result is saved under
            // the record's id and false is returned. Otherwise the entry is dropped and the
            // current id is reset to -1.
            if (state.GetGraphicsObjects().ContainsKey(state.GetCurrentObjectId()))
            {
                state.GetGraphicsObjectTypes()[emfPlusEmfPlusObject.ObjectId] = emfPlusGraphicsObjectType;
                return false;
            }
            state.GetGraphicsObjectTypes().Remove(emfPlusEmfPlusObject.ObjectId);
            state.SetCurrentObjectId(-1);
        }
        return true;
    }

    /// <summary>
    /// Writes the object's payload through the type's serializer and pads it to a multiple of four
    /// bytes counted from where this method started, not from the start of the stream.
    /// </summary>
    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        long position = writer.BaseStream.Position;
        EmfPlusObject emfPlusEmfPlusObject = record as EmfPlusObject;
        // Objects are always written whole, so the continuation flag is cleared on the passed
        // record itself before anything is written.
        emfPlusEmfPlusObject.IsContinuable = false;
        switch (emfPlusEmfPlusObject.ObjectType)
        {
            case EmfPlusObjectType.ObjectTypeInvalid:
            {
                throw new EmfException(StringTable.GetString(1522682741));
            }
            case EmfPlusObjectType.ObjectTypeBrush:
            {
                EmfPlusBrushSerializer2.WriteBrush(emfPlusEmfPlusObject.ObjectData as EmfPlusBrush, writer, context);
                break;
            }
            case EmfPlusObjectType.ObjectTypePen:
            {
                EmfPlusPenSerializer.WritePen(emfPlusEmfPlusObject.ObjectData as EmfPlusPen, writer, context);
                break;
            }
            case EmfPlusObjectType.ObjectTypePath:
            {
                EmfPlusPathSerializer.WritePath(emfPlusEmfPlusObject.ObjectData as EmfPlusPath, writer, false);
                break;
            }
            case EmfPlusObjectType.ObjectTypeRegion:
            {
                EmfPlusRegionSerializer.WriteRegion(emfPlusEmfPlusObject.ObjectData as EmfPlusRegion, writer);
                break;
            }
            case EmfPlusObjectType.ObjectTypeImage:
            {
                EmfPlusImageCodec.WriteImage(emfPlusEmfPlusObject.ObjectData as EmfPlusImage, writer, context);
                break;
            }
            case EmfPlusObjectType.ObjectTypeFont:
            {
                EmfPlusFontSerializer.WriteFont(emfPlusEmfPlusObject.ObjectData as EmfPlusFont, writer);
                break;
            }
            case EmfPlusObjectType.ObjectTypeStringFormat:
            {
                EmfPlusStringFormatCodec.WriteStringFormat(emfPlusEmfPlusObject.ObjectData as EmfPlusStringFormat, writer);
                break;
            }
            case EmfPlusObjectType.ObjectTypeImageAttributes:
            {
                EmfPlusImageAttributesSerializer.WriteImageAttributes(emfPlusEmfPlusObject.ObjectData as EmfPlusImageAttributes, writer);
                break;
            }
            case EmfPlusObjectType.ObjectTypeCustomLineCap:
            {
                EmfPlusCustomLineCapSerializer.Write(emfPlusEmfPlusObject.ObjectData as EmfPlusCustomLineCap, writer);
                break;
            }
            default:
            {
                throw new EmfException(StringTable.GetString(1522682728) + ((byte)emfPlusEmfPlusObject.ObjectType).ToString());
            }
        }
        // For example, 13 payload bytes leave a remainder of 1, so 3 zero bytes are appended.
        int remainder = (int)(writer.BaseStream.Position - position) % 4;
        if (remainder != 0)
        {
            writer.Write(new byte[4 - remainder]);
        }
    }
}
