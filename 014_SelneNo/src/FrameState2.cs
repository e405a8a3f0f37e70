/*
 * Mutable frame state holding its record and stream, a flag byte, an int position, a completion
 * flag, and int width, height and stride.
 */
using System;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using System.IO;

internal sealed class FrameState2
{
    public ObjectRecord2 Context;

    public StreamState2 Stream;

    public byte Flags;

    public int Position;

    public bool IsComplete;

    public int Width;

    public int Height;

    public int Stride;
}
