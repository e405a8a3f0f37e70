/// <summary>
/// Adds no state or behavior beyond RecordBase2; its constructor is empty.
/// </summary>
internal sealed class EmptyPixelSource : RecordBase2
{
    #region METHODS

    /// <summary>
    /// Конструктор
    /// </summary>
    public EmptyPixelSource()
    {
    }
    #endregion
}
