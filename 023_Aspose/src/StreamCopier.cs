/*
 * Copies bytes between two ByteSource objects through one buffer. CopyRange seeks both sources to
 * their start positions, then reads and writes chunks until the range is done. It throws
 * IOException, with the chunk size in the message, when a read returns fewer bytes than requested.
 * CopyAll starts at both current positions and uses source.KziFv() as the length.
 */
using System;
using System.IO;

internal sealed class StreamCopier
{
    public StreamCopier()
    {
    }

    public static void CopyRange(ByteSource source, long sourcePosition, long length, ByteSource target, long targetPosition)
    {
        // The length is clamped to int.MaxValue so that it fits a single byte array and each
        // chunk's int cast; anything beyond that is not copied.
        if (length > 2147483647L)
        {
            length = 2147483647L;
        }

        byte[] buffer = AllocationFactory.Get(AllocationMode.Standard).VViFv<byte>(length);
        source.KziFd(sourcePosition, SeekMode.Begin);
        target.KziFd(targetPosition, SeekMode.Begin);
        long end = sourcePosition + length;
        while (sourcePosition < end)
        {
            // When the buffer holds the whole range, a single pass copies everything.
            int chunk = (int)Math.Min(end - sourcePosition, buffer.Length);
            if (source.KziFd(buffer, 0, chunk) != chunk)
            {
                throw new IOException(ResourceStrings.GetString(-1405628626) + chunk + ResourceStrings.GetString(-1405628616));
            }

            target.KziFd(buffer);
            sourcePosition += chunk;
        }
    }

    public static void CopyAll(ByteSource source, ByteSource target)
    {
        StreamCopier.CopyRange(source, source.KziFd(), source.KziFv(), target, target.KziFd());
    }
}
