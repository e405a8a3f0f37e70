/*
 * Interprets a CFF Type 2 charstring, the bytes describing one glyph, into point contours, an
 * advance width and, for accented glyphs built from two others, a pair of component references.
 * Decode resets the shared static state, runs Parse over the bytes, drops each contour's repeated
 * closing point and packs the results into a PolylineSettings. Parse pushes operands onto a
 * double-ended stack and dispatches operators; path operators move the current point and append
 * points through MoveTo, LineTo and CurveTo, while subroutine calls recurse into Parse with the
 * same state. Because all state is static, one Decode must finish before the next begins.
 */
using System;
using System.Collections.Generic;
#pragma warning disable CS0108, CS1701, CS1702, CS1591

internal sealed class CharStringDecoder {
    /// <summary>
    /// Font-level values looked up by resource key; the casts applied on each read require the
    /// matching boxed types (int, uint, object[] or string[]).
    /// </summary>
    private static Dictionary<string, object> parameters;
    private static uint baseIndex;
    /// <summary>
    /// Scratch coordinates of a curve's first two control points, overwritten for each segment.
    /// </summary>
    private static double x1;
    private static double y1;
    private static double x2;
    private static double y2;
    /// <summary>
    /// Advance width; starts at the default from the parameters and is replaced at most once, by
    /// the leading operand the width rule picks.
    /// </summary>
    private static int width;
    /// <summary>
    /// Finished contours; a contour is added only when a later move or operator 14 closes it.
    /// </summary>
    private static List<ItemCollection3> contours = new List<ItemCollection3>();
    /// <summary>
    /// Component references added by operator 14 with four or five operands, base glyph first, then
    /// accent.
    /// </summary>
    private static List<HandlerSlot> components = new List<HandlerSlot>();
    /// <summary>
    /// Contour that LineTo and CurveTo append to; each MoveTo starts a fresh one.
    /// </summary>
    private static ItemCollection3 currentContour = null;
    /// <summary>
    /// Running count of stem hints; sizes the mask bytes skipped after operators 19 and 20.
    /// </summary>
    private static int stemCount = 0;
    /// <summary>
    /// Set once the width slot is decided, present or not, so later odd operand counts are not read
    /// as a width.
    /// </summary>
    private static bool widthParsed = false;
    private static bool contourOpen = false;
    /// <summary>
    /// Absolute current point; operands are deltas added to it.
    /// </summary>
    private static double currentX = 0;
    private static double currentY = 0;
    /// <summary>
    /// Operand stack; the front holds the oldest operand, so PopFront reads arguments in charstring
    /// order while PopBack takes the newest.
    /// </summary>
    private static Deque<double> stack = new Deque<double>();

    public static PolylineSettings Decode(object charString, Dictionary<string, object> fontParameters, uint index) {
        byte[] data = (byte[])charString;
        parameters = fontParameters;
        baseIndex = index;
        // The unboxing cast throws unless this entry is a boxed int.
        int defaultWidth = (int)parameters[ResourceStrings2.GetString(-923531759)];
        width = defaultWidth;
        stemCount = 0;
        widthParsed = false;
        contourOpen = false;
        currentX = 0;
        currentY = 0;
        x1 = 0;
        y1 = 0;
        x2 = 0;
        y2 = 0;
        // The lists and stack are static and keep the previous glyph's data until cleared here.
        contours.Clear();
        components.Clear();
        stack.Clear();
        Parse(data);
        // Each contour begins with the point MoveTo adds, so index 0 exists; if the last point
        // repeats the first it is removed, e.g. (0,0),(100,0),(0,0) becomes (0,0),(100,0).
        foreach (ItemCollection3 contour in contours) {
            int last = contour.ItemCount() - 1;
            if (contour.GetItems()[0].GetX() == contour.GetItems()[last].GetX() && contour.GetItems()[0].GetY() == contour.GetItems()[last].GetY()) {
                contour.GetItems().RemoveAt(last);
            }
        }
        PolylineSettings result = new PolylineSettings();
        result.GetSegments().AddRange(contours);
        // The ushort cast wraps a negative width, e.g. -1 becomes 65535.
        result.SetFlags((ushort)width);
        if (components.Count > 0) {
            result.SetEnabled(true);
            result.GetMarkers().AddRange(components);
        }
        return result;
    }

