/*
 * Exposes a read-only progress event handler property.
 */
using Aspose.PSD;

internal interface IProgressReporter {
    ProgressEventHandler ProgressEventHandler {
        get;
    }
}
