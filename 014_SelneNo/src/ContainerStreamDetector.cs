/*
 * Reads one box payload from the stream and returns it as an XmpMetadataBlock when the payload
 * starts with the Defaults2.aepe bytes, or as a UuidBox otherwise.
 */
using System.IO;

internal sealed class ContainerStreamDetector : Jpeg2000BoxReader
{
    public ContainerStreamDetector()
    {
    }

    protected override ChunkedWriter ParseBox(Stream a)
    {
        long num = Jpeg2000BoxReader.ReadBoxLength(a, ref boxLength);
        long position = a.Position;
        long remaining = a.Length - position;
        // The length is clamped to the bytes left in the stream: a declared 100 with 40 bytes
        // remaining reads 40.
        if (num > remaining)
        {
            num = remaining > 0 ? remaining : 0;
        }
        bool flag = false;
        if (num >= Defaults2.aepe.Length)
        {
            byte[] array = new byte[Defaults2.aepe.Length];
            a.Read(array, 0, array.Length);
            if (NativeHelpers.BytesEqual(array, Defaults2.aepe))
            {
                flag = true;
            }
        }
        // Rewinds past the signature check so the payload copy starts at the box data.
        a.Position = position;
        byte[] array2 = new byte[num];
        int num2 = 0;
        // Read may return fewer bytes than asked, so this loops until the buffer is full.
        while (num2 < array2.Length)
        {
            int num3 = a.Read(array2, num2, array2.Length - num2);
            if (num3 <= 0)
            {
                throw new EndOfStreamException();
            }
            num2 += num3;
        }
        if (!flag)
        {
            return new UuidBox(1970628964, array2);
        }
        return new XmpMetadataBlock(1970628964, array2);
    }
}
