using System;
using System.IO;

/// <summary>
/// helper class for scan line bytes
/// </summary>
internal sealed class ByteBlockState
    {
        /// <summary>
        /// Whether the data holds bytes outside the ASCII range
        /// </summary>
        private bool hasNonAsciiBytes;

        /// <summary>
        /// Data bytes
        /// </summary>
        private byte[] data;

        /// <summary>
        /// data array as integers
        /// </summary>
        private int[] dataInts;

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteBlockState"/> class.
        /// </summary>
        /// <param name="scanLine">The scan line.</param>
        internal ByteBlockState(byte[] scanLine)
            {
                // check if the scan line holds bytes outside the ASCII range
                for (int i = 0; i < scanLine.Length; i++)
                {
                        // Only byte values 129 to 191 set the flag; 128 and values of 192 and
                        // above do not, and the scan stops at the first match.
                        if (scanLine[i] > 128 && scanLine[i] < 192)
                        {
                                hasNonAsciiBytes = true;
                                break;
                            }

                        continue;
                    }

                // The array is kept by reference, so FillHeader writes into the caller's array.
                data = scanLine;
            }

        /// <summary>
        /// Gets a value indicating whether the data holds bytes outside the ASCII range.
        /// </summary>
        internal bool GetHasNonAsciiBytes() { return this.hasNonAsciiBytes; }

        internal void SetHasNonAsciiBytes(bool value) { this.hasNonAsciiBytes = value; }

        /// <summary>
        /// Gets the bytes.
        /// </summary>
        internal byte[] GetData() { return this.data; }

        /// <summary>
        /// Gets the data as integers.
        /// </summary>
        internal int[] GetDataInts() { return this.dataInts; }

        internal void SetDataInts(int[] value) { this.dataInts = value; }

        /// <summary>
        /// Fills the header bytes
        /// </summary>
        /// <param name="width">Width value compared with the fourth byte</param>
        /// <param name="height">Height value</param>
        /// <param name="isBlack">Selects the fill value of the first ten bytes</param>
        internal void FillHeader(int width, int height, bool isBlack)
            {
                // Arrays shorter than 16 bytes are left untouched, since data[15] is written
                // below.
                if (data.Length < 16)
                {
                        return;
                    }

                // This comparison must run before the loop below, which overwrites data[3]. The
                // offset is cut to a byte: height 5 gives 35, height 20 gives 410, which is stored
                // as 154.
                if (data[3] == width)
                {
                        data[15] = (byte)this.ComputeOffset(height);
                    }

                for (int i = 0; i < 10; i++)
                {
                        data[i] = isBlack ? (byte)3 : (byte)54;
                    }
            }

        /// <summary>
        /// Calculates the offset for the specified value
        /// </summary>
        /// <param name="value">Input value</param>
        /// <returns>Returns the square of the value plus ten</returns>
        internal int ComputeOffset(int value)
            {
                // The product is computed unchecked by default, so it wraps for values from 46341
                // upwards.
                return value * value + 10;
            }

        /// <summary>
        /// Writes the scan line and stores it as integers
        /// </summary>
        /// <param name="ms">Memory stream instance</param>
        /// <param name="scanLine">Scan line data</param>
        /// <param name="stride">Stride value</param>
        /// <returns>True if the scan line holds 65535 bytes</returns>
        internal bool WriteAndCheckFull(MemoryStream ms, byte[] scanLine, int stride)
            {
                // Strides above 100 flip the flag on every call, so repeated calls alternate its
                // value.
                if (stride > 100)
                {
                        hasNonAsciiBytes = !hasNonAsciiBytes;
                    }

                // copy to the internal stream
                if (ms != null && ms.CanWrite)
                {
                        // The stream is written only when it is non-null and writable; the int
                        // copy below is made in every case.
                        ms.Write(scanLine, 0, scanLine.Length);
                    }

                // convert scan line to int[]
                dataInts = new int[scanLine.Length];
                for (int i = 0; i < scanLine.Length; i++)
                {
                        dataInts[i] = scanLine[i];
                    }

                if (Diagnostics3.bagt() == 48)
                {
                        Diagnostics3.bagu(255);
                    }

                // True only for a scan line of exactly 65535 bytes.
                return scanLine.Length == 65535;
            }
    }
