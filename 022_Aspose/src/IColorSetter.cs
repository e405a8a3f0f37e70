/*
 * Sets a colour from a Color, from a packed Int32, or from a list of double components.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

internal interface IColorSetter {
    void SetColor(Color color);
    void SetColor(Int32 color);
    void SetColor(List<Double> components);
}
