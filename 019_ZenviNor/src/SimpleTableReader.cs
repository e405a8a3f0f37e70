/// <summary>
/// Table reader whose header is a byte value and two integers instead of the base layout.
/// </summary>
internal sealed class SimpleTableReader : CadTableReader
{
    #region Protected methods

    /// <inheritdoc />
    protected override void ReadTableHeader()
    {
        ReadByteValue();
        ReadInt();
        ReadInt();
    }
    #endregion
}
