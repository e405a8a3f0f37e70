/*
 * Holds four integer edges and two optional strings; the parameterless constructor leaves every
 * edge at zero and both strings null.
 */
namespace ZenbeMex.Internal;

internal sealed class LayoutMetrics4
{
    internal int Left;
    internal int Top;
    internal int Right;
    internal int Bottom;
    internal string Title;
    internal string Caption;

    internal LayoutMetrics4()
    {
      this.Left = 0;
      this.Top = 0;
    }

    internal LayoutMetrics4(int left, int top, int right, int bottom)
    {
      this.Left = left;
      this.Top = top;
      this.Right = right;
      this.Bottom = bottom;
    }
}
