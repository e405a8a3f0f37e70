/// <summary>
/// Nests four detectors as the default file type detector, with the load-options resolver outermost
/// and FileTypeDetector4 innermost.
/// </summary>
internal static class PipelineFactory
    {
        public static IFileTypeDetector CreateDefaultPipeline()
        {
            return new LoadOptionsFileTypeResolver(new StreamFileTypeResolver(new FileTypeDetector6(new FileTypeDetector4())));
        }
    }
