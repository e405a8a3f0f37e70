/*
 * Value record that bundles a decode status, a label, a byte payload and an integer count; as a
 * struct it is copied on assignment.
 */
using System;

internal struct ChunkData {
    public DecodeStatus Status;
    public String Label;
    public Byte[] Payload;
    public Int32 Count;
}
