using System;
using System.IO;
using Aspose.PSD.CoreExceptions.ImageFormats;

namespace Aspose.PSD.FileFormats.Tiff.FileManagement
{
    /// <summary>
    /// Reads TIFF values at given positions of a byte array or a stream, in little-endian order; a subclass changes the
    /// order through the ProcessReadData methods.
    /// </summary>
    public class TiffStreamReader
    {
        private readonly byte[] data;
        private readonly int startIndex;
        private readonly int dataLength;
        private readonly StreamContainer streamContainer;

        public TiffStreamReader(byte[] data) : this(data, 0)
        {
        }

        public TiffStreamReader(byte[] data, int startIndex) : this(data, startIndex, data.Length - startIndex)
        {
        }

        public TiffStreamReader(byte[] data, int startIndex, int dataLength)
        {
            this.data = data;
            this.startIndex = startIndex;
            this.dataLength = dataLength;
            this.ThrowExceptions = true;
        }

        public TiffStreamReader(StreamContainer streamContainer)
        {
            this.streamContainer = streamContainer;
            this.ThrowExceptions = true;
        }

        /// <summary>
        /// Gets the length of the data.
        /// </summary>
        public long Length
        {
            get { return this.streamContainer != null ? this.streamContainer.Length : this.dataLength; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a read past the end throws; otherwise the missing bytes read as zero.
        /// </summary>
        public bool ThrowExceptions { get; set; }

        /// <summary>
        /// Reads count bytes at position into array from arrayIndex; returns the number of bytes read.
        /// </summary>
        public long ReadBytes(byte[] array, int arrayIndex, long position, long count)
        {
            long available = Math.Max(0, Math.Min(count, this.Length - position));
            if (available < count && this.ThrowExceptions)
            {
                throw new TiffImageException(null);
            }

            if (this.streamContainer != null)
            {
                lock (this.streamContainer.SyncRoot)
                {
                    this.streamContainer.Position = position;
                    return this.streamContainer.ReadChunked(array, arrayIndex, (int)available);
                }
            }

            Array.Copy(this.data, this.startIndex + position, array, arrayIndex, available);
            return available;
        }

        public byte[] ReadBytes(long position, long count)
        {
            byte[] result = new byte[count];
            this.ReadBytes(result, 0, position, count);
            return result;
        }

        /// <summary>
        /// Gets a stream container over the data from the offset on.
        /// </summary>
        public StreamContainer ToStreamContainer(long offset)
        {
            if (this.streamContainer != null)
            {
                this.streamContainer.Position = offset;
                return this.streamContainer;
            }

            return new StreamContainer(new MemoryStream(this.data, (int)(this.startIndex + offset), (int)(this.dataLength - offset)), true);
        }

        public ushort ReadUShort(long position)
        {
            return this.ReadUShortArray(position, 1)[0];
        }

        public short ReadSShort(long position)
        {
            return this.ReadSShortArray(position, 1)[0];
        }

        public uint ReadULong(long position)
        {
            return this.ReadULongArray(position, 1)[0];
        }

        public int ReadSLong(long position)
        {
            return this.ReadSLongArray(position, 1)[0];
        }

        public sbyte[] ReadSByteArray(long position, long count)
        {
            byte[] bytes = this.ReadBytes(position, count);
            sbyte[] result = new sbyte[count];
            Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
            return result;
        }

        public ushort[] ReadUShortArray(long position, long count)
        {
            return this.ProcessReadDataUShort(this.ReadBytes(position, count * 2));
        }

        public short[] ReadSShortArray(long position, long count)
        {
            return this.ProcessReadDataShort(this.ReadBytes(position, count * 2));
        }

        public uint[] ReadULongArray(long position, long count)
        {
            return this.ProcessReadDataULong(this.ReadBytes(position, count * 4));
        }

        public int[] ReadSLongArray(long position, long count)
        {
            return this.ProcessReadDataLong(this.ReadBytes(position, count * 4));
        }

        public float[] ReadFloatArray(long position, long count)
        {
            return this.ProcessReadDataFloat(this.ReadBytes(position, count * 4));
        }

        public double[] ReadDoubleArray(long position, long count)
        {
            return this.ProcessReadDataDouble(this.ReadBytes(position, count * 8));
        }

        /// <summary>
        /// Reads count rationals, each a nominator and a denominator.
        /// </summary>
        public TiffRational[] ReadRationalArray(long position, long count)
        {
            uint[] values = this.ReadULongArray(position, count * 2);
            TiffRational[] result = new TiffRational[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = new TiffRational(values[i * 2], values[i * 2 + 1]);
            }

            return result;
        }

        /// <summary>
        /// Reads count signed rationals, each a nominator and a denominator.
        /// </summary>
        public TiffSRational[] ReadSRationalArray(long position, long count)
        {
            int[] values = this.ReadSLongArray(position, count * 2);
            TiffSRational[] result = new TiffSRational[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = new TiffSRational(values[i * 2], values[i * 2 + 1]);
            }

            return result;
        }

        protected virtual short[] ProcessReadDataShort(byte[] data)
        {
            short[] result = new short[data.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (short)(data[i * 2] | data[i * 2 + 1] << 8);
            }

            return result;
        }

        protected virtual ushort[] ProcessReadDataUShort(byte[] data)
        {
            ushort[] result = new ushort[data.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (ushort)(data[i * 2] | data[i * 2 + 1] << 8);
            }

            return result;
        }

        protected virtual int[] ProcessReadDataLong(byte[] data)
        {
            int[] result = new int[data.Length / 4];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = data[i * 4] | data[i * 4 + 1] << 8 | data[i * 4 + 2] << 16 | data[i * 4 + 3] << 24;
            }

            return result;
        }

        protected virtual uint[] ProcessReadDataULong(byte[] data)
        {
            uint[] result = new uint[data.Length / 4];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (uint)(data[i * 4] | data[i * 4 + 1] << 8 | data[i * 4 + 2] << 16 | data[i * 4 + 3] << 24);
            }

            return result;
        }

        protected virtual float[] ProcessReadDataFloat(byte[] data)
        {
            int[] bits = this.ProcessReadDataLongLittleEndian(data);
            float[] result = new float[bits.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = BitConverter.ToSingle(BitConverter.GetBytes(bits[i]), 0);
            }

            return result;
        }

        protected virtual double[] ProcessReadDataDouble(byte[] data)
        {
            double[] result = new double[data.Length / 8];
            for (int i = 0; i < result.Length; i++)
            {
                long low = (uint)(data[i * 8] | data[i * 8 + 1] << 8 | data[i * 8 + 2] << 16 | data[i * 8 + 3] << 24);
                long high = (uint)(data[i * 8 + 4] | data[i * 8 + 5] << 8 | data[i * 8 + 6] << 16 | data[i * 8 + 7] << 24);
                result[i] = BitConverter.Int64BitsToDouble(high << 32 | low);
            }

            return result;
        }

        private int[] ProcessReadDataLongLittleEndian(byte[] data)
        {
            int[] result = new int[data.Length / 4];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = data[i * 4] | data[i * 4 + 1] << 8 | data[i * 4 + 2] << 16 | data[i * 4 + 3] << 24;
            }

            return result;
        }
    }
}
