/*
 * Overloads of SetAttribute that accept a point, a double, a blend mode, a combiner or effect
 * settings.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;

internal interface IAttributeSetter {
    void SetAttribute(PointF value);
    void SetAttribute(Double value);
    void SetAttribute(BlendMode value);
    void SetAttribute(ICombiner value);
    void SetAttribute(IEffectSettings value);
}
