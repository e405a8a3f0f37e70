/*
 * Turns byte-coded shape definitions into polylines and also provides byte and character helpers.
 * ConvertGlyph takes a glyph's bytes from file.GetDefinition().evkl, runs BuildGlyph over them and
 * stores the resulting PolylineBounds in evkm under the same code. BuildGlyph reads a
 * zero-terminated name, then interprets each command byte: it moves a current pen position and
 * collects drawn points, pen-up hint points and finished PointSequence segments. Subshape commands
 * call file.GetOffsetLinetype. The static fields (pen state, subshape flags and anchors, the
 * in-progress stack) are shared by every call, including any build started during that call, so
 * their values carry across glyph boundaries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class GlyphPathBuilder
{
    /// <summary>
    /// Reset at the start of each ConvertGlyph and set by a 0x0E skip command; its value at the end
    /// of BuildGlyph becomes the result's isFlagged.
    /// </summary>
    static bool hasHinting = false;
    /// <summary>
    /// Decides whether new positions go to the drawn stroke or to the hint list. ConvertGlyph
    /// clears it only while inSubShape is false, so a build started during a subshape call keeps
    /// the pen down that the 0x07 command set.
    /// </summary>
    static bool isPenDown = false;
    /// <summary>
    /// Points pending when the last subshape command began; each pen-up clears the list.
    /// </summary>
    static List<Vector3D2> subShapeAnchors = new List<Vector3D2>();
    /// <summary>
    /// True from a subshape that produced segments until the next pen-up, which then extends the
    /// last segment instead of starting a new one.
    /// </summary>
    static bool afterSubShape = false;
    /// <summary>
    /// True only while file.GetOffsetLinetype runs for a subshape; during that time ConvertGlyph
    /// leaves isPenDown alone and pen-up keeps a lone pending point.
    /// </summary>
    static bool inSubShape = false;
    /// <summary>
    /// Stack of (file, code) pairs currently being built, matched by file reference and code, so a
    /// glyph is not built again while its own build is running.
    /// </summary>
    static List<KeyValuePair<LinetypeFile, uint>> glyphsInProgress = new List<KeyValuePair<LinetypeFile, uint>>();
    /// <summary>
    /// Reads bytes until the whole marker has been consumed and returns the bytes before it; the
    /// marker is not in the result and the reader is left just past it. Example with marker {1,1,2}
    /// on input 1,1,1,2: the third 1 breaks the match, LongestMarkerPrefix keeps 2, one 1 is
    /// output, and the final 2 completes the marker, giving {1}. An empty marker throws
    /// IndexOutOfRangeException on the first byte, and running out of input ends in the reader's
    /// end-of-stream exception.
    /// </summary>
    internal static byte[] ReadUntilMarker(BinaryReader reader, byte[] marker)
    {
        var bytes = new List<byte>();
        bool matching = false;
        int matched = 0; //Обязательно 0
        while (true)
        {
            byte value = reader.ReadByte();
            if (matching)
            {
                if (value == marker[matched])
                {
                    matched++;
                }
                else
                {
                    // On a mismatch the bytes that cannot start the marker are copied into the
                    // result, and the longest tail that can is kept as a new partial match.
                    int kept = LongestMarkerPrefix(marker, matched, value);
                    // Of the matched + 1 candidate bytes (the matched marker bytes plus value),
                    // the first matched + 1 - kept are flushed: an index i below matched stands
                    // for marker[i], and index matched stands for value itself.
                    for (int i = 0; i < matched + 1 - kept; i++)
                    {
                        bytes.Add(i < matched ? marker[i] : value);
                    }
                    matched = kept;
                    matching = kept > 0;
                }
            }
            else
            {
                // Outside a partial match, matched is always 0, because matching is only cleared
                // when kept is 0. So this tests the marker's first byte.
                if (value == marker[matched])
                {
                    matching = true;
                    matched++;
                }
                else
                {
                    bytes.Add(value);
                }
            }
            // Stops as soon as the last marker byte matches, so none of the marker bytes were
            // added to the result.
            if (matching && matched == marker.Length)
            {
                break;
            }
        }
        return bytes.ToArray();
    }
    /// <summary>
    /// Returns the longest L from matched down to 1 for which the last L bytes of
    /// marker[0..matched-1] followed by value equal marker[0..L-1], or 0 if there is none. L =
    /// matched + 1 is never tried, because the caller only comes here when value differs from
    /// marker[matched]. With marker {1,1,2}, matched 2 and value 1, the sequence is 1,1,1 and L = 2
    /// fits.
    /// </summary>
    private static int LongestMarkerPrefix(byte[] marker, int matched, byte value)
    {
        for (int length = matched; length > 0; length--)
        {
            int offset = matched + 1 - length;
            bool ok = true;
            for (int i = 0; i < length; i++)
            {
                byte b = offset + i < matched ? marker[offset + i] : value;
                if (b != marker[i])
                {
                    ok = false;
                    break;
                }
            }
            if (ok)
            {
                return length;
            }
        }
        return 0;
    }
    /// <summary>
    /// Gives the numeric code of ch under the charset kind's encoding: ASCII for aScii, UTF-16
    /// little-endian for unicode, and the passed encoding for unknown. Any other kind, or unknown
    /// with no encoding, returns 0. Only ch is encoded; nextCh is used only in the two-byte case,
    /// and isDoubleByte is true only when that case is taken.
    /// </summary>
    internal static uint GetCharCode(CharsetKind kind, char ch, char nextCh, ref bool isDoubleByte, Encoding encoding)
    {
        isDoubleByte = false;
        char[] chars;
        Encoding charEncoding = null;
        switch (kind)
        {
            default:
                chars = new char[] { ch };
                break;
            case CharsetKind.aScii:
                charEncoding = Encoding.ASCII;
                chars = new char[] { ch };
                break;
            case CharsetKind.unknown:
                if (encoding == null)
                {
                    chars = new char[] { ch };
                    break;
                }
                charEncoding = encoding;
                chars = new char[] { ch };
                break;
            case CharsetKind.unicode:
                charEncoding = Encoding.Unicode;
                chars = new char[] { ch };
                break;
        }
        if (charEncoding == null)
        {
            return 0;
        }
        // Two-byte case: for unknown kind with an encoding whose WebName equals the stored name,
        // ch in 161..247 followed by nextCh in 161..254 forms one code, with ch as the first byte.
        // On a little-endian machine, ch 176 and nextCh 161 give 0xA1B0 = 41392.
        if (charEncoding.WebName == ResourceStrings2.GetString(-923321092) && kind == CharsetKind.unknown &&
            ch >= 161 && ch <= 247 &&
            nextCh >= 161 && nextCh <= 254)
        {
            isDoubleByte = true;
            return BitConverter.ToUInt16(new byte[] { (byte)ch, (byte)nextCh }, 0);
        }

        var bytes = charEncoding.GetBytes(chars);
        // The byte count picks the result: one byte is returned as is, two or three bytes give the
        // first two read by BitConverter, and four or more give the first four. With
        // Encoding.Unicode, 'A' encodes to 0x41, 0x00 and gives 65 on a little-endian machine.
        if (bytes.Length < 2)
        {
            // A single byte from a code page 932 encoding whose WebName and HeaderName equal the
            // stored names goes into the high byte instead: on a little-endian machine, byte 0x41
            // gives 0x4100 = 16640.
            if (charEncoding.WebName == ResourceStrings2.GetString(-923321108) &&
                charEncoding.CodePage == 932 &&
                charEncoding.HeaderName == ResourceStrings2.GetString(-923434754))
            {
                return BitConverter.ToUInt16(new byte[] { 0, bytes[0] }, 0);
            }
            return bytes[0];
        }
        else if (bytes.Length < 4)
        {
            return BitConverter.ToUInt16(bytes, 0);
        }
        return BitConverter.ToUInt32(bytes, 0);
    }
    /// <summary>
    /// Builds the shape for code in file and stores it in evkm under that code. The base scale is
    /// 12 divided by evkt(), so with evkt() = 6 a unit step becomes 2 drawing units.
    /// </summary>
    internal static void ConvertGlyph(LinetypeFile file, uint code)
    {
        // If this file and code are already on the in-progress stack, an empty shape with a
        // default position and no segments is stored and nothing is built, so reaching the same
        // glyph again during its own build stops there.
        if (IsGlyphInProgress(file, code))
        {
            file.GetDefinition().evkm[code] = new PolylineBounds(new Vector3D2(), new List<PointSequence>());
            return;
        }
        byte[] data = file.GetDefinition().evkl[code];
        var scale = 12d / file.GetDefinition().evkt();
        hasHinting = false;
        if (!inSubShape)
        {
            isPenDown = false;
        }
        // Pushed before building and popped in finally, so the entry is removed even if BuildGlyph
        // throws; removing the last entry follows the nesting order.
        glyphsInProgress.Add(new KeyValuePair<LinetypeFile, uint>(file, code));
        try
        {
            file.GetDefinition().evkm[code] = BuildGlyph(file, data, scale); 
        }
        finally
        {
            glyphsInProgress.RemoveAt(glyphsInProgress.Count - 1);
        }
    }
    private static bool IsGlyphInProgress(LinetypeFile file, uint code)
    {
        foreach (var entry in glyphsInProgress)
        {
            if (ReferenceEquals(entry.Key, file) && entry.Value == code)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Interprets the glyph bytes from index 0: first a zero-terminated name, then commands.
    /// current is the pen position, points is the stroke being drawn, hintPoints holds positions
    /// passed with the pen up, and segments holds the finished sequences; the result pairs the
    /// final current with segments.
    /// </summary>
    static PolylineBounds BuildGlyph(LinetypeFile file, byte[] data, double scale)
    {
        int index;
        List<Vector3D2> points = new List<Vector3D2>();
        Vector3D2 current = new Vector3D2();
        var segments = new List<PointSequence>();
        List<Vector3D2> hintPoints = new List<Vector3D2>();
        Vector3D2 stepVector, offset;
        uint subShapeCode;
        double radius, subShapeScale, glyphHeight;
        string glyphName;
        byte command;
        PolylineBounds subShape;
        sbyte octantByte;
        int octantCount;
        Vector3D2 vector;
        bool skipNext;
        double sweep, angle, endAngle;
        List<Vector3D2> octantArcPoints;
        double startAngle;
        List<Vector3D2> fractionalArcPoints;
        sbyte bulge;
        List<Vector3D2> bulgePoints;
        sbyte polyBulge;
        List<Vector3D2> polyBulgePoints;
        Vector3D2 delta, stepDelta;
        // Counts pen-up commands; only the first pen-up can turn hint points into a segment.
        int moveCount = 0;
        var positionStack = new Stack<Vector3D2>();
        // Set by an unknown-kind subshape byte other than 0 or 2; the next command byte of 0x0F or
        // less is then passed over.
        skipNext = false;
        Vector3D2 subShapeOrigin;
        int vectorLength;
        double aspectRatio, arcRadius;
        var nameBuilder = new StringBuilder();
        glyphName = string.Empty;
        for (index = 0; index < data.Length; index++)
        {
            command = data[index];
            if (index == 0) // Glyph name
            {
                // The loop stops on the terminating 0 byte and the outer loop's increment steps
                // past it, so that terminator never runs as command 0x00. Each byte becomes the
                // char with the same code; with no 0 byte, the whole array is the name and no
                // command runs.
                for (; index < data.Length && data[index] != 0; index++)
                {
                    nameBuilder.Append((char)data[index]);
                }
                glyphName = nameBuilder.ToString();
            }
            else if (command <= 0x0F && skipNext)
            {
                // Only the single command byte is dropped, so any operand bytes after it are then
                // read as commands. A byte above 0x0F met while skipNext is set runs normally and
                // leaves skipNext set.
                skipNext = false;
                continue;
            }
            else
            {
                switch (command)
                {
                    case 0x00: // End of Shape
                        // Closes the stroke only if it has at least two points; a lone point, or
                        // none, stays in points unchanged.
                        if (points.Count <= 1)
                        {
                            continue;
                        }
                        // For a glyph whose name equals the stored string, the origin (0, 0) is
                        // put first so the stroke starts there.
                        if (glyphName == ResourceStrings2.GetString(-923434804))
                        {
                            points.Insert(0, new Vector3D2(0, 0));
                        }
                        segments.Add(new PointSequence(points));
                        points = new List<Vector3D2>();
                        break;
                    case 0x01: // Pen down
                        isPenDown = true;
                        // Starts the stroke at current unless that same object is already its last
                        // point (compared by reference, not by coordinates), so repeated pen-down
                        // commands add no duplicate.
                        if (points.Count == 0 ||
                            !ReferenceEquals(points[points.Count - 1], current))
                        {
                            points.Add(current);
                        }
                        break;
                    case 0x02: // Pen up
                        moveCount++;
                        isPenDown = false;
                        // A stroke of two or more points is finished; right after a subshape, it
                        // is appended to the last segment so it continues the last sequence the
                        // subshape added.
                        if (points.Count > 1)
                        {
                            if (afterSubShape && segments.Count > 0)
                            {
                                segments[segments.Count - 1].GetPoints().AddRange(points);
                            }
                            else
                            {
                                segments.Add(new PointSequence(points));
                            }
                            points = new List<Vector3D2>();
                            hintPoints = new List<Vector3D2>();
                        }
                        else if (hintPoints.Count > 0 && points.Count == 0 &&
                            file.GetKind() != CharsetKind.unknown)
                        {
                            // Reached only when the pen-up path is in hint points, nothing is
                            // drawn, and the kind is not unknown. The hints become a segment
                            // starting at (0, 0) only on the first pen-up of a glyph with no
                            // segments yet; in every other case in this branch they are discarded.
                            if (segments.Count == 0 && moveCount == 1)
                            {
                                hintPoints.Insert(0, new Vector3D2(0, 0));
                                segments.Add(new PointSequence(hintPoints));
                            }

                            points = new List<Vector3D2>();
                            hintPoints = new List<Vector3D2>();
                        }
                        // A single point left after a subshape is added to the end of the last
                        // segment, unless it is one of the anchors already joined to that
                        // subshape.
                        if (afterSubShape && points.Count == 1 && segments.Count > 0 && !subShapeAnchors.Contains(points[0]))
                        {
                            segments[segments.Count - 1].GetPoints().Add(points[0]);
                            points = new List<Vector3D2>();
                        }
                        afterSubShape = false;
                        // When inSubShape is false, every pen-up empties points, so a lone point
                        // is dropped; while it is true, the point stays for the next command.
                        if (!inSubShape)
                        {
                            points = new List<Vector3D2>();
                        }
                        subShapeAnchors = new List<Vector3D2>();
                        break;
                    // Divides (0x03) or multiplies (0x04) the scale by the next byte for the rest
                    // of this glyph's bytes: scale 2 followed by 0x03 0x04 becomes 0.5.
                    case 0x03: // Divide scale
                        index++;
                        scale /= data[index];
                        break;
                    case 0x04: // Multiply scale
                        index++;
                        scale *= data[index];
                        break;
                    case 0x05: // Push position
                        // A fifth push throws InvalidOperationException, so at most four positions
                        // are saved.
                        if (positionStack.Count == 4)
                        {
                            throw new InvalidOperationException(ResourceStrings2.GetString(-923434798));
                        }
                        else
                        {
                            positionStack.Push(current);
                        }
                        break;
                    case 0x06: // Pop position
                        // Restores the saved position (an empty stack makes Stack.Pop throw
                        // InvalidOperationException), closes a stroke of two or more points, and
                        // starts a new one at the restored position.
                        current = positionStack.Pop();
                        if (points.Count > 1)
                        {
                            segments.Add(new PointSequence(points));
                            points = new List<Vector3D2>();
                        }
                        AddPoint(current, points, hintPoints);
                        break;
                    case 0x07: // Subshape
                        subShapeCode = 0;
                        subShape = null;
                        // The default subshape scale undoes the 12 / evkt() base: with the scale
                        // unchanged, scale * evkt() is 12.
                        subShapeScale = scale * file.GetDefinition().evkt();
                        subShapeOrigin = current;
                        // A pending stroke of two or more points is finished and its last point
                        // becomes the single anchor; otherwise the zero or one pending points
                        // become the anchors.
                        if (points.Count > 1)
                        {
                            subShapeAnchors = new List<Vector3D2>();
                            subShapeAnchors.Add(points[points.Count - 1]);
                            segments.Add(new PointSequence(points));
                            points = new List<Vector3D2>();
                        }
                        else
                        {
                            subShapeAnchors = new List<Vector3D2>(points);
                        }
                        aspectRatio = 1;
                        // Reads the subshape code in the layout of the charset kind. Any other
                        // kind reads no operand and leaves the code 0, so nothing is drawn.
                        switch (file.GetKind())
                        {
                            case CharsetKind.aScii:
                                index++;
                                subShapeCode = data[index];
                                break;
                            case CharsetKind.unknown:
                                // Unknown kind: a code byte of 0 starts an extended form with a
                                // 16-bit code (first byte low on a little-endian machine), origin
                                // x and y, width and height, all but the code multiplied by scale.
                                // The aspect ratio is width over height, where scale cancels, and
                                // the subshape scale becomes height times scale; width 12 and
                                // height 6 give aspect 2. index is left on the height byte.
                                index++;
                                subShapeCode = data[index];
                                if (subShapeCode == 0)
                                {
                                    index++;
                                    subShapeCode = BitConverter.ToUInt16(new byte[] { data[index++], data[index++] }, 0);
                                    subShapeOrigin.SetX(data[index++] * scale);
                                    subShapeOrigin.SetY(data[index++] * scale);
                                    aspectRatio = data[index++] * scale;
                                    glyphHeight = data[index] * scale;
                                    aspectRatio /= glyphHeight;
                                    subShapeScale = glyphHeight;
                                }
                                else if (subShapeCode != 2)
                                {
                                    // A code other than 0 or 2 is not run as a subshape: index
                                    // steps back so the loop re-reads this byte as a command, and
                                    // skipNext passes it over if it is 0x0F or less.
                                    skipNext = true;
                                    isPenDown = false;
                                    index--;
                                }
                                break;
                            case CharsetKind.unicode:
                                // Unicode kind: two bytes, with the first taken as the high byte
                                // on a little-endian machine; bytes 0x00 0x41 give 65.
                                index += 2;
                                subShapeCode = BitConverter.ToUInt16(new byte[] { data[index], data[index - 1] }, 0);
                                break;
                        }

                        // A code of 0 or a skipped byte ends the command without drawing.
                        if (subShapeCode == 0 || skipNext)
                        {
                            continue;
                        }
                        // The subshape is requested with the pen down and inSubShape set, so
                        // ConvertGlyph and pen-up, if reached during the call, leave the pen state
                        // and lone points alone; the flag is cleared right after.
                        isPenDown = true;
                        inSubShape = true;
                        subShape = file.GetOffsetLinetype(subShapeCode, subShapeScale, subShapeOrigin, aspectRatio);
                        inSubShape = false;
                        // The subshape's sequences from bxnm() are appended. With one anchor, the
                        // anchor is inserted at the start of the last appended segment; with none,
                        // points and current are reset. For every kind except unknown, current
                        // then takes subShape.bxnn(). A null or empty result leaves current where
                        // it was and sets no flag.
                        if (subShape != null && subShape.bxnm().Count > 0)
                        {
                            segments.AddRange(subShape.bxnm());
                            if (subShapeAnchors.Count == 1)
                            {
                                segments[segments.Count - 1].GetPoints().Insert(0, subShapeAnchors[0]);
                            }
                            else
                            {
                                points = new List<Vector3D2>();
                                current = new Vector3D2();
                            }
                            afterSubShape = true;
                            if (file.GetKind() == CharsetKind.unknown)
                            {
                                continue;
                            }
                            current = subShape.bxnn();
                        }
                        break;
                    // Signed bytes dx, dy multiplied by scale: 0x05 0xFE with scale 2 moves by
                    // (10, -4).
                    case 0x08: // Single displacement
                        delta = new Vector3D2();
                        delta.SetX((sbyte)data[++index]);
                        delta.SetY((sbyte)data[++index]);
                        delta.SetX(delta.GetX() * scale);
                        delta.SetY(delta.GetY() * scale);
                        current += delta;
                        AddPoint(current, points, hintPoints);
                        break;
                    // Signed pairs until a (0, 0) pair, tested before scaling; the terminator is
                    // not drawn, but a pair with only one zero component is.
                    case 0x09: // Displacement list
                        while (true)
                        {
                            stepDelta = new Vector3D2();
                            stepDelta.SetX((sbyte)data[++index]);
                            stepDelta.SetY((sbyte)data[++index]);
                            if (stepDelta.GetX() == 0 && stepDelta.GetY() == 0)
                            {
                                break;
                            }
                            stepDelta.SetX(stepDelta.GetX() * scale);
                            stepDelta.SetY(stepDelta.GetY() * scale);
                            current += stepDelta;
                            AddPoint(current, points, hintPoints);
                        }
                        break;
                    case 0x0A: // Octant arc: radius, then start octant and octant count
                        {
                            radius = data[++index] * scale;
                            octantByte = (sbyte)data[++index];
                            // Octant byte: bits 4–6 give the start octant (45° steps from +X
                            // toward +Y), bits 0–2 give the octant count with 0 meaning 8, and a
                            // negative byte sweeps toward decreasing angles. The masks act on the
                            // sign-extended value, so 0x92 still gives start 1 and count 2. The
                            // center is placed so current lies on the circle at the start angle.
                            // For 0x12, the arc runs from 45° to 135° with points at 55°, 65° and
                            // on, below 135°, then the exact end point.
                            int startOctant = (octantByte & 0b01110000) >> 4;
                            octantCount = octantByte & 0b00000111;
                            if (octantCount == 0)
                            {
                                octantCount = 8;
                            }
                            double octantAngle = 0.7853981633974483; // 45 degrees in radians
                            sweep = octantAngle * octantCount;
                            double angleStep = 0.17453292519943295; // 10 degrees in radians
                            if (octantByte < 0)
                            {
                                angleStep = -angleStep;
                                sweep = -sweep;
                            }
                            startAngle = octantAngle * startOctant;
                            endAngle = startAngle + sweep;
                            Vector3D2 center = current - new Vector3D2(radius * Math.Cos(startAngle), radius * Math.Sin(startAngle));
                            current = center + new Vector3D2(radius * Math.Cos(endAngle), radius * Math.Sin(endAngle));

                            angle = startAngle;
                            octantArcPoints = new List<Vector3D2>();
                            while (true)
                            {
                                angle += angleStep;
                                if ((octantByte >= 0 && angle < endAngle) || (octantByte < 0 && angle > endAngle))
                                {
                                    octantArcPoints.Add(center + new Vector3D2(radius * Math.Cos(angle), radius * Math.Sin(angle)));
                                }
                                else
                                {
                                    break;
                                }
                            }

                            octantArcPoints.Add(current);
                            // Arc points are drawn when the pen is down or the glyph name equals
                            // one of two stored strings; otherwise they go to the hint list.
                            if (isPenDown || glyphName == ResourceStrings2.GetString(-923434839) || glyphName == ResourceStrings2.GetString(-923434804))
                            {
                                points.AddRange(octantArcPoints);
                            }
                            else
                            {
                                hintPoints.AddRange(octantArcPoints);
                            }
                            break;
                        }
                    case 0x0B: // Fractional arc
                        {
                            // Operands: start and end offsets in 1/256 of an octant; a radius from
                            // two bytes as high * 255 + low (1 and 10 give 265), times scale; and
                            // an octant byte read as in 0x0A.
                            int startOffset = data[++index];
                            int endOffset = data[++index];
                            byte radiusHigh = data[++index];
                            byte radiusLow = data[++index];
                            arcRadius = (radiusHigh * 255 + radiusLow) * scale;
                            octantByte = (sbyte)data[++index];
                            int arcStartOctant = (octantByte & 0b01110000) >> 4;
                            octantCount = octantByte & 0b00000111;
                            if (octantCount == 0)
                            {
                                octantCount = 8;
                            }
                            // A nonzero end offset drops one whole octant, then the offsets shift
                            // the start and end by their fraction in the sweep direction. Start
                            // octant 0, count 2, offsets 128 and 64 give count 1, start 22.5° and
                            // end 45° + 11.25° = 56.25°.
                            if (endOffset != 0)
                            {
                                octantCount--;
                            }

                            double arcOctantAngle = 0.7853981633974483; // 45 degrees in radians
                            sweep = arcOctantAngle * octantCount;
                            double arcAngleStep = 0.17453292519943295; // 10 degrees in radians
                            int direction = 1;
                            if (octantByte < 0)
                            {
                                arcAngleStep = -arcAngleStep;
                                sweep = -sweep;
                                direction = -1;
                            }

                            startAngle = arcOctantAngle * arcStartOctant;
                            endAngle = startAngle + sweep;
                            startAngle += arcOctantAngle * startOffset / 256 * direction;
                            endAngle += arcOctantAngle * endOffset / 256 * direction;

                            Vector3D2 arcCenter = current - new Vector3D2(arcRadius * Math.Cos(startAngle), arcRadius * Math.Sin(startAngle));
                            current = arcCenter + new Vector3D2(arcRadius * Math.Cos(endAngle), arcRadius * Math.Sin(endAngle));
                            angle = startAngle;
                            fractionalArcPoints = new List<Vector3D2>();
                            while (true)
                            {
                                angle += arcAngleStep;
                                // An octant byte of exactly 0 counts as counterclockwise, as in
                                // the octant arc.
                                if ((octantByte >= 0 && angle < endAngle) || (octantByte < 0 && angle > endAngle))
                                {
                                    fractionalArcPoints.Add(arcCenter + new Vector3D2(arcRadius * Math.Cos(angle), arcRadius * Math.Sin(angle)));
                                }
                                else
                                {
                                    break;
                                }
                            }

                            fractionalArcPoints.Add(current);
                            // Unlike 0x0A, no glyph name forces these points into the stroke.
                            if (isPenDown)
                            {
                                points.AddRange(fractionalArcPoints);
                            }
                            else
                            {
                                hintPoints.AddRange(fractionalArcPoints);
                            }
                            break;
                        }
                    case 0x0C: // Bulge arc
                        offset = new Vector3D2();
                        offset.SetX((sbyte)data[++index] * scale);
                        offset.SetY((sbyte)data[++index] * scale);
                        bulge = (sbyte)data[++index];
                        // -128 is clamped to -127 so bulge / 127 stays within -1..1; 127 gives 1.0
                        // and -64 gives about -0.504. Zero draws a straight step to the end point;
                        // any other value gets its points from GetBulgePoints.
                        if (bulge < -127)
                        {
                            bulge = -127;
                        }
                        bulgePoints = new List<Vector3D2>();
                        if (bulge == 0)
                        {
                            bulgePoints.Add(current + offset);
                        }
                        else
                        {
                            bulgePoints.AddRange(GetBulgePoints(current, offset, bulge / 127.0));
                        }

                        if (isPenDown)
                        {
                            points.AddRange(bulgePoints);
                        }
                        else
                        {
                            hintPoints.AddRange(bulgePoints);
                        }
                        // current moves by the full offset whatever the bulge.
                        current += offset;
                        break;
                    case 0x0D: // Bulge arc list
                        // Triples of dx, dy and bulge until a (0, 0) pair, which has no bulge
                        // byte; each step is handled as in 0x0C.
                        while (true)
                        {
                            stepVector = new Vector3D2();
                            stepVector.SetX((sbyte)data[++index] * scale);
                            stepVector.SetY((sbyte)data[++index] * scale);
                            if (stepVector.GetX() == 0 && stepVector.GetY() == 0)
                            {
                                break;
                            }
                            polyBulge = (sbyte)data[++index];
                            if (polyBulge < -127)
                            {
                                polyBulge = -127;
                            }
                            polyBulgePoints = new List<Vector3D2>();
                            if (polyBulge == 0)
                            {
                                polyBulgePoints.Add(current + stepVector);
                            }
                            else
                            {
                                polyBulgePoints.AddRange(GetBulgePoints(current, stepVector, polyBulge / 127.0));
                            }

                            if (isPenDown)
                            {
                                points.AddRange(polyBulgePoints);
                            }
                            else
                            {
                                hintPoints.AddRange(polyBulgePoints);
                            }
                            current += stepVector;
                        }
                        break;
                    case 0x0E: // Skip next command
                        // SkipCommand returns the index of the skipped command's last byte, and
                        // the loop's increment steps past it; the flag later marks the result
                        // through isFlagged.
                        index = SkipCommand(file, data, ++index);
                        hasHinting = true;
                        break;
                    default:
                        if (command > 0x0F)
                        {
                            // Vector byte: the high nibble is the length (at least 1 here, since
                            // the byte is above 0x0F) and the low nibble is one of 16 directions
                            // turning from +X toward +Y. Off-axis directions use a 0.5 component,
                            // so they are not unit length: 0x21 moves (2, 1) × scale and 0x34
                            // moves (0, 3) × scale.
                            vectorLength = (command & 0xF0) >> 4;
                            int directionCode = command & 15;
                            vector = new Vector3D2();
                            switch (directionCode)
                            {
                                case 0:
                                    vector.SetX(1.0);
                                    break;
                                case 1:
                                    vector.SetX(1.0);
                                    vector.SetY(0.5);
                                    break;
                                case 2:
                                    vector.SetX(1.0);
                                    vector.SetY(1.0);
                                    break;
                                case 3:
                                    vector.SetX(0.5);
                                    vector.SetY(1.0);
                                    break;
                                case 4:
                                    vector.SetY(1.0);
                                    break;
                                case 5:
                                    vector.SetX(-0.5);
                                    vector.SetY(1.0);
                                    break;
                                case 6:
                                    vector.SetX(-1.0);
                                    vector.SetY(1.0);
                                    break;
                                case 7:
                                    vector.SetX(-1.0);
                                    vector.SetY(0.5);
                                    break;
                                case 8:
                                    vector.SetX(-1.0);
                                    break;
                                case 9:
                                    vector.SetX(-1.0);
                                    vector.SetY(-0.5);
                                    break;
                                case 10:
                                    vector.SetX(-1.0);
                                    vector.SetY(-1.0);
                                    break;
                                case 11:
                                    vector.SetX(-0.5);
                                    vector.SetY(-1.0);
                                    break;
                                case 12:
                                    vector.SetY(-1.0);
                                    break;
                                case 13:
                                    vector.SetX(0.5);
                                    vector.SetY(-1.0);
                                    break;
                                case 14:
                                    vector.SetX(1.0);
                                    vector.SetY(-1.0);
                                    break;
                                case 15:
                                    vector.SetX(1.0);
                                    vector.SetY(-0.5);
                                    break;
                            }
                            vector.SetX(vector.GetX() * (vectorLength * scale));
                            vector.SetY(vector.GetY() * (vectorLength * scale));
                            current += vector;

                            // Unlike AddPoint, a glyph name equal to the stored string also puts
                            // the point in the stroke.
                            if (isPenDown || glyphName == ResourceStrings2.GetString(-923434804))
                            {
                                points.Add(current);
                            }
                            else
                            {
                                hintPoints.Add(current);
                            }
                        }
                        break;
                }
            }

        }
        // Points still pending that were not flushed by 0x00, 0x02, 0x06 or 0x07 are not included.
        return new PolylineBounds(current, segments)
        {
            isFlagged = hasHinting
        };
    }
    /// <summary>
    /// Used by moves that have no glyph-name exception: pen down adds to the stroke, pen up to the
    /// hint list.
    /// </summary>
    static void AddPoint(Vector3D2 point, List<Vector3D2> points, List<Vector3D2> hintPoints)
    {
        if (isPenDown)
        {
            points.Add(point);
            return;
        }
        hintPoints.Add(point);
    }
    /// <summary>
    /// Given the index of a command byte, returns the index of its last operand byte, following the
    /// operand layouts BuildGlyph reads. Commands with no operands, and vector bytes, return the
    /// index unchanged, so only the command byte is skipped.
    /// </summary>
    static int SkipCommand(LinetypeFile file, byte[] data, int index)
    {
        byte command = data[index];
        switch (command)
        {
            case 0x03:
            case 0x04:
                index++;
                break;
            case 0x07:
                switch (file.GetKind())
                {
                    default:
                        break;
                    case CharsetKind.aScii:
                        index++;
                        break;
                    // A 0 code byte is followed by six more bytes (two code bytes, x, y, width,
                    // height), matching BuildGlyph's extended form.
                    case CharsetKind.unknown:
                        index++;
                        if (data[index] == 0)
                        {
                            index += 6;
                        }
                        break;
                    case CharsetKind.unicode:
                        index += 2;
                        break;
                }
                break;
            case 0x08:
                index += 2;
                break;
            // Pairs until (0, 0), with the terminator included.
            case 0x09:
                byte x, y;
                do
                {
                    x = data[++index];
                    y = data[++index];
                }
                while (!(x == 0 && y == 0));
                break;
            case 0x0A:
                index += 2;
                break;
            case 0x0B:
                index += 5;
                break;
            case 0x0C:
                index += 3;
                break;
            // Each nonzero pair carries a bulge byte; the terminating pair does not.
            case 0x0D:
                while (true)
                {
                    byte stepX = data[++index];
                    byte stepY = data[++index];
                    if (stepX == 0 && stepY == 0)
                    {
                        break;
                    }
                    _ = data[++index];
                }
                break;
        }
        return index;
    }
    /// <summary>
    /// Converts start and start + offset to Point3D, has ArcTessellator.BulgeArc produce the arc at
    /// High quality, and converts the points back; BuildGlyph passes bulge as a byte divided by
    /// 127.
    /// </summary>
    static List<Vector3D2> GetBulgePoints(Vector3D2 start, Vector3D2 offset, double bulge)
    {
        List<Vector3D2> result = new List<Vector3D2>();
        ZenviNor.Primitives.Point3D startPoint = new ZenviNor.Primitives.Point3D(start.GetX(), start.GetY(), start.GetZ());
        ZenviNor.Primitives.Point3D endPoint = new ZenviNor.Primitives.Point3D(offset.GetX() + start.GetX(), offset.GetY() + start.GetY(), offset.GetZ() + start.GetZ());
        ZenviNor.Primitives.Point3D[] arcPoints = ArcTessellator.BulgeArc(startPoint, endPoint, bulge,
                ZenviNor.ImageOptions.RasterizationQualityValue.High);
        foreach (ZenviNor.Primitives.Point3D arcPoint in arcPoints)
        {
            result.Add(new Vector3D2(arcPoint.X, arcPoint.Y, arcPoint.Z));
        }
        return result;
    }
    /// <summary>
    /// Maps every code in evkl to the name at the start of its bytes, read as ReadName does; the
    /// definitions are only read, not built.
    /// </summary>
    internal static Dictionary<uint, string> ReadAllNames(LinetypeFile file)
    {
        uint code;
        var names = new Dictionary<uint, string>();
        foreach (uint key in file.GetDefinition().evkl.Keys)
        {
            code = key;
            string name = ReadName(file.GetDefinition().evkl[code]);
            names.Add(code, name);
        }

        return names;
    }
    /// <summary>
    /// Takes the bytes up to the first 0, or all bytes if there is none, each becoming the char
    /// with the same code: 0x41 0x42 0x00 gives "AB", and byte 0xE9 becomes U+00E9.
    /// </summary>
    static string ReadName(byte[] data)
    {
        var nameBuilder = new StringBuilder();
        for (int index = 0, length = data.Length; index < length; index++)
        {
            if (data[index] == 0)
            {
                break;
            }
            nameBuilder.Append((char)data[index]);
        }
        return nameBuilder.ToString();
    }
}
