/// <summary>
/// Processes a SavedState value.
/// </summary>
internal interface IProcessor {
    void Process(SavedState state);
}
