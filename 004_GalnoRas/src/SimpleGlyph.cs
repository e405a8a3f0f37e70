/*
 * Reads and writes a TrueType simple glyph outline. ReadGlyph parses the header, contour end
 * points and instruction bytes, then the run-length flags and the delta-encoded X values followed
 * by the Y values. It turns these into TextCursor points that carry both the delta and the running
 * absolute position. ComputeBounds recalculates the header box from the points. WriteContent emits
 * the same sections in the order ReadGlyph reads them, with one flag byte and one 16-bit X and Y
 * value per point.
 */
using System;

internal sealed class SimpleGlyph : ElementBase3 {
    public TextCursor[] Points;
    public byte[] Instructions;
    public static SimpleGlyph ReadGlyph(BinaryStreamReader2 reader) {
        var glyph = new SimpleGlyph();
        glyph.ContourCount = reader.ReadInt16Reversed();
        // Negative counts, which the TrueType format uses for composite glyphs, are rejected.
        if (glyph.ContourCount < 0) {
            throw new System.InvalidOperationException("Invalid contours number.");
        }

        glyph.XMin = reader.ReadInt16Reversed();
        glyph.YMin = reader.ReadInt16Reversed();
        glyph.XMax = reader.ReadInt16Reversed();
        glyph.YMax = reader.ReadInt16Reversed();
        // A glyph that the base class reports as empty keeps only its header, and Points and
        // Instructions stay null.
        if (glyph.IsEmpty()) {
            return glyph;
        }

        // A glyph that is not empty must have at least one contour.
        if (glyph.ContourCount == 0) {
            throw new System.InvalidOperationException("Invalid contours number.");
        }

        var endPoints = new IndexList((int)glyph.ContourCount);
        for (var index = 0; index < glyph.ContourCount; index++) {
            endPoints.Add((int)reader.ReadUInt16Reversed());
        }

        // The point count comes from the largest end point after sorting; for example, end points
        // 3 and 7 give 8 points, indices 0 to 7.
        endPoints.Sort();
        var pointCount = 1 + endPoints[glyph.ContourCount - 1];
        var instructionLength = reader.ReadUInt16Reversed();
        glyph.Instructions = reader.ReadBytes(instructionLength);
        var flags = new byte[pointCount];
        for (var index = 0; index < pointCount; index++) {
            var flag = reader.ReadUInt8();
            flags[index] = flag;
            // Bit 3 marks a repeat: the next byte copies this flag into that many following slots.
            // At index 5 of 8 points, at most 2 repeats fit, and a larger count is rejected.
            if (BitHelper.HasFlag(flag, (byte)8)) {
                var repeatCount = reader.ReadUInt8();
                if (repeatCount > pointCount - 1 - index) {
                    throw new System.InvalidOperationException("Invalid flags repeat count.");
                }

                for (var repeat = 0; repeat < repeatCount; repeat++) {
                    flags[++index] = flag;
                }
            }
        }

        var xDeltas = new short[pointCount];
        var yDeltas = new short[pointCount];
        for (var index = 0; index < pointCount; index++) {
            // All X deltas come before any Y deltas. Bits 1 and 4 select the X encoding, and bits
            // 2 and 5 select the Y encoding.
            xDeltas[index] = ReadCoordinate(reader, BitHelper.HasFlag(flags[index], (byte)2), BitHelper.HasFlag(flags[index], (byte)16));
        }

        for (var index = 0; index < pointCount; index++) {
            yDeltas[index] = ReadCoordinate(reader, BitHelper.HasFlag(flags[index], (byte)4), BitHelper.HasFlag(flags[index], (byte)32));
        }

        glyph.Points = new TextCursor[pointCount];
        short x = 0, y = 0;
        // Deltas add up into absolute positions: deltas (10,0) and then (5,-3) give points at
        // (10,0) and (15,-3). Bit 0 and whether the index is an end point complete each
        // TextCursor.
        for (var index = 0; index < pointCount; index++) {
            x += xDeltas[index];
            y += yDeltas[index];
            var point = new TextCursor(xDeltas[index], yDeltas[index], x, y, BitHelper.HasFlag(flags[index], (byte)1), endPoints.Contains(index));
            glyph.Points[index] = point;
        }

        return glyph;
    }

