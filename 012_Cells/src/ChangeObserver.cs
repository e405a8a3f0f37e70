/// <summary>
/// Holds a Canvas handler, an Execute step, pause and cancel flags, a timeout and a retry
/// permission.
/// </summary>
internal interface ChangeObserver
{
    Canvas Handler();
    void SetHandler(Canvas handler);

    [Toggle(true)]
    void Execute();

    bool IsPaused();
    void SetPaused(bool paused);
    bool IsCancelled();
    void SetCancelled(bool cancelled);
    int Timeout();
    bool AllowRetry();
}
