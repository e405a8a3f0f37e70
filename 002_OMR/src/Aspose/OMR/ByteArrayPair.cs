/*
 * Holds two byte arrays by reference under the names primary and secondary.
 */
namespace Aspose.OMR
{
    sealed class ByteArrayPair
    {
        internal byte[] primary;
        internal byte[] secondary;
        internal ByteArrayPair(byte[] first, byte[] second)
        {
            primary = first;
            secondary = second;
        }
    }

}
