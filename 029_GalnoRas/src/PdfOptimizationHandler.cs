/*
 * Optimizes a loaded PDF document in place before output. With no optimization options, only a
 * default image-compression pass runs, at the quality set in the view options. Otherwise it first
 * applies the structural changes that are switched on (linearizing, flattening annotations and
 * form fields, grayscale), then copies the settings into one library options object for a single
 * resource-optimization call.
 */
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Forms;
using DraneZo.Optimization;
using GalnoRas.Viewer.Options;

internal sealed class PdfOptimizationHandler : IPdfPageProcessor
{
    private readonly PdfViewOptions _config;
    private readonly PdfOptimizationOptions _optimizationOptions;

    public PdfOptimizationHandler(PdfViewOptions options, PdfOptimizationOptions optimizationOptions)
    {
        _config = options;
        _optimizationOptions = optimizationOptions;
    }

    public void ApplyPages(int[] pageNumbers, Document nativeDoc)
    {
        // Does nothing when options were supplied; the null check inside makes the two paths
        // exclusive.
        ApplyDefaultOptimization(nativeDoc);
        if (_optimizationOptions == null)
        {
            return;
        }

        var options = new OptimizationOptions();
        Linearize(nativeDoc);
        RemoveAnnotations(nativeDoc);
        RemoveFormFields(nativeDoc);
        ConvertToGrayScale(nativeDoc);
        options.LinkDuplicateStreams = _optimizationOptions.GetRemoveBookmarks();
        options.AllowReusePageContent = _optimizationOptions.GetRemoveHyperlinks();
        options.RemoveUnusedStreams = _optimizationOptions.RemoveUnusedStreams;
        options.RemoveUnusedObjects = _optimizationOptions.RemoveUnusedObjects;
        options.CompressImages = _optimizationOptions.CompressImages;
        options.ImageCompressionOptions.ImageQuality = _optimizationOptions.ImageQuality;
        options.ImageCompressionOptions.ResizeImages = _optimizationOptions.ResizeImages;
        options.ImageCompressionOptions.MaxResolution = _optimizationOptions.MaxResolution;
        options.UnembedFonts = _optimizationOptions.GetRemoveMetadata();
        options.SubsetFonts = _optimizationOptions.SubsetFonts;
        options.RemovePrivateInfo = _optimizationOptions.GetRemoveEmbeddedThumbnails();
        // Runs after the structural steps, so flattened content is included in the resource
        // optimization.
        nativeDoc.OptimizeResources(options);
    }

    private void ApplyDefaultOptimization(Document nativeDoc)
    {
        if (_optimizationOptions == null)
        {
            var defaultOptions = new OptimizationOptions();
            defaultOptions.CompressImages = true;
            // Requires _config.PdfOptimizationOptions to be set even though _optimizationOptions
            // is null.
            defaultOptions.ImageCompressionOptions.ImageQuality = _config.PdfOptimizationOptions.ImageQuality;
            nativeDoc.OptimizeResources(defaultOptions);
        }
    }

    private void Linearize(Document nativeDoc)
    {
        // Skips documents that are already linearized.
        if (_optimizationOptions.Lineriaze && !nativeDoc.IsLinearized)
        {
            nativeDoc.Optimize();
        }
    }

    private void RemoveAnnotations(Document nativeDoc)
    {
        if (_optimizationOptions.RemoveAnnotations)
        {
            foreach (Page page in nativeDoc.Pages)
            {
                foreach (Annotation annotation in page.Annotations)
                {
                    // Link annotations are left in place; every other annotation is flattened into
                    // page content.
                    if (annotation.AnnotationType != AnnotationType.Link)
                    {
                        annotation.Flatten();
                    }
                }
            }
        }
    }

    private void RemoveFormFields(Document nativeDoc)
    {
        // The field loop is skipped when the form has no fields.
        if (_optimizationOptions.RemoveFormFields && nativeDoc.Form.Fields.Length != 0)
        {
            foreach (Field field in nativeDoc.Form.Fields)
            {
                field.Flatten();
            }
        }
    }

    private void ConvertToGrayScale(Document nativeDoc)
    {
        if (_optimizationOptions.ConvertToGrayScale)
        {
            var converter = new RgbToDeviceGrayConversionStrategy();
            // Pages are indexed from 1 up to and including Count.
            for (var i = 1; i <= nativeDoc.Pages.Count; i++)
            {
                var page = nativeDoc.Pages[i];
                converter.Convert(page);
            }
        }
    }
}
