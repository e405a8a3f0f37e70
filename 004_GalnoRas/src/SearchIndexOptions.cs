/*
 * Holds the settings for an indexing run. These are the thread count, the cache and progress
 * flags, a Cancellation object, the index path, an error-ignoring flag, and option objects for
 * separate-process, metadata, OCR and image indexing. The constructor takes all ten values as
 * given, with no checks or defaults, and each getter returns one of them unchanged. No member
 * other than the constructor assigns a field, so the values stay as passed for the object's
 * lifetime. Option objects are stored by reference, so changes made to them elsewhere show through
 * the getters.
 */
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;

internal sealed class SearchIndexOptions
{
    private int threadCount;
    private bool useCache;
    private Cancellation cancellation;
    private bool trackProgress;
    private string indexPath;
    private bool ignoreErrors;
    private SeparateProcessOptions separateProcess;
    private MetadataIndexingOptions metadataIndexing;
    private OcrIndexingOptions ocrIndexing;
    private ImageIndexingOptions imageIndexing;

    public SearchIndexOptions(
        int threadCount,
        bool useCache,
        Cancellation cancellation,
        bool trackProgress,
        string indexPath,
        bool ignoreErrors,
        SeparateProcessOptions separateProcess,
        MetadataIndexingOptions metadataIndexing,
        OcrIndexingOptions ocrIndexing,
        ImageIndexingOptions imageIndexing
        )
    {
        this.threadCount = threadCount;
        this.useCache = useCache;
        this.cancellation = cancellation;
        this.trackProgress = trackProgress;
        this.indexPath = indexPath;
        this.ignoreErrors = ignoreErrors;
        this.separateProcess = separateProcess;
        this.metadataIndexing = metadataIndexing;
        this.ocrIndexing = ocrIndexing;
        this.imageIndexing = imageIndexing;
    }

    public int GetThreadCount() { return threadCount; }
    public bool GetUseCache() { return useCache; }
    public Cancellation GetCancellation() { return cancellation; }
    public bool GetTrackProgress() { return trackProgress; }
    public string GetIndexPath() { return indexPath; }
    public bool GetIgnoreErrors() { return ignoreErrors; }
    public SeparateProcessOptions GetSeparateProcessOptions() { return separateProcess; }
    public MetadataIndexingOptions GetMetadataOptions() { return metadataIndexing; }
    public OcrIndexingOptions GetOcrOptions() { return ocrIndexing; }
    public ImageIndexingOptions GetImageOptions() { return imageIndexing; }
}
