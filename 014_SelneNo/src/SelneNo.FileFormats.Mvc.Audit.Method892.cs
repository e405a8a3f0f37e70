/*
 * Runs a masking operation as an async task and reports progress on the source image. The
 * operation is either passed in ready-made or built from an image and options the first time
 * Execute or ComputeResult needs it. Execute loads and processes the tiles, and ComputeResult
 * produces the mask.
 */
using System;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Masking;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;
using SelneNo.ProgressManagement;

internal sealed class MaskingAsyncTask : AsyncTaskBase, IMaskingAsyncTask, IAsyncTask, IAsyncResult, IDisposable {
    private readonly RasterImage image;
    private readonly MaskingOptions options;
    private MaskingOperationBase operation;
    private object syncLock = new object();
    public MaskingAsyncTask(MaskingOperationBase maskingContext) {
        operation = maskingContext;
        // Three progress steps cover preprocessing, processing and finalization. The image
        // constructor adds a fourth for the preprocessing event raised when EnsureOperation builds
        // the operation.
        ProgressHelper.AddToMax((IProgressSource2)maskingContext.sourceImage, 3);
    }
    public MaskingAsyncTask(RasterImage img, MaskingOptions opts) {
        image = img;
        options = opts;
        ProgressHelper.AddToMax((IProgressSource2)img, 4);
    }
    protected override object ComputeResult() {
        EnsureOperation();
        ProgressHelper.HasEvent((IProgressSource2)operation.sourceImage, EventType.Finalization);
        return operation.ComputeMask();
    }
    protected override void Execute(IAsyncTaskState state) {
        EnsureOperation();
        ProgressHelper.HasEvent((IProgressSource2)operation.sourceImage, EventType.PreProcessing);
        operation.LoadAllTiles();
        // Cancellation is checked only once, after the tiles are loaded and before processing
        // starts.
        if (state.IsCanceled) {
            return;
        }
        ProgressHelper.HasEvent((IProgressSource2)operation.sourceImage, EventType.Processing);
        operation.ProcessTiles(state, true);
    }
    protected override void ReleaseManagedResources() {
        if (operation != null) {
            operation.Dispose();
        }
        base.ReleaseManagedResources();
    }
    private void EnsureOperation() {
        // The check is repeated under syncLock so that concurrent callers build the operation only
        // once. Graph-cut options take arguments from the image before the factory reads them.
        if (operation == null && image != null && options != null) {
            lock (syncLock) {
                if (operation == null && image != null && options != null) {
                    AutoMaskingGraphCutOptions graphCutOptions = options as AutoMaskingGraphCutOptions;
                    if (graphCutOptions != null) {
                        graphCutOptions.MergeArgs(image);
                    }
                    operation = MaskingFactory.Create(image, options);
                    ProgressHelper.HasEvent((IProgressSource2)operation.sourceImage, EventType.PreProcessing);
                }
            }
        }
    }
    public MaskingResult GetMaskingResult() {
        return (MaskingResult)Result;
    }
    public string GetError() {
        return Error.ToString();
    }
}
