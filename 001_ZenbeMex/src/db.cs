/*
 * Pairs a provider of an Inline with a painter that paints a NodeRange.
 */
using System.Numerics;
using ZenbeMex;

internal interface IPainter
{
    void Paint(NodeRange range);
}

internal interface IInlineProvider
{
    Inline GetInline();

    IPainter GetPainter();
}
