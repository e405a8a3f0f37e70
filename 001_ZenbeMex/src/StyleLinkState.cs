/*
 * Holds a Style given at construction plus three untyped fields that start null.
 */
using ZenbeMex;

internal sealed class StyleLinkState
{
    internal Style style;
    internal object firstValue;
    internal object secondValue;
    internal object thirdValue;

    internal StyleLinkState(Style wordStyle)
    {
        style = wordStyle;
    }
}
