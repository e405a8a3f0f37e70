using System;

namespace Aspose.PSD.FileFormats.Tiff.FileManagement
{
    /// <summary>
    /// Puts bytes in big-endian order to plugin
    /// </summary>
    public sealed class TiffBigEndianStreamReader : TiffStreamReader
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffBigEndianStreamReader"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public TiffBigEndianStreamReader(byte[] data) : base(data)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffBigEndianStreamReader"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="startIndex">The start data index.</param>
        public TiffBigEndianStreamReader(byte[] data, int startIndex) : base(data, startIndex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffBigEndianStreamReader"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="startIndex">The start data index.</param>
        /// <param name="dataLength">The data length.</param>
        public TiffBigEndianStreamReader(byte[] data, int startIndex, int dataLength) : base(data, startIndex, dataLength)
        {
        }

        /// <summary>
        /// Wraps a stream container rather than a byte array; the base class owns how the stream is
        /// read.
        /// </summary>
        public TiffBigEndianStreamReader(StreamContainer streamContainer) : base(streamContainer)
        {

        }

        #endregion

        /// <summary>
        /// Makes any processing to get big-endian array.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Array with big-endian order.</returns>
        protected override double[] ProcessReadDataDouble(byte[] data) 
        {
            // Trailing bytes that do not fill a whole 8-byte value are dropped: a 20-byte buffer
            // gives 2 doubles and the last 4 bytes are ignored. An empty buffer gives an empty
            // array.
            var dest = new Double[data.Length / 8];
            for (int i = 0; i < data.Length / 8; i++)
                dest[i] = BitConverterBigEndian.ToDouble(data, i * 8);
            return dest;
        }

        /// <summary>
        /// Makes any processing to get big-endian array.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Array with big-endian order.</returns>
        protected override float[] ProcessReadDataFloat(byte[] data)
        {
            // Element i starts at byte i * 4, so a 10-byte buffer yields 2 floats and the last 2
            // bytes are not read.
            var dest = new float[data.Length / 4];
            for (int i = 0; i < data.Length / 4; i++)
                dest[i] = BitConverterBigEndian.ToSingle(data, i * 4);
            return dest;
        }

        /// <summary>
        /// Makes any processing to get big-endian array.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Array with big-endian order.</returns>
        protected override int[] ProcessReadDataLong(byte[] data) 
        {
            // TIFF LONG values are 4 bytes, so they map to int here, not to the 8-byte .NET long.
            // Bytes 00 00 01 00 read as 256.
            var dest = new int[data.Length / 4];
            for (int i = 0; i < data.Length / 4; i++)
                dest[i] = BitConverterBigEndian.ToInt32(data, i * 4);
            return dest;
        }

        /// <summary>
        /// Makes any processing to get big-endian array.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Array with big-endian order.</returns>
        protected override short[] ProcessReadDataShort(byte[] data)
        {
            // Element i is built from bytes 2i and 2i+1, high byte first, so 01 02 reads as 258.
            // An odd final byte is dropped.
            var dest = new short[data.Length / 2];
            for (int i = 0; i < data.Length / 2; i++)
                dest[i] = BitConverterBigEndian.ToInt16(data, i * 2);
            return dest;
        }

        /// <summary>
        /// Makes any processing to get big-endian array.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Array with big-endian order.</returns>
        protected override UInt32[] ProcessReadDataULong(byte[] data)
        {
            // The bytes are read as a signed int and then cast, which keeps the bit pattern: FF FF
            // FF FF reads as -1 and becomes 4294967295.
            var dest = new UInt32[data.Length / 4];
            for (int i = 0; i < data.Length / 4; i++)
                dest[i] = (UInt32)BitConverterBigEndian.ToInt32(data, i * 4);
            return dest;
        }

        /// <summary>
        /// Makes any processing to get big-endian array.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Array with big-endian order.</returns>
        protected override UInt16[] ProcessReadDataUShort(byte[] data)
        {
            // The cast from short keeps the same 16 bits, so FF FE reads as -2 and becomes 65534.
            var dest = new UInt16[data.Length / 2];
            for (int i = 0; i < data.Length / 2; i++)
                dest[i] = (UInt16)BitConverterBigEndian.ToInt16(data, i * 2);
            return dest;
        }
    }
}
