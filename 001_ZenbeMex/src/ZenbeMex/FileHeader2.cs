/*
 * Reads and writes a 12-byte header: three fixed 16-bit words, a 16-bit flags field, then four
 * reserved bytes.
 */
namespace ZenbeMex
{
    internal sealed class FileHeader2 : ISerializable2
    {
        private int flags;

        internal FileHeader2()
            : this(0)
        {
        }

        internal FileHeader2(int flags)
        {
            this.flags = flags;
        }

        /// <summary>
        /// The reader does not check the three fixed words, so it accepts any values in them.
        /// </summary>
        internal FileHeader2(System.IO.BinaryReader reader)
        {
            // Skip fixed Header
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();

            this.flags = reader.ReadInt16();

            // Skip reserved part
            reader.ReadInt32();
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            // Fixed Header
            writer.Write((ushort)0);
            writer.Write((ushort)36);
            writer.Write((ushort)2);

            // Flags are stored in 16 bits. The writer truncates to ushort and the reader
            // sign-extends, so 40000 is written as 0x9C40 and read back as -25536.
            writer.Write((ushort)this.flags);

            // Reserved part
            writer.Write((int)0);
        }

        internal int GetFlags()
        {
            return this.flags;
        }

        internal void SetFlags(int value)
        {
            this.flags = value;
        }
    }
}
