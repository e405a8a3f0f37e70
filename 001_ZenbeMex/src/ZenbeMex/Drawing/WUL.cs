/*
 * Builds a qUL whose value and point are set once, at construction.
 */
using System.Drawing;

namespace ZenbeMex.Drawing;

internal sealed class WUL : qUL
{
    internal WUL(int value, PointF point)
    {
        // The value goes through t before the point goes through B.
        t(value);
        B(point);
    }
}
