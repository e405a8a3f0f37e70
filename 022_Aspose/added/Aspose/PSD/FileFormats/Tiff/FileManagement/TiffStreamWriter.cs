namespace Aspose.PSD.FileFormats.Tiff.FileManagement
{
    /// <summary>
    /// Writes TIFF values at the position of a stream, low byte first; subclasses lay out the bytes in another order.
    /// </summary>
    public class TiffStreamWriter
    {
        private readonly StreamContainer writer;

        public TiffStreamWriter(StreamContainer writer)
        {
            this.writer = writer;
        }

        public long Position
        {
            get { return this.writer.Position; }
            set { this.writer.Position = value; }
        }

        public object SyncRoot
        {
            get { return this.writer.SyncRoot; }
        }

        public void Write(byte[] data)
        {
            this.writer.Write(data);
        }

        public void Write(byte[] data, int offset, int count)
        {
            this.writer.Write(data, offset, count);
        }

        public void WriteSByteArray(sbyte[] data)
        {
            byte[] bytes = new byte[data.Length];
            System.Buffer.BlockCopy(data, 0, bytes, 0, data.Length);
            this.writer.Write(bytes);
        }

        public void WriteSlong(int data)
        {
            this.WriteSLongArray(new[] { data });
        }

        public void WriteULong(uint data)
        {
            this.WriteULongArray(new[] { data });
        }

        public void WriteSShort(short data)
        {
            this.WriteSShortArray(new[] { data });
        }

        public void WriteUShort(ushort data)
        {
            this.WriteUShortArray(new[] { data });
        }

        public void WriteSLongArray(int[] data)
        {
            byte[] bytes = new byte[data.Length * 4];
            this.ProcessWriteDataLong(data, bytes);
            this.writer.Write(bytes);
        }

        public void WriteULongArray(uint[] data)
        {
            byte[] bytes = new byte[data.Length * 4];
            this.ProcessWriteDataULong(data, bytes);
            this.writer.Write(bytes);
        }

        public void WriteSShortArray(short[] data)
        {
            byte[] bytes = new byte[data.Length * 2];
            this.ProcessWriteDataShort(data, bytes);
            this.writer.Write(bytes);
        }

        public void WriteUShortArray(ushort[] data)
        {
            byte[] bytes = new byte[data.Length * 2];
            this.ProcessWriteDataUShort(data, bytes);
            this.writer.Write(bytes);
        }

        public void WriteFloatArray(float[] data)
        {
            byte[] bytes = new byte[data.Length * 4];
            this.ProcessWriteDataFloat(data, bytes);
            this.writer.Write(bytes);
        }

        public void WriteDoubleArray(double[] data)
        {
            byte[] bytes = new byte[data.Length * 8];
            this.ProcessWriteDataDouble(data, bytes);
            this.writer.Write(bytes);
        }

        /// <summary>
        /// Each rational is written as its nominator, then its denominator.
        /// </summary>
        public void WriteRationalArray(TiffRational[] data)
        {
            uint[] values = new uint[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                values[i * 2] = data[i].Nominator;
                values[(i * 2) + 1] = data[i].Denominator;
            }

            this.WriteULongArray(values);
        }

        public void WriteSRationalArray(TiffSRational[] data)
        {
            int[] values = new int[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                values[i * 2] = data[i].Nominator;
                values[(i * 2) + 1] = data[i].Denominator;
            }

            this.WriteSLongArray(values);
        }

        protected virtual void ProcessWriteDataLong(int[] data, byte[] dest)
        {
            for (int i = 0; i < data.Length; i++)
            {
                PutLittleEndian((uint)data[i], dest, i * 4, 4);
            }
        }

        protected virtual void ProcessWriteDataULong(uint[] data, byte[] dest)
        {
            for (int i = 0; i < data.Length; i++)
            {
                PutLittleEndian(data[i], dest, i * 4, 4);
            }
        }

        protected virtual void ProcessWriteDataShort(short[] data, byte[] dest)
        {
            for (int i = 0; i < data.Length; i++)
            {
                PutLittleEndian((ushort)data[i], dest, i * 2, 2);
            }
        }

        protected virtual void ProcessWriteDataUShort(ushort[] data, byte[] dest)
        {
            for (int i = 0; i < data.Length; i++)
            {
                PutLittleEndian(data[i], dest, i * 2, 2);
            }
        }

        protected virtual void ProcessWriteDataFloat(float[] data, byte[] dest)
        {
            for (int i = 0; i < data.Length; i++)
            {
                PutLittleEndian((uint)System.BitConverter.ToInt32(System.BitConverter.GetBytes(data[i]), 0), dest, i * 4, 4);
            }
        }

        protected virtual void ProcessWriteDataDouble(double[] data, byte[] dest)
        {
            for (int i = 0; i < data.Length; i++)
            {
                ulong bits = (ulong)System.BitConverter.DoubleToInt64Bits(data[i]);
                PutLittleEndian((uint)bits, dest, i * 8, 4);
                PutLittleEndian((uint)(bits >> 32), dest, (i * 8) + 4, 4);
            }
        }

        private static void PutLittleEndian(uint value, byte[] dest, int offset, int size)
        {
            for (int i = 0; i < size; i++)
            {
                dest[offset + i] = (byte)(value >> (8 * i));
            }
        }
    }
}
