/*
 * Color conversion that maps the first component to an inverted gray with full alpha.
 */
using System;
using System.Numerics;

namespace ZenbeMex.Rendering.Skia;

internal abstract class RUl : iUl
{
    internal RUl()
        : base(EUl.c, 8, null)
    {
    }

    internal override Vector4 iUliFm(Span<float> components)
    {
        // Component 0.25 yields gray 0.75, so higher values darken.
        float inverted = 1f - components[0];
        return new Vector4(inverted, inverted, inverted, 1f);
    }
}
