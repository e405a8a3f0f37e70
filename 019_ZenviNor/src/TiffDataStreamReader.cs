/*
 * Converts raw TIFF value bytes into typed arrays, reading each element in big-endian order. Each
 * method sizes its result as the byte count divided by the element size, so trailing bytes that do
 * not fill a whole element are dropped.
 */
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffDataStreamReader : TiffStreamReader
{
    protected override double[] ProcessReadDataDouble(byte[] inputBytes)
    {
        // Eight bytes make one double, so 20 input bytes give 2 values and the last 4 bytes are
        // ignored.
        double[] rationals = new double[inputBytes.Length / 8];

        for (int i = 0; i < inputBytes.Length / 8; i++)
        {
            rationals[i] = BigEndianConverter.ReadDoubleBigEndian(inputBytes, i * 8);
        }
        return rationals;
    }

    protected override float[] ProcessReadDataFloat(byte[] inputBytes)
    {
        float[] rationals = new float[inputBytes.Length / 4];
        for (int i = 0; i < inputBytes.Length / 4; i++)
        {
            rationals[i] = BigEndianConverter.ReadSingleBigEndian(inputBytes, i * 4);
        }
        return rationals;
    }

    protected override int[] ProcessReadDataLong(byte[] inputBytes)
    {
        int[] rationals = new int[inputBytes.Length / 4];
        for (int i = 0; i < inputBytes.Length / 4; i++)
        {
            rationals[i] = BigEndianConverter.ReadInt32BigEndian(inputBytes, i * 4);
        }
        return rationals;
    }

    protected override short[] ProcessReadDataShort(byte[] inputBytes)
    {
        short[] rationals = new short[inputBytes.Length / 2];
        for (int i = 0; i < inputBytes.Length / 2; i++)
        {
            rationals[i] = BigEndianConverter.ReadInt16BigEndian(inputBytes, i * 2);
        }
        return rationals;
    }

    protected override uint[] ProcessReadDataULong(byte[] inputBytes)
    {
        uint[] rationals = new uint[inputBytes.Length / 4];
        for (int i = 0; i < inputBytes.Length / 4; i++)
        {
            // Unsigned results reuse the signed reader and then cast. In the default unchecked
            // context the bits are kept, so the bytes FF FF FF FF become 4294967295.
            rationals[i] = (uint)BigEndianConverter.ReadInt32BigEndian(inputBytes, i * 4);
        }
        return rationals;
    }

    protected override ushort[] ProcessReadDataUShort(byte[] inputBytes)
    {
        ushort[] rationals = new ushort[inputBytes.Length / 2];
        for (int i = 0; i < inputBytes.Length / 2; i++)
        {
            // The same applies at 16 bits: FF FF reads as -1 and casts to 65535.
            rationals[i] = (ushort)BigEndianConverter.ReadInt16BigEndian(inputBytes, i * 2);
        }
        return rationals;
    }
}
