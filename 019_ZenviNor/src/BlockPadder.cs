/*
 * Copies a byte buffer into an image through SetData and strips per-row padding when the buffer
 * has any. The row length is the image's GetFlags value, rounded up to a multiple of
 * SecondaryCounter, and the buffer must hold exactly PrimaryCounter of these padded rows. The
 * short overload passes offset 0.
 */
using System;

internal sealed class BlockPadder : DefaultIndexSettings
{
    public static int PadBlocks(IImageData image, byte[] data, int count, BinaryWriterBase writer)
    {
        return PadBlocks(image, data, 0, count, writer);
    }

    public static int PadBlocks(IImageData image, byte[] data, int offset, int count, BinaryWriterBase writer)
    {
        // An offset past the end is rejected, while a count that runs past the end is clamped to
        // the bytes that remain.
        if (offset > data.Length)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922788777));
        }

        if (offset + count > data.Length)
        {
            count = data.Length - offset;
        }

        // padding rounds GetFlags up to a multiple of SecondaryCounter: GetFlags 10 and
        // SecondaryCounter 4 give 10 % 4 = 2, so padding is 2 and padded rows are 12 bytes.
        int padding = image.GetFlags() % DefaultIndexSettings.SecondaryCounter;
        if (padding > 0)
        {
            padding = DefaultIndexSettings.SecondaryCounter - padding;
        }

        if ((image.GetFlags() + padding) * DefaultIndexSettings.PrimaryCounter != data.Length)
        {
            throw new ArgumentException(string.Concat(new[]
            {
                ResourceStrings2.GetString(-922788859),
                data.Length.ToString(),
                ResourceStrings2.GetString(-922788382),
                image.GetFlags().ToString(),
                ResourceStrings2.GetString(-922788415),
                DefaultIndexSettings.PrimaryCounter.ToString(),
                ResourceStrings2.GetString(-922788441),
                DefaultIndexSettings.SecondaryCounter.ToString(),
                ResourceStrings2.GetString(-922788420),
                padding.ToString()
            }));
        }

        // With padding, each padded row is copied without its tail: with PrimaryCounter 3, a
        // 36-byte buffer of 12-byte rows gives three 10-byte copies into a 30-byte array. This
        // copy does not use offset or count.
        if (padding > 0)
        {
            byte[] packed = new byte[image.GetFlags() * DefaultIndexSettings.PrimaryCounter];
            int target = 0;
            for (int source = 0; source < data.Length; source += image.GetFlags() + padding)
            {
                Array.Copy(data, source, packed, target, image.GetFlags());
                target += image.GetFlags();
            }

            image.SetData(new RowEncoder.EncodedRow(image, (byte[])packed.Clone()));
        }
        else
        {
            // Without padding, count bytes starting at offset are copied into a zeroed array of
            // length count.
            byte[] block = new byte[count];
            ArrayHelpers3.Fill(block, 0, block.Length, (byte)0);
            Array.Copy(data, offset, block, 0, count);

            image.SetData(new RowEncoder.EncodedRow(image, (byte[])block.Clone()));
        }

        // Both branches return the clamped count.
        return count;
    }
}
