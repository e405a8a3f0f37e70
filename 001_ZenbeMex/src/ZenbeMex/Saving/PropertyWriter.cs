/*
 * Writes tagged binary properties: each value is preceded by its PropertyId as an unsigned 16-bit
 * number. The value is then written at the width the method names, in BinaryWriter's little-endian
 * layout, with UTF-16 text encoding.
 */
using System.IO;
using System.Text;

namespace ZenbeMex.Saving {
    internal sealed class PropertyWriter : BinaryWriter {
        internal PropertyWriter(Stream stream) : base(stream, Encoding.Unicode) {
        }
        internal void WriteByteProperty(PropertyId id, int value) {
            this.WriteId(id);
            // The cast keeps only the low 8 bits, so 300 is written as 44.
            Write((byte)value);
        }
        internal void WriteInt16Property(PropertyId id, int value) {
            this.WriteId(id);
            Write((short)value);
        }
        internal void WriteUInt16Property(PropertyId id, int value) {
            this.WriteId(id);
            Write((ushort)value);
        }
        internal void WriteInt32Property(PropertyId id, int value) {
            this.WriteId(id);
            Write(value);
        }
        internal void WriteBooleanProperty(PropertyId id, bool value) {
            // A boolean is stored as a single byte, 1 for true and 0 for false.
            this.WriteByteProperty(id, value ? 1 : 0);
        }
        internal void WriteId(PropertyId id) {
            Write((ushort)id);
        }
    }
}
