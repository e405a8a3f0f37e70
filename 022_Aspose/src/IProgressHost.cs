/*
 * Progress reporter whose progress event handler can also be set.
 */
using Aspose.PSD;

internal interface IProgressHost : IProgressReporter {
    void SetProgressHandler(ProgressEventHandler handler);
}
