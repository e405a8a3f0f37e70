/*
 * Presents the samples of an ImageView as one continuous byte reader, opening each sample through
 * OpenChunk only when reading reaches it. Create picks the lightest form for the sample count. The
 * wrapper keeps a chunk index in step with the stream it hands to the base reader through
 * SetStream. Mark and Reset save and restore that pair, so a rewind can cross back over a chunk
 * boundary.
 */
using global::System;
using global::System.IO;

#pragma warning disable 1591

/// <summary>
/// Glues several streams into a single stream.
/// </summary>
internal sealed class ConcatenatedStream : ByteReader3
{
    private static readonly MemoryStream EmptyStream = new MemoryStream();

    readonly DocumentLoader mLoader;

    readonly ImageView mSource;

    int mCurrentChunkIndex;

    int mMarkedChunkIndex;

    Stream mMarkedStream;


    internal ConcatenatedStream(ImageView source, DocumentLoader loader)
        : base(EmptyStream, null)
    {
        // Starting at -1 makes the first SwitchToNextChunk open sample 0.
        mCurrentChunkIndex = -1;
        mLoader = loader;
        mSource = source;
        SetStream(SwitchToNextChunk());
    }


    internal override bool IsAtEnd()
    {
        // Only the last chunk can be the end. With three samples, an exhausted first chunk still
        // reports false.
        return !HasNextChunk() && base.IsAtEnd();
    }


    bool HasNextChunk()
    {
        return mCurrentChunkIndex + 1 < mSource.GetSampleCount();
    }


    internal static ByteReader3 Create(ImageView source, DocumentLoader loader)
    {
        // An empty source gets a plain reader over the shared empty stream, and a single sample is
        // returned directly without the wrapper.
        if (source.GetSampleCount() == 0)
            return new ByteReader3(EmptyStream, null);

        if (source.GetSampleCount() == 1)
            return OpenChunk(source, 0, loader);

        return new ConcatenatedStream(source, loader);
    }


    internal override int ReadNextByte()
    {
        if (base.IsAtEnd() && HasNextChunk())
        {
            // Zero-length chunks are skipped. If every remaining chunk is empty, the loop stops on
            // the last one and ReadByte returns -1.
            do
            {
                SetStream(SwitchToNextChunk());
            }
            while (GetStream().Length == 0L && HasNextChunk());
        }

        return GetStream().ReadByte();
    }


    internal override int ReadBlock(byte[] buffer, int offset, int count)
    {
        int num = 0;

        // A read can come up short at a chunk end. With chunks of 3 and 5 bytes and count 6, the
        // first pass gets 3 bytes and switches chunks, and the second pass gets the other 3.
        while (num < count && !IsAtEnd())
        {
            int num2 = GetStream().Read(buffer, offset, count - num);
            num += num2;
            offset += num2;
            if (num < count && HasNextChunk())
                SetStream(SwitchToNextChunk());
        }

        // Reached when all remaining chunks together hold fewer bytes than requested.
        if (num != count)
            throw new InvalidOperationException(StringTable2.Lookup(-2077005464));

        return num;
    }


    internal override void Mark()
    {
        mMarkedChunkIndex = mCurrentChunkIndex;
        mMarkedStream = GetStream();
        base.Mark();
    }


    internal override void Reset()
    {
        // The marked stream is put back only if reading has moved into another chunk since Mark.
        // The base reset then acts on that stream.
        if (mCurrentChunkIndex != mMarkedChunkIndex)
        {
            mCurrentChunkIndex = mMarkedChunkIndex;
            SetStream(mMarkedStream);
        }

        base.Reset();
    }


    Stream SwitchToNextChunk()
    {
        mCurrentChunkIndex++;
        if (mCurrentChunkIndex < mSource.GetSampleCount())
            return OpenChunk(mSource, mCurrentChunkIndex, mLoader).GetStream();

        return null;
    }
}
