/*
 * Blendable layer contract. Its Configure overloads handle pixels, bounds, a flag, a blend mode or
 * a byte opacity. IsVisible and IsLocked each pair a getter with a setter.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;

internal interface IBlendingLayer
{
    PixelsData Configure(PixelsData pixels, Point source, Point destination, BlendOptions options);

    Rectangle Configure(Rectangle bounds, int size);

    void Configure(bool value);

    void Configure(BlendMode mode);

    void Configure(byte opacity);

    bool IsVisible();

    void IsVisible(bool value);

    bool IsLocked();

    void IsLocked(bool value);
}
