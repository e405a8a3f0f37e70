/*
 * Two AddWatermark overloads that forward to a five-argument overload. The content overload passes
 * a null section. The section overload takes its content from the section through GetContent6 and
 * passes the section along with it.
 */
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Watermarks.Results;

internal static partial class WatermarkApplier4 {
    public static AddWatermarkResult AddWatermark(WatermarkShapeBuilder builder, Watermark watermark, WordProcessingContent content, SettingsCollection settings) {
        return AddWatermark(builder, watermark, content, null, settings);
    }

    public static AddWatermarkResult AddWatermark(WatermarkShapeBuilder builder, Watermark watermark, WordProcessingSection section, SettingsCollection settings) {
        WordProcessingContent wordProcessingContent = section.GetContent6();
        return AddWatermark(builder, watermark, wordProcessingContent, section, settings);
    }
}
