using Aspose.PSD.ProgressManagement;

internal sealed class ProgressFactory : ProgressReporter {
    private readonly ProgressEventHandlerInfo info;
        
    /// <summary>
    /// data must not be null; Create returns early instead of calling here with null.
    /// </summary>
    private ProgressFactory(int total, IProgressReporter data) {
        this.info = new ProgressEventHandlerInfo(total);
        this.info.SetOnProgressDataHandler(data.ProgressEventHandler);
    }

    ProgressEventHandlerInfo ProgressReporter.Value() {
        return this.info;
    }

    /// <summary>Creates an instance of the <see cref="ProgressFactory"/> class using the specified parameters.</summary>
    /// <param name="total">The total value for all expected operations.</param>
    /// <param name="data">The data.</param>
    /// <returns>The created instance, or null when no data is given.</returns>
    internal static ProgressFactory Create(int total, IProgressReporter data) {
        // No reporter means no progress object, so callers must handle a null result.
        if (data == null) {
            return null;
        }

        return new ProgressFactory(total, data);
    }
        
    /// <summary>Raises the progress event with the specified event type.</summary>
    /// <param name="eventType">The current type of the action.</param>
    internal void Notify(EventType eventType) {
        // Notify fires the event immediately on the calling thread's path through FireProgress.
        this.info.FireProgress(eventType);
    }
}
