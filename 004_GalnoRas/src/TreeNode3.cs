/*
 * Binary tree node with a count, left and right children, and a LongPoint span starting at (0, 0).
 */
using System;

internal sealed class TreeNode3
{
    internal int Count;
    internal TreeNode3 Left;
    internal TreeNode3 Right;
    internal LongPoint Span = new LongPoint(0L, 0L);
}
