/*
 * Overrides WriteViewMode with an empty body, so calls to it do nothing.
 */
using System.Runtime.CompilerServices;

internal class ShortValueWriter : ViewportRecord2
{
    protected override void WriteViewMode(short mode)
    {
    }
}
