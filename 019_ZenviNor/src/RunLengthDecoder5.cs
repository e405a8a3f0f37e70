/*
 * Decodes run-length compressed TIFF strip data, where a signed header byte announces either a
 * literal run copied from the input or one byte repeated. Prepare must run first to create the
 * DecoderState, which keeps the current source chunk, read position and partial run across Decode
 * calls, so a run can cross chunk and call boundaries. Decode fills the output list and reports
 * how many bytes it wrote, or the source's error message.
 */
using System;
using System.Collections.Generic;

internal sealed partial class RunLengthDecoder5 : TiffDecoderBase
{
    RunLengthDecoder5.DecoderState state;

    public override void Prepare(TiffStripReader2 reader)
    {
        state = new DecoderState(reader);
    }

    /// <summary>
    /// The length argument is unused; the output list's Count sets how many bytes are wanted.
    /// </summary>
    public override LayerEntry4 Decode(IList<byte> output, int length)
    {
        return state.DecodeInto(output);
    }

    sealed partial class DecoderState
    {
        byte[] buffer;

        int bufferLength;

        int position;

        RleChunkKind kind;

        int runIndex;

        int runLength;

        IDataSourceHolder source;

        public DecoderState(IDataSourceHolder dataSource)
        {
            source = dataSource;
        }

        public LayerEntry4 DecodeInto(IList<byte> output)
        {
            int i = 0;
            int count = output.Count;
            while (i < count)
            {
                // A new chunk is fetched whenever the current one is used up; end of stream stops
                // the loop early, so the reported Index can be less than output.Count.
                if (buffer == null || position > bufferLength - 1)
                {
                    ChunkInfo streamBuffer = source.GetSource();
                    if (streamBuffer.Kind == ChunkStatus.EndOfStream)
                    {
                        break;
                    }

                    if (streamBuffer.Kind == ChunkStatus.Error)
                    {
                        return new LayerEntry4
                        {
                            Enabled = false,
                            Name = streamBuffer.Message
                        };
                    }

                    buffer = streamBuffer.Payload;
                    bufferLength = streamBuffer.PayloadLength;
                    position = 0;
                }

                if (kind == RleChunkKind.Header)
                {
                    sbyte header = (sbyte)buffer[position++];
                    // Header 2 starts a literal run of 3 bytes; header -2 (0xFE) repeats the
                    // following byte 3 times.
                    if (header >= 0 && header <= 127)
                    {
                        kind = RleChunkKind.Literal;
                        runLength = header + 1;
                        runIndex = 0;
                        continue;
                    }
                    else if (header <= -1 && header >= -127)
                    {
                        kind = RleChunkKind.Repeat;
                        runLength = -header + 1;
                        runIndex = 0;
                        continue;
                    }
                    else
                    {
                        // Header -128 is a no-op and only the header itself is skipped.
                        continue;
                    }
                }

                if (kind == RleChunkKind.Literal)
                {
                    // Copying stops at the end of the chunk or of the output and continues from
                    // there on the next pass or call.
                    while (runIndex < runLength && position < bufferLength && i < count)
                    {
                        output[i++] = buffer[position++];
                        runIndex++;
                        continue;
                    }

                    if (runIndex == runLength)
                    {
                        kind = RleChunkKind.Header;
                    }

                    continue;
                }

                if (kind == RleChunkKind.Repeat)
                {
                    // The repeated byte stays at position until the run is finished, so a run cut
                    // short by a full output repeats the same byte on the next call.
                    byte value = buffer[position];
                    while (runIndex < runLength && i < count)
                    {
                        output[i++] = value;
                        runIndex++;
                        continue;
                    }

                    if (runIndex == runLength)
                    {
                        position++;
                        kind = RleChunkKind.Header;
                    }

                    continue;
                }
            }

            // Success is reported as Enabled = true, with Index holding the number of bytes
            // written.
            return new LayerEntry4
            {
                Enabled = true,
                Index = i
            };
        }

    }
}
