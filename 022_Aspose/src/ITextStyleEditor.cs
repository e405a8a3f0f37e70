/*
 * Text style that can also set kerning and leading as int values.
 */
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal interface ITextStyleEditor : ITextStyle {
    void SetKerning(int value);
    void SetLeading(int value);
}
