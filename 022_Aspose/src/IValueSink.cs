/*
 * Value sink that takes a point, a double, a blend mode, a color layer or an IValueSetter.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;

internal interface IValueSink
{
    void SetValue(PointF value);

    void SetValue(double value);

    void SetValue(BlendMode mode);

    void SetValue(ColorLayerBase value);

    void SetValue(IValueSetter setter);
}
