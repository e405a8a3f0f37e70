namespace ZenbeMex
{
    using ZenbeMex.Drawing;
    using ZenbeMex.Shaping;

    using ZenbeMex.Themes;

    /// <summary>
    /// Holds byte data that can also be supplied and read back as int arrays.
    /// </summary>
    internal sealed class ByteDataNode : Rrb
    {
        /// <summary>
        /// Constructs an instance of this node and initializes it with the specified settings.
        /// </summary>
        /// <param name="doc">The owner document.</param>
        public ByteDataNode(gsb doc, bool isSigned, byte[] signatureLineImageBytes)
            : base(doc, isSigned, signatureLineImageBytes)
        {
        }

        /// <summary>
        /// Constructs an instance of this node and initializes it with the specified settings.
        /// </summary>
        /// <param name="doc">The owner document.</param>
        /// <param name="signatureLineImageBytes"><c>Null</c> is not supported.</param>
        public ByteDataNode(gsb doc, bool isSigned, int[] signatureLineImageBytes)
            : this(doc, isSigned, ByteDataNode.ToByteArray(signatureLineImageBytes))
        {
        }

        /// <summary>
        /// Downcasts each int of array to the byte.
        /// </summary>
        private static byte[] ToByteArray(int[] array)
        {
            // A null array throws here. The cast keeps only the low 8 bits, so 256 becomes 0 and
            // -1 becomes 255.
            byte[] bytesArray = new byte[array.Length];
            for (int index = 0; index != bytesArray.Length; index++)
                bytesArray[index] = (byte)array[index];

            return bytesArray;
        }

        /// <summary>
        /// Converts each byte of the data to an unsigned int value.
        /// </summary>
        public int[] ToIntArray()
        {
            int[] bytesArray = new int[c.Length];
            // Every result lies in 0 to 255, so passing it to the int-array constructor gives back
            // the same bytes.
            for (int index = 0; index != bytesArray.Length; index++)
                bytesArray[index] = c[index] & 0xFF;

            return bytesArray;
        }
    }
}
