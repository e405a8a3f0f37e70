using System.Collections.Generic;

namespace ZenbeMex;

/// <summary>
/// Calculates shape positions.
/// </summary>
internal static class sUq
{
    /// <summary>
    /// Shift shapes to make text fit to one line.
    /// </summary>
    internal static void d(rUq group)
    {
        // Nothing to do unless the group's first child qualifies under m() or the group is marked
        // stretched.
        if (!m(group.j3()) && !group.t3()) return;

        int num;
        int stretchSize;
        var dictionary = v(group, group.t3(), out num, out stretchSize);
        // With no stretch units there is nothing to share out, and this also guards the division
        // below.
        if (num == 0) return;
        // Each unit gets an equal integer share; for example 30 extra over 4 units gives 7 each
        // and the remainder of 2 is not used.
        c(group, dictionary, stretchSize / num, group.ZUZiFN());
    }

    /// <summary>
    /// Received dictionary with children stretch rate and stretch size.
    /// </summary>
    /// <param name="group">Group that should be stretched</param>
    /// <param name="num">Number of stretchable shapes</param>
    /// <param name="stretchSize">Additional space for all group width</param>
    internal static Dictionary<bUi, int> v(rUq group, bool fStretched, out int num, out int stretchSize)
    {
        Dictionary<bUi, int> dictionary = new Dictionary<bUi, int>();
        num = 0;
        xU0 step = new xU0(group, fStretched, group.ZUZiFN());
        foreach (kU0 item in step)
        {
            // Add throws if the same child appears twice in the step.
            dictionary.Add(item.c(), item.t());
            num += item.t();
        }

        // Extra space is the group width minus the width the step measured; it can be negative and
        // then shrinks children.
        stretchSize = group.GUZiFz() - step.B();
        return dictionary;
    }

    /// <summary>
    /// Received dictionary with children stretch rate and stretch size.
    /// </summary>
    /// <param name="group">Group that should be stretched</param>
    /// <param name="dictionary">Shapes that need stretch</param>
    /// <param name="stretchSizePerUnit">Width of stretch unit</param>
    /// <param name="rtlCoordinate">Set true to stretch right to left</param>
    private static int c(rUq group, Dictionary<bUi, int> dictionary, int stretchSizePerUnit, bool rtlCoordinate)
    {
        int offset = 0;
        bUi shape = group.U3();
        // Start shifting at the first child that takes part in stretching; children before it keep
        // their position.
        for (; shape != null; shape = shape.z3())
        {
            if (dictionary.ContainsKey(shape))
            {
                offset = rtlCoordinate ? ((GUZ)shape).S() : shape.GUZiFH();
                break;
            }
        }

        int nextChildOffset = 0;
        for (; shape != null; shape = shape.z3())
        {
            if (!shape.Q())
            {
                if (dictionary.ContainsKey(shape))
                {
                    // Set new size.
                    if (t(shape))
                    {
                        // The share is scaled by the child's own rate compared with m, unless they
                        // are equal or m3() is false; for example 10 per unit with rate 2 and m 4
                        // gives 5.
                        int scaleX = shape.m == dictionary[shape] || !shape.m3()
                            ? stretchSizePerUnit
                            : stretchSizePerUnit * dictionary[shape] / shape.m;
                        shape.TK(shape.bK() + scaleX);
                    }
                    // Shape is already positioned. Update inner floating tables, charts, etc.
                    else
                    {
                        qUi groupShape = shape as qUi;
                        if (groupShape != null) groupShape.p(stretchSizePerUnit);
                    }
                }
                // Shift next shape offset by the value of stretch.
                if (rtlCoordinate)
                {
                    // Right to left, each child is placed so its right edge meets the previous
                    // child's left edge.
                    shape.GUZiFP(offset - shape.GUZiFz());
                    offset = shape.GUZiFH();
                }
                else
                {
                    shape.GUZiFP(offset);
                    offset = pUq.a(shape);
                }
            }
        }
        // Always returns zero.
        return nextChildOffset;
    }

    /// <summary>
    /// Only these three kinds of child have their own width changed; other stretched children are
    /// updated inside.
    /// </summary>
    internal static bool t(bUi shape)
    {
        if (shape.b3()) return false;
        return b(shape) || B(shape) || n(shape);
    }

    internal static bool n(bUi shape)
    {
        if (shape.b3()) return false;
        return ((SUZ)shape).N().w3() && shape.h() && MN.t(shape.n) && !O4.N(shape.n[0]);
    }

    internal static bool B(bUi shape)
    {
        if (shape.b3()) return false;
        return shape.c == 10782 && ((SUZ)shape).N().w3();
    }

    internal static bool b(bUi shape)
    {
        if (shape.b3()) return false;
        return shape.c == 10754;
    }

    internal static bool m(bUi shape)
    {
        // Exclude connectors anyway - the will be processed in correct point.
        if (DUi.e(shape.c)) return false;
        // Exclude background shape.
        if (shape.c == 21537 || shape.c == 21515 || shape.c == 21639) return false;
        // Exclude port
        if (DUi.g(shape.c) && shape.SUZiFn() is hU5) return false;
        if (shape.c == 21514 || shape.c == 21513)
        {
            if (EUq.zr(shape.vr())) return false;
        }
        if (shape.c == 21514 && shape.GUZiFn3().c3()) return false;
        if (!((SUZ)shape).N().h3() && EUq.zr(shape.vr()) && (shape.c == 21858 || shape.c == 21857 || shape.c == 21860 || shape.c == 21859)) return false;
        if (((SUZ)shape).N().h3() && (shape.c == 21858 || shape.c == 21857 || shape.c == 21860 || shape.c == 21859 || shape.c == 21779)) return false;
        // Exclude shadows.
        bUi shadow = gU5.A(shape.a3());
        if (shadow != null && shadow.bUiiFw()) return false;
        return true;
    }

    internal static bool O(bUi shape)
    {
        return shape is qUi;
    }
}
