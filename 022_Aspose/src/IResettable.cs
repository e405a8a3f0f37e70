/// <summary>
/// Exposes a single parameterless Reset operation.
/// </summary>
internal interface IResettable {
    void Reset();
}
