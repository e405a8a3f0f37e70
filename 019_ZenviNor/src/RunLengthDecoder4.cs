/*
 * Decodes a stream of skip and literal runs into a copy of an image's current bytes, so skipped
 * bytes keep their previous values, then gives the image the new bytes and the count reached.
 */
using System;

internal sealed class RunLengthDecoder4
{
    public static int DecodeSegment(IImageData image, byte[] data, int length, BinaryWriterBase writer)
    {
        int result = DecodeBuffer(image, data, 0, length, writer);
        return result;
    }

    /// <summary>
    /// Data under 2 bytes returns 0 and leaves the image alone; an offset past the end throws, and
    /// a length running past the end is cut back.
    /// </summary>
    public static int DecodeBuffer(IImageData image, byte[] data, int offset, int length, BinaryWriterBase writer)
    {
        if (data.Length < 2)
        {
            return 0;
        }
        if (offset > data.Length)
        {
            throw new SystemException(ResourceStrings2.GetString(-922788999));
        }
        if (offset + length > data.Length)
        {
            length = data.Length - offset;
        }
        int position = 0;
        int outputPosition = 0;
        int literalCount;
        int skipCount;
        byte[] output = new byte[image.GetData().Length];
        Array.Copy(image.GetData(), output, image.GetData().Length);
        while (position < length && outputPosition < image.__n24913216b367dc0b64fecac2())
        {
            int header = data[offset + position] & 0xFF;
            position++;
            // Each header gives 1 to 8 literal bytes from its top three bits and a skip of 0 to 30
            // from its low five; 31 adds the following bytes, continuing while they are 255.
            // Example: 0x45 skips 5 then copies 3; 0x3F followed by 255 and 10 skips 296 then
            // copies 2.
            literalCount = (header >> 5) + 1;
            skipCount = header & 0x1F;
            if (skipCount == 31)
            {
                if (offset + position > data.Length - 1)
                {
                    break;
                }
                int extra;
                do
                {
                    if (offset + position > data.Length - 1)
                    {
                        break;
                    }
                    extra = data[offset + position] & 0xFF;
                    skipCount += extra;
                    position++;
                }
                while (extra == 255);
            }
            if (literalCount > length - position)
            {
                literalCount = length - position;
            }
            // A skip past the limit ends decoding, while literals that would pass it are cut to
            // fit.
            if (outputPosition + skipCount > image.__n24913216b367dc0b64fecac2())
            {
                break;
            }
            outputPosition += skipCount;
            if (outputPosition + literalCount > image.__n24913216b367dc0b64fecac2())
            {
                literalCount = image.__n24913216b367dc0b64fecac2() - outputPosition;
            }
            Array.Copy(data, offset + position, output, outputPosition, literalCount);
            position += literalCount;
            outputPosition += literalCount;
        }
        // A separate copy goes into the EncodedRow so it does not share the array given to
        // SetData.
        byte[] snapshot = new byte[output.Length];
        Array.Copy(output, snapshot, output.Length);
        image.__n6a9ffab66259395c9343a65e(new RowEncoder.EncodedRow(image, snapshot));
        // Read before SetData and SetSamples, so the result is the limit the decoding ran against;
        // SetSamples then gets the output position reached.
        int previousCount = image.__n24913216b367dc0b64fecac2();
        image.SetData(output);
        image.SetSamples(outputPosition);
        return previousCount;
    }
}
