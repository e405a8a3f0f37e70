using System.Text;
using Aspose.PSD.FileFormats.Tiff.Exceptions;

namespace Aspose.PSD.FileFormats.Tiff.FileManagement
{
    /// <summary>
    /// Puts bytes in big-endian order to plugin
    /// </summary>
    public sealed class TiffBigEndianStreamWriter : TiffStreamWriter
    {
        #region Constructors

        public TiffBigEndianStreamWriter(StreamContainer writer) : base(writer)
        {
        }

        #endregion

        /// <summary>
        /// Processes writing chunk of data. Usually used for data transforming (byte order fixing etc.)
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dest">The dest array.</param>
        protected override void ProcessWriteDataLong(int[] data, byte[] dest)
        {
            // The caller must size dest to at least data.Length * 4 bytes; value i goes to bytes i
            // * 4 through i * 4 + 3, high byte first.
            for (int i = 0; i < data.Length; i++)
                BitConverterBigEndian.GetBytes(data[i], dest, i * 4);
        }

        /// <summary>
        /// Processes writing chunk of data. Usually used for data transforming (byte order fixing etc.)
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dest">The dest array.</param>
        protected override void ProcessWriteDataULong(uint[] data, byte[] dest)
        {
            // Each uint takes 4 bytes in dest, most significant byte first; 256 is written as 00
            // 00 01 00.
            for (int i = 0; i < data.Length; i++)
                BitConverterBigEndian.GetBytes(data[i], dest, i * 4);
        }

        /// <summary>
        /// Processes writing chunk of data. Usually used for data transforming (byte order fixing etc.)
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dest">The dest array.</param>
        protected override void ProcessWriteDataShort(short[] data, byte[] dest)
        {
            // Each short takes 2 bytes, so dest must hold at least data.Length * 2 bytes; 258 is
            // written as 01 02.
            for (int i = 0; i < data.Length; i++)
                BitConverterBigEndian.GetBytes(data[i], dest, i * 2);
        }

        /// <summary>
        /// Processes writing chunk of data. Usually used for data transforming (byte order fixing etc.)
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dest">The dest array.</param>
        protected override void ProcessWriteDataUShort(ushort[] data, byte[] dest)
        {
            // Same layout as the signed shorts: 2 bytes per value at offset i * 2, high byte
            // first.
            for (int i = 0; i < data.Length; i++)
                BitConverterBigEndian.GetBytes(data[i], dest, i * 2);
        }

        /// <summary>
        /// Processes writing chunk of data. Usually used for data transforming (byte order fixing etc.)
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dest">The dest array.</param>
        protected override void ProcessWriteDataFloat(float[] data, byte[] dest)
        {
            // Each float takes 4 bytes in dest, so dest must hold data.Length * 4 bytes.
            for (int i = 0; i < data.Length; i++)
                BitConverterBigEndian.GetBytes(data[i], dest, i * 4);
        }

        /// <summary>
        /// Processes writing chunk of data. Usually used for data transforming (byte order fixing etc.)
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="dest">The dest array.</param>
        protected override void ProcessWriteDataDouble(double[] data, byte[] dest)
        {
            // Doubles take 8 bytes each, so dest must hold data.Length * 8 bytes; value i starts
            // at byte i * 8.
            for (int i = 0; i < data.Length; i++)
                BitConverterBigEndian.GetBytes(data[i], dest, i * 8);
        }
    }
}
