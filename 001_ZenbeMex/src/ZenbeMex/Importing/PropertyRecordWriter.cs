/*
 * Serializes a collection of records into a BinaryWriter. Write emits a 16-bit count and then each
 * record: three leading values, a 16-bit flag word and, when any flag is set, a length-prefixed
 * block of optional properties built in a separate memory stream. The start offset and byte length
 * of the whole block are saved on the document, so Write must be called with the writer already
 * positioned where the block should begin.
 */
using System.IO;

using ZenbeMex.Tables;

namespace ZenbeMex.Importing
{
    /// <summary>
    /// Writes property records with their borders in binary form.
    /// </summary>
    class PropertyRecordWriter
    {
        /// <summary>
        /// Writes all records and stores their position and length.
        /// </summary>
        internal static void Write(YAa document, System.IO.BinaryWriter writer, lka records)
        {
            // An empty collection writes nothing and leaves the stored offset and length on the
            // document unchanged.
            if (records.l() == 0)
                return;

            // The stream position is cast to int, so the block must start within the first 2 GB of
            // the stream.
            document.ka.b.a = (int)writer.BaseStream.Position;

            writer.Write((ushort)records.l());
            for (int index = 0; index < records.l(); index++)
                PropertyRecordWriter.WriteRecord(writer, records.j(index));

            // The length is the end position minus the saved start, and it includes the count
            // bytes; for example, a start of 100 and an end of 164 store 64.
            document.ka.b.b = (int)(writer.BaseStream.Position - document.ka.b.a);
        }

        private static void WriteRecord(System.IO.BinaryWriter writer, kka record)
        {
            writer.Write(record.j());
            writer.Write(record.k());
            writer.Write(record.l());

            using (var propertyWriter = new System.IO.BinaryWriter(new MemoryStream()))
            {
                // Properties go to a scratch stream first because their total length must be
                // written before them, and it is only known once they have been written.
                int flags = WriteProperties(propertyWriter, record);
                writer.Write((ushort)flags);
                // With no flags set, both the length and the payload are omitted, so a reader must
                // check the flag word before it reads a length.
                if (flags != 0)
                {
                    writer.Write((ushort)propertyWriter.BaseStream.Length);
                    writer.Write(((MemoryStream)propertyWriter.BaseStream).ToArray());
                }
            }
        }

        private static int WriteProperties(System.IO.BinaryWriter writer, kka record)
        {
            int flags = 0;
            cwa properties = record.m();
            // Each keyed property sets one bit, from 0x01 to 0x80, in this fixed order, and only
            // present properties reach the payload; for example, if only keys 1593 and 1360 are
            // present, the flags are 0x12.
            flags |= PropertyRecordWriter.WriteProperty(writer, properties, 1592) ? 0x01 : 0;
            flags |= PropertyRecordWriter.WriteProperty(writer, properties, 1593) ? 0x02 : 0;
            flags |= PropertyRecordWriter.WriteProperty(writer, properties, 1594) ? 0x04 : 0;
            flags |= PropertyRecordWriter.WriteProperty(writer, properties, 1595) ? 0x08 : 0;
            flags |= PropertyRecordWriter.WriteProperty(writer, properties, 1360) ? 0x10 : 0;
            flags |= PropertyRecordWriter.WriteProperty(writer, properties, 1380) ? 0x20 : 0;
            flags |= PropertyRecordWriter.WriteProperty(writer, properties, 1350) ? 0x40 : 0;
            flags |= PropertyRecordWriter.WriteProperty(writer, properties, 1370) ? 0x80 : 0;

            // A nonzero record.o() adds a 16-bit value after the keyed properties and sets bit
            // 0x0100.
            if ((int)record.o() != 0)
            {
                writer.Write((short)record.o());
                flags |= 0x0100;
            }

            return flags;
        }

        private static bool WriteProperty(System.IO.BinaryWriter writer, cwa properties, int key)
        {
            // A null value means the property is absent, so nothing is written and its bit stays
            // clear.
            object value = properties.e(key);
            if (value == null)
                return false;

            // Border values go through qya.f. Any other value is unboxed to int, which throws
            // InvalidCastException if the value is not a boxed int.
            if (value is Border)
                qya.f((Border)value, writer, true);
            else
                writer.Write((int)value);

            return true;
        }
    }
}
