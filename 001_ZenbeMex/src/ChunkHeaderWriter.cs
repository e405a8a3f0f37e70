/*
 * Writes a fixed three-byte identifier twice: into the given sink when constructed, and again as
 * an identifier chunk each time WriteHeader runs.
 */
using System;

internal sealed class ChunkHeaderWriter : ChunkBase
{
    private readonly byte[] _id = { 0x50, 0x47, 0x50 };

    public ChunkHeaderWriter(ByteSink lengthValueField)
    {
        lengthValueField.Write(_id);
    }

    public override void WriteHeader(ChunkOutput recordOutputStream)
    {
        // Record Type
        recordOutputStream.WriteChunk(ChunkType.Identifier, _id);
    }
}