    /// <summary>
    /// In short form, one unsigned byte is read, positive only when the second flag is set, so byte
    /// 5 gives 5 or -5. In long form with that flag set, the previous coordinate repeats as a delta
    /// of 0; otherwise a signed 16-bit value follows.
    /// </summary>
    private static short ReadCoordinate(BinaryStreamReader2 reader, bool isShort, bool isPositiveOrSame) {
        if (isShort) {
            return (short)(reader.ReadUInt8() * (isPositiveOrSame ? 1 : -1));
        }

        if (isPositiveOrSame) {
            return 0;
        }

        return reader.ReadInt16Reversed();
    }

    /// <summary>
    /// Rebuilds the box from each point's current X and Y, cast to short. With no points, the
    /// existing box is left unchanged.
    /// </summary>
    public void ComputeBounds() {
        if (Points == null || Points.Length == 0) {
            return;
        }

        XMin = (short)Points[0].GetCurrentX();
        XMax = (short)Points[0].GetCurrentX();
        YMin = (short)Points[0].GetCurrentY();
        YMax = (short)Points[0].GetCurrentY();
        for (var index = 1; index < Points.Length; index++) {
            XMin = Math.Min(XMin, (short)Points[index].GetCurrentX());
            XMax = Math.Max(XMax, (short)Points[index].GetCurrentX());
            YMin = Math.Min(YMin, (short)Points[index].GetCurrentY());
            YMax = Math.Max(YMax, (short)Points[index].GetCurrentY());
        }
    }

    public override void WriteContent(BigEndianWriter writer) {
        // An empty glyph writes nothing, not even the base header.
        if (this.IsEmpty()) {
            return;
        }

        base.WriteContent(writer);
        WriteEndPoints(writer);
        WriteInstructions(writer);
        WritePoints(writer);
    }

    /// <summary>
    /// Writes, in ascending order, the index of every point whose IsVisible() is true.
    /// </summary>
    private void WriteEndPoints(BigEndianWriter writer) {
        for (var index = 0; index < Points.Length; index++) {
            if (Points[index].IsVisible()) {
                writer.WriteUInt16(index);
            }
        }
    }

    private void WriteInstructions(BigEndianWriter writer) {
        writer.WriteUInt16(Instructions.Length);
        writer.WriteBytes(Instructions, 0, Instructions.Length);
    }

    private void WritePoints(BigEndianWriter writer) {
        var flags = BuildFlags();
        WriteFlags(writer, flags);
        WriteXCoordinates(writer);
        WriteYCoordinates(writer);
    }

    /// <summary>
    /// Only bit 0 is ever set, from IsWrapped(). With no short, same or repeat bits, each
    /// coordinate must be a full 16-bit value. WriteXCoordinates and WriteYCoordinates write these
    /// from GetStartOffset() and GetEndOffset().
    /// </summary>
    private byte[] BuildFlags() {
        var flags = new byte[Points.Length];
        for (var index = 0; index < Points.Length; index++) {
            byte flag = 0;
            if (Points[index].IsWrapped()) {
                flag++;
            }

            flags[index] = flag;
        }

        return flags;
    }

    private static void WriteFlags(BigEndianWriter writer, byte[] flags) {
        writer.WriteBytes(flags, 0, flags.Length);
    }

    private void WriteXCoordinates(BigEndianWriter writer) {
        for (var index = 0; index < Points.Length; index++) {
            writer.WriteInt16(Points[index].GetStartOffset());
        }
    }

    private void WriteYCoordinates(BigEndianWriter writer) {
        for (var index = 0; index < Points.Length; index++) {
            writer.WriteInt16(Points[index].GetEndOffset());
        }
    }
}
