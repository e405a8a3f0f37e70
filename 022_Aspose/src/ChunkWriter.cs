/*
 * Keeps a list of chunk entries, an id counter that starts at 1, and the DataWriter passed to the
 * constructor. Each entry pairs an id with a byte array and that array's checksum.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 0169
internal sealed partial class ChunkWriter
{
    private List<ChunkWriter.ChunkEntry> entries = new List<ChunkWriter.ChunkEntry>();
    private Int32 nextId = 1;
    private DataWriter writer;

    public ChunkWriter(DataWriter writer) { this.writer = writer; }

    private sealed class ChunkEntry
    {
        private readonly int id;
        private readonly int checksum;
        private readonly byte[] data;

        public ChunkEntry(int id, byte[] data)
        {
            this.id = id;
            this.data = data;
            // With null data the checksum stays at its default of 0.
            if (data != null) { checksum = ChunkWriter.ComputeChecksum(data); }
        }
    }
}
#pragma warning restore 0169
