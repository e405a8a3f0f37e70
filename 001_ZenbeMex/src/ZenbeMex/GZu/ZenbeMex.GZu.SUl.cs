using System;

namespace ZenbeMex.GZu
{
/// <summary>
/// Color item that builds an opaque color from its RGB components.
/// </summary>
internal sealed class RgbColorItem : iUl
{
    /// <summary> Initializes a new instance of the <see cref="RgbColorItem" /> class. </summary>
    /// <param name="d"> The owner. </param>
    internal RgbColorItem(zUp d) : base(EUl.b, 8, d)
    {
    }

    /// <summary>
    /// Provides the color for the given components.
    /// </summary>
    /// <param name="d">Color components in [R, G, B] format.</param>
    /// <returns>Color.</returns>
    internal override System.Numerics.Vector4 iUliFm(Span<float> d)
    {
        // Alpha is always 1, so the result is opaque; only the first three entries of the span are
        // read, and a span shorter than three throws.
        return new System.Numerics.Vector4(d[0], d[1], d[2], 1f);
    }
}
}
