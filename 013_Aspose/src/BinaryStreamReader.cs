/*
 * Reads a stream from its start, turning the little-endian integers that BinaryReader yields into
 * big-endian values by reversing their bytes. Array helpers build on those reads, scaling bytes
 * and 16-bit values into 0..1 and 32-bit values into signed 16.16 fixed point. Position can be
 * read and set between reads to jump within the data.
 */
using System;
using System.IO;

internal sealed class BinaryStreamReader
    {
        private BinaryReader reader;

        public BinaryStreamReader(Stream stream)
        {
            // Rewinding here requires a seekable stream, and reading starts at offset 0 wherever
            // the caller left the stream.
            stream.Position = 0L;
            this.reader = new BinaryReader(stream);
        }

        public byte ReadByte()
        {
            return this.reader.ReadByte();
        }

        public ushort ReadUInt16BigEndian()
        {
            return BinaryStreamReader.SwapBytes(this.reader.ReadUInt16());
        }

        public uint ReadUInt32BigEndian()
        {
            return BinaryStreamReader.SwapBytes(this.reader.ReadUInt32());
        }

        public ulong ReadUInt64BigEndian()
        {
            return BinaryStreamReader.SwapBytes(this.reader.ReadUInt64());
        }

        public byte[] ReadBytes(int count)
        {
            return this.reader.ReadBytes(count);
        }

        public float[] ReadNormalizedBytes(int count)
        {
            float[] array = new float[count];
            for (int i = 0; i < count; i++)
                array[i] = this.ReadByte() / 255f;
            return array;
        }

        public float[] ReadNormalizedUInt16s(int count)
        {
            float[] array = new float[count];
            for (int i = 0; i < count; i++)
                array[i] = this.ReadUInt16BigEndian() / 65535f;
            return array;
        }

        public float[] ReadFixedPointUInt32s(int count)
        {
            float[] array = new float[count];
            for (int i = 0; i < count; i++)
                array[i] = (int)this.ReadUInt32BigEndian() / 65536f;
            return array;
        }

        public uint[] ReadUInt32Array(int count)
        {
            uint[] array = new uint[count];
            for (int i = 0; i < count; i++)
                array[i] = this.ReadUInt32BigEndian();
            return array;
        }

        public void CloseReader()
        {
            // BinaryReader.Close also closes the underlying stream, so the caller's stream cannot
            // be read afterwards.
            this.reader.Close();
        }

        private static ushort SwapBytes(ushort value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            // On a little-endian machine, bytes[0] is the low byte, so moving it high swaps the
            // pair: 0x3412 becomes 0x1234.
            return (ushort)((int)bytes[0] << 8 | (int)bytes[1]);
        }

        private static uint SwapBytes(uint value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            // Reversing the four bytes swaps the order end to end: 0x78563412 becomes 0x12345678
            // on a little-endian machine.
            Array.Reverse(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }

        private static ulong SwapBytes(ulong value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return BitConverter.ToUInt64(bytes, 0);
        }

        public long GetPosition()
        {
            return this.reader.BaseStream.Position;
        }

        public void SetPosition(long position)
        {
            this.reader.BaseStream.Position = position;
        }
    }
