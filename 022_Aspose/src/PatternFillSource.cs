/*
 * Derives from ColorLayerBase. Its constructor takes a rectangle and pattern fill settings but
 * stores neither.
 */
using System.Drawing;

#pragma warning disable 0169
internal sealed class PatternFillSource : ColorLayerBase
{
    public PatternFillSource(Aspose.PSD.Rectangle rectangle, Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IPatternFillSettings settings) { }
}
#pragma warning restore 0169