    /// <summary>
    /// Runs from byte 0 until the data ends or operator 11 returns; nested subroutines re-enter
    /// here sharing the stack and current point.
    /// </summary>
    private static void Parse(byte[] data) {
        int pos = 0;
        while (pos < data.Length) {
            byte op = data[pos];
            pos++;
            switch (op) {
            // Operators 0, 2, 9, 13 and 15 to 17 do nothing and leave the stack untouched.
            case byte.MinValue:
                break;
            case 1:
                ParseStems();
                break;
            case 2:
                break;
            case 3:
                ParseStems();
                break;
            // vmoveto: with more than one operand the first is the width, added to a parameter
            // value; the last operand is the dy.
            case 4:
                if (stack.GetCount() > 1 && !widthParsed) {
                    width = (int)(stack.PopFront() + (int)parameters[ResourceStrings2.GetString(-923531283)]);
                    widthParsed = true;
                }
                currentY += stack.PopBack();
                MoveTo(currentX, currentY);
                break;
            // rlineto: each dx, dy pair adds one line until the stack is empty.
            case 5:
                while (stack.GetCount() > 0) {
                    currentX += stack.PopFront();
                    currentY += stack.PopFront();
                    LineTo(currentX, currentY);
                }
                break;
            // hlineto alternates horizontal and vertical lines; operands 10 20 30 move x+10, then
            // y+20, then x+30.
            case 6:
                while (stack.GetCount() > 0) {
                    currentX += stack.PopFront();
                    LineTo(currentX, currentY);
                    if (stack.GetCount() == 0) {
                        break;
                    }
                    currentY += stack.PopFront();
                    LineTo(currentX, currentY);
                }
                break;
            case 7:
                while (stack.GetCount() > 0) {
                    currentY += stack.PopFront();
                    LineTo(currentX, currentY);
                    if (stack.GetCount() == 0) {
                        break;
                    }
                    currentX += stack.PopFront();
                    LineTo(currentX, currentY);
                }
                break;
            // rrcurveto: six operands per curve, each point relative to the one before.
            case 8:
                while (stack.GetCount() > 0) {
                    x1 = currentX + stack.PopFront();
                    y1 = currentY + stack.PopFront();
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    currentX = x2 + stack.PopFront();
                    currentY = y2 + stack.PopFront();
                    CurveTo(x1, y1, x2, y2, currentX, currentY);
                }
                break;
            case 9:
                break;
            // callsubr: the index popped from the back plus an offset from the parameters selects
            // an entry of the local subroutine array; null entries are skipped, and a return
            // inside ends only that nested Parse.
            case 10: {
                uint subrIndex = (uint)(stack.PopBack() + (uint)parameters[ResourceStrings2.GetString(-923531271)]);
                object subr = ((object[])parameters[ResourceStrings2.GetString(-923531319)])[(int)subrIndex];
                if (subr != null) {
                    Parse((byte[])subr);
                }
                break;
            }
            case 11:
                // Ends the current Parse; at top level this stops decoding the glyph.
                return;
            // Two-byte escape: the next byte selects the operator; unknown ones just clear the
            // stack.
            case 12:
                op = data[pos];
                pos++;
                switch (op) {
                default:
                    stack.Clear();
                    break;
                // flex: thirteen operands make two curves; the last operand is popped and
                // discarded.
                case 35: {
                    x1 = currentX + stack.PopFront();
                    y1 = currentY + stack.PopFront();
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    double x3 = x2 + stack.PopFront();
                    double y3 = y2 + stack.PopFront();
                    double x4 = x3 + stack.PopFront();
                    double y4 = y3 + stack.PopFront();
                    double x5 = x4 + stack.PopFront();
                    double y5 = y4 + stack.PopFront();
                    currentX = x5 + stack.PopFront();
                    currentY = y5 + stack.PopFront();
                    stack.PopFront();
                    CurveTo(x1, y1, x2, y2, x3, y3);
                    CurveTo(x4, y4, x5, y5, currentX, currentY);
                    break;
                }
                // hflex: seven operands; both curves keep y changes only in the middle and end at
                // the starting y.
                case 34: {
                    x1 = currentX + stack.PopFront();
                    y1 = currentY;
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    double x3 = x2 + stack.PopFront();
                    double y3 = y2;
                    double x4 = x3 + stack.PopFront();
                    double y4 = y2;
                    double x5 = x4 + stack.PopFront();
                    double y5 = currentY;
                    currentX = x5 + stack.PopFront();
                    CurveTo(x1, y1, x2, y2, x3, y3);
                    CurveTo(x4, y4, x5, y5, currentX, currentY);
                    break;
                }
                // hflex1: nine operands; currentY is never changed, so the second curve returns to
                // the starting y.
                case 36: {
                    x1 = currentX + stack.PopFront();
                    y1 = currentY + stack.PopFront();
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    double x3 = x2 + stack.PopFront();
                    double y3 = y2;
                    double x4 = x3 + stack.PopFront();
                    double y4 = y2;
                    double x5 = x4 + stack.PopFront();
                    double y5 = y4 + stack.PopFront();
                    currentX = x5 + stack.PopFront();
                    CurveTo(x1, y1, x2, y2, x3, y3);
                    CurveTo(x4, y4, x5, y5, currentX, currentY);
                    break;
                }
                // flex1: eleven operands; the last one moves along whichever axis the five deltas
                // moved farther, e.g. a net (50, 10) makes it a dx while y returns to the start.
                case 37: {
                    x1 = currentX + stack.PopFront();
                    y1 = currentY + stack.PopFront();
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    double x3 = x2 + stack.PopFront();
                    double y3 = y2 + stack.PopFront();
                    double x4 = x3 + stack.PopFront();
                    double y4 = y3 + stack.PopFront();
                    double x5 = x4 + stack.PopFront();
                    double y5 = y4 + stack.PopFront();
                    if (Math.Abs(x5 - currentX) > Math.Abs(y5 - currentY)) {
                        currentX = x5 + stack.PopFront();
                    } else {
                        currentY = y5 + stack.PopFront();
                    }
                    CurveTo(x1, y1, x2, y2, x3, y3);
                    CurveTo(x4, y4, x5, y5, currentX, currentY);
                    break;
                }
                }
                break;
            case 13:
                break;
            // endchar: one operand is the width; four or five operands compose an accented glyph,
            // the fifth being the leading width.
            case 14:
                if (stack.GetCount() == 1 && !widthParsed) {
                    width = (int)(stack.PopFront() + (int)parameters[ResourceStrings2.GetString(-923531283)]);
                    widthParsed = true;
                } else if (stack.GetCount() == 4 || stack.GetCount() == 5) {
                    if (stack.GetCount() == 5) {
                        if (!widthParsed) {
                            width = (int)(stack.PopFront() + (int)parameters[ResourceStrings2.GetString(-923531283)]);
                        }
                        widthParsed = true;
                    }
                    // A component's glyph index is the position of the encoded name in the
                    // glyph-name list, or -1 when the name is absent.
                    List<string> glyphNames = new List<string>((string[])parameters[ResourceStrings2.GetString(-923531299)]);
                    string[] encoding = (string[])parameters[ResourceStrings2.GetString(-923359247)];
                    HandlerSlot accent = new HandlerSlot();
                    // Popping from the back yields the accent code, the base code, then dy and dx,
                    // e.g. operands 120 250 65 194 place code 194 shifted by (120, 250) over code
                    // 65.
                    accent.SetIndex(glyphNames.IndexOf(encoding[(int)stack.PopBack()]));
                    accent.GetHandler().SetM11(1);
                    accent.GetHandler().SetM12(0);
                    accent.GetHandler().SetM21(0);
                    accent.GetHandler().SetM22(1);
                    accent.GetHandler().SetOffsetX(0);
                    accent.GetHandler().SetOffsetY(0);
                    HandlerSlot baseGlyph = new HandlerSlot();
                    baseGlyph.SetIndex(glyphNames.IndexOf(encoding[(int)stack.PopBack()]));
                    baseGlyph.GetHandler().SetM11(1);
                    baseGlyph.GetHandler().SetM12(0);
                    baseGlyph.GetHandler().SetM21(0);
                    baseGlyph.GetHandler().SetM22(1);
                    baseGlyph.GetHandler().SetOffsetX(0);
                    baseGlyph.GetHandler().SetOffsetY(0);
                    accent.GetHandler().SetOffsetY((short)stack.PopBack());
                    accent.GetHandler().SetOffsetX((short)stack.PopBack());
                    components.Add(baseGlyph);
                    components.Add(accent);
                }
                // Closes and stores an open contour; with none open, parsing moves on to the next
                // byte.
                if (!contourOpen) {
                    continue;
                }
                contours.Add(currentContour);
                contourOpen = false;
                break;
            case 15: break;
            case 16: break;
            case 17: break;
            case 18: ParseStems();
                break;
            // hintmask and cntrmask: operands present are taken as further stems, then one mask
            // bit per stem is skipped in whole bytes, e.g. 10 stems skip (10+7)>>3 = 2 bytes.
            case 19:
            case 20:
                ParseStems();
                pos += (stemCount + 7) >> 3;
                break;
            // rmoveto: more than two operands means a width first; PopBack then gives dy before
            // dx.
            case 21:
                if (stack.GetCount() > 2 && !widthParsed) {
                    width = (int)(stack.PopFront() + (int)parameters[ResourceStrings2.GetString(-923531283)]);
                    widthParsed = true;
                }
                currentY += stack.PopBack();
                currentX += stack.PopBack();
                MoveTo(currentX, currentY);
                break;
            // hmoveto: more than one operand means a width first; the last operand is the dx.
            case 22:
                if (stack.GetCount() > 1 && !widthParsed) {
                    width = (int)(stack.PopFront() + (int)parameters[ResourceStrings2.GetString(-923531283)]);
                    widthParsed = true;
                }
                currentX += stack.PopBack();
                MoveTo(currentX, currentY);
                break;
            case 23:
                ParseStems();
                break;
            // rcurveline: curves while more than two operands remain, then one line, e.g. eight
            // operands give one curve and one line.
            case 24:
                while (stack.GetCount() > 2) {
                    x1 = currentX + stack.PopFront();
                    y1 = currentY + stack.PopFront();
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    currentX = x2 + stack.PopFront();
                    currentY = y2 + stack.PopFront();
                    CurveTo(x1, y1, x2, y2, currentX, currentY);
                }
                currentX += stack.PopFront();
                currentY += stack.PopFront();
                LineTo(currentX, currentY);
                break;
            // rlinecurve: lines while more than six operands remain, then the last six form one
            // curve.
            case 25:
                while (stack.GetCount() > 6) {
                    currentX += stack.PopFront();
                    currentY += stack.PopFront();
                    LineTo(currentX, currentY);
                }
                x1 = currentX + stack.PopFront();
                y1 = currentY + stack.PopFront();
                x2 = x1 + stack.PopFront();
                y2 = y1 + stack.PopFront();
                currentX = x2 + stack.PopFront();
                currentY = y2 + stack.PopFront();
                CurveTo(x1, y1, x2, y2, currentX, currentY);
                break;
            // vvcurveto: an odd count supplies a leading dx; each curve then takes four operands
            // and starts and ends vertically.
            case 26:
                if (stack.GetCount() % 2 == 1) {
                    currentX += stack.PopFront();
                }
                while (stack.GetCount() > 0) {
                    x1 = currentX;
                    y1 = currentY + stack.PopFront();
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    currentX = x2;
                    currentY = y2 + stack.PopFront();
                    CurveTo(x1, y1, x2, y2, currentX, currentY);
                }
                break;
            // hhcurveto: an odd count supplies a leading dy; each curve takes four operands and
            // starts and ends horizontally.
            case 27:
                if (stack.GetCount() % 2 == 1) {
                    currentY += stack.PopFront();
                }
                while (stack.GetCount() > 0) {
                    x1 = currentX + stack.PopFront();
                    y1 = currentY;
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    currentX = x2 + stack.PopFront();
                    currentY = y2;
                    CurveTo(x1, y1, x2, y2, currentX, currentY);
                }
                break;
            // shortint: two big-endian bytes; shifting to the top and back sign-extends them, so
            // 0xFF 0xFE pushes -2.
            case 28: {
                byte high = data[pos];
                byte low = data[pos + 1];
                stack.PushBack((high << 24 | low << 16) >> 16);
                pos += 2;
                break;
            }
            // callgsubr: same as operator 10 but uses the global subroutine array and its own
            // offset.
            case 29: {
                uint subrIndex = (uint)(stack.PopBack() + (uint)parameters[ResourceStrings2.GetString(-923531345)]);
                object subr = ((object[])parameters[ResourceStrings2.GetString(-923531330)])[(int)subrIndex];
                if (subr != null) {
                    Parse((byte[])subr);
                }
                break;
            }
            // vhcurveto: curves alternate starting vertical and horizontal; one operand left after
            // a curve's four becomes that curve's final cross-axis delta, so five operands give
            // one curve.
            case 30:
                while (stack.GetCount() > 0) {
                    x1 = currentX;
                    y1 = currentY + stack.PopFront();
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    currentX = x2 + stack.PopFront();
                    currentY = y2 + ((stack.GetCount() == 1) ? stack.PopFront() : 0);
                    CurveTo(x1, y1, x2, y2, currentX, currentY);
                    if (stack.GetCount() == 0) {
                        break;
                    }
                    x1 = currentX + stack.PopFront();
                    y1 = currentY;
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    currentY = y2 + stack.PopFront();
                    currentX = x2 + ((stack.GetCount() == 1) ? stack.PopFront() : 0);
                    CurveTo(x1, y1, x2, y2, currentX, currentY);
                }
                break;
            // hvcurveto: like operator 30 but the first curve starts horizontal.
            case 31:
                while (stack.GetCount() > 0) {
                    x1 = currentX + stack.PopFront();
                    y1 = currentY;
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    currentY = y2 + stack.PopFront();
                    currentX = x2 + ((stack.GetCount() == 1) ? stack.PopFront() : 0);
                    CurveTo(x1, y1, x2, y2, currentX, currentY);
                    if (stack.GetCount() == 0) {
                        break;
                    }
                    x1 = currentX;
                    y1 = currentY + stack.PopFront();
                    x2 = x1 + stack.PopFront();
                    y2 = y1 + stack.PopFront();
                    currentX = x2 + stack.PopFront();
                    currentY = y2 + ((stack.GetCount() == 1) ? stack.PopFront() : 0);
                    CurveTo(x1, y1, x2, y2, currentX, currentY);
                }
                break;
            default:
                // Bytes 32 and up encode operands; bytes below 32 with no case above are ignored.
                if (op >= 32) {
                    if (op < 247) {
                        // One-byte form: 139 gives 0, 32 gives -107, 246 gives 107.
                        stack.PushBack(op - 139);
                    } else if (op < 251) {
                        byte next = data[pos];
                        pos++;
                        // Two-byte positive form covering 108 to 1131, e.g. 247,0 gives 108.
                        stack.PushBack((op - 247) * 256 + next + 108);
                    } else if (op < 255) {
                        byte next = data[pos];
                        pos++;
                        // Two-byte negative form, e.g. 251,0 gives -108.
                        stack.PushBack(-(op - 251) * 256 - next - 108);
                    } else {
                        byte b1 = data[pos];
                        byte b2 = data[pos + 1];
                        byte b3 = data[pos + 2];
                        byte b4 = data[pos + 3];
                        pos += 4;
                        // Byte 255: a 16.16 fixed-point number, e.g. 0x00018000 gives 1.5.
                        stack.PushBack((b1 << 24 | b2 << 16 | b3 << 8 | b4) / 65536f);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Adds a point flagged true, the flag that marks points the path passes through.
    /// </summary>
    private static void LineTo(double x, double y) {
        ItemCollection3 contour = currentContour;
        contour.AddItem(new SnapPoint(true, x, y));
    }

    /// <summary>
    /// Adds the two control points without the flag, then the end point with it.
    /// </summary>
    private static void CurveTo(double cx1, double cy1, double cx2, double cy2, double x, double y) {
        ItemCollection3 contour = currentContour;
        contour.AddItem(new SnapPoint(cx1, cy1));
        contour.AddItem(new SnapPoint(cx2, cy2));
        contour.AddItem(new SnapPoint(true, x, y));
    }

    /// <summary>
    /// Stores the previous open contour and starts one holding the move point, so every contour has
    /// at least one point.
    /// </summary>
    private static void MoveTo(double x, double y) {
        if (contourOpen) {
            contours.Add(currentContour);
        }
        currentContour = new ItemCollection3();
        LineTo(x, y);
        contourOpen = true;
    }

    /// <summary>
    /// An odd operand count with no width decided means the first operand is the width, e.g. five
    /// operands give a width plus two stems.
    /// </summary>
    private static void ParseStems() {
        if (stack.GetCount() % 2 != 0 && !widthParsed) {
            width = (int)(stack.PopFront() + (int)parameters[ResourceStrings2.GetString(-923531283)]);
        }
        stemCount += stack.GetCount() >> 1;
        stack.Clear();
        widthParsed = true;
    }
}
#pragma warning restore CS0108, CS1701, CS1702, CS1591
