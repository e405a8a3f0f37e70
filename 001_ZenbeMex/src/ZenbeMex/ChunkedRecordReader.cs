/*
 * Assembles object definitions that arrive either in one record or split across several, then
 * parses each finished object and stores it in the context's object table under the id from its
 * first record. Each call to ProcessChunk handles the record the context is currently on, reading
 * flags and sizes from the bit reader and payload bytes from the record stream. The buffer, id,
 * type, declared size and continuation flag persist between calls, so the chunks of one object
 * must be passed in order with no other object's first chunk in between. ParseObject consumes the
 * buffer and resets that state for the next object.
 */
namespace ZenbeMex
{
    internal sealed class ChunkedRecordReader
    {
        /// <summary>
        /// Supplies the bit reader holding the current record's flags and data size, the record
        /// stream holding its payload, and the object table where parsed objects are stored.
        /// </summary>
        private readonly FontContext context;

        /// <summary>
        /// Collects the object's bytes across chunks; it is created when an object starts and is
        /// closed and set to null by ParseObject.
        /// </summary>
        private System.IO.MemoryStream buffer;

        private int objectId;

        private EmfPlusObjectType objectType;

        /// <summary>
        /// Declared size of the whole object: the leading Int32 of a continued object's first
        /// chunk, or the data size of a single-chunk object.
        /// </summary>
        private int totalSize;

        /// <summary>
        /// Set from a continued object's first chunk until ParseObject runs; while it is set, every
        /// call appends to the buffer instead of starting a new object.
        /// </summary>
        private bool isContinued;

        public ChunkedRecordReader(FontContext context)
        {
            this.context = context;
        }

        public void ProcessChunk()
        {
            // The continuation bit, the type bits and the id bits all come from the current
            // record's flags, but type and id are kept only when a new object starts.
            bool continues = GetBitReader().GetFlags().GetBit(0);
            EmfPlusObjectType type = (EmfPlusObjectType)GetBitReader().GetFlags().GetBits(1, 7);
            int id = GetBitReader().GetFlags().GetBits(8, 15);
            if (isContinued)
            {
                // Later chunks also start with an Int32, which is read and dropped so that only
                // the payload, data size minus 4 bytes, is appended.
                GetRecordStream().ReadInt32();
                byte[] chunk = GetRecordStream().ReadBytes(GetBitReader().GetDataSize() - 4);
                buffer.Write(chunk, 0, chunk.Length);
                // Example: a declared size of 10000 with chunks of data size 4004, 4004 and 2004
                // appends 4000, 4000 and 2000 bytes, and the object is parsed after the third. A
                // chunk whose continuation bit is clear ends the object at any length.
                if (!continues || buffer.Length >= totalSize)
                {
                    ParseObject();
                }
            }
            else
            {
                buffer = new System.IO.MemoryStream();
                objectId = id;
                objectType = type;
                if (continues)
                {
                    isContinued = true;
                    // The first chunk of a split object carries the total object size before its
                    // payload, so its payload is also the data size minus 4 bytes.
                    totalSize = GetRecordStream().ReadInt32();
                    byte[] firstChunk = GetRecordStream().ReadBytes(GetBitReader().GetDataSize() - 4);
                    buffer.Write(firstChunk, 0, firstChunk.Length);
                    return;
                }
                // A single-chunk object has no size prefix: its whole data size is payload and it
                // is parsed at once.
                totalSize = GetBitReader().GetDataSize();
                byte[] data = GetRecordStream().ReadBytes(GetBitReader().GetDataSize());
                buffer.Write(data, 0, data.Length);
                ParseObject();
            }
        }

        private void ParseObject()
        {
            // Rewinds the buffer, because the Write calls leave its position at the end.
            buffer.Position = 0L;
            EmfPlusParser parser = new EmfPlusParser(buffer, context);
            try
            {
                // Only the seven listed types are stored, each through its own parser method and
                // only when that method returns non-null; any other type is read into the buffer
                // and then dropped.
                switch (objectType)
                {
                    case EmfPlusObjectType.Brush:
                        AnchorResult brush = parser.ReadRecord();
                        if (brush != null)
                        {
                            context.GetObjectTable().SetObject(objectId, brush);
                        }
                        break;
                    case EmfPlusObjectType.Pen:
                        ItemScope pen = parser.ReadPenRecord();
                        if (pen != null)
                        {
                            context.GetObjectTable().SetObject(objectId, pen);
                        }
                        break;
                    case EmfPlusObjectType.Path:
                        Brush4 path = parser.ReadBrush();
                        if (path != null)
                        {
                            context.GetObjectTable().SetObject(objectId, path);
                        }
                        break;
                    case EmfPlusObjectType.Region:
                        Region3 region = parser.ReadRegion();
                        if (region != null)
                        {
                            context.GetObjectTable().SetObject(objectId, region);
                        }
                        break;
                    case EmfPlusObjectType.Image:
                        LazyValueBase image = parser.ReadImage();
                        if (image != null)
                        {
                            context.GetObjectTable().SetObject(objectId, image);
                        }
                        break;
                    case EmfPlusObjectType.Font:
                        FontSelection font = parser.ReadFont();
                        if (font != null)
                        {
                            context.GetObjectTable().SetObject(objectId, font);
                        }
                        break;
                    case EmfPlusObjectType.StringFormat:
                        ShapeLayout4 stringFormat = parser.ReadImageObject();
                        if (stringFormat != null)
                        {
                            context.GetObjectTable().SetObject(objectId, stringFormat);
                        }
                        break;
                }
            }
            catch
            {
            }
            // Whether parsing succeeded, threw (the empty catch discards the exception) or met an
            // unlisted type, the buffer is released and the continuation flag cleared, so the next
            // record starts a new object.
            buffer.Close();
            buffer = null;
            isContinued = false;
        }

        private BitStreamReader GetBitReader()
        {
            return context.GetBitReader();
        }

        private IRecordStream GetRecordStream()
        {
            return context.GetRecordStream();
        }
    }
}
