/*
 * Pairs shadow getters for type, visibility, colour and blur with Reset overloads, one per
 * settable value type; Visible has no setter.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing;

internal interface IShadowStyle
{
    void Reset();

    ShadowType Type();

    void Reset(ShadowType value);

    bool Visible();

    Color Color();

    void Reset(Color value);

    double Blur();

    void Reset(double value);
}
