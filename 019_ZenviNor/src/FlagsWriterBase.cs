/// <summary>
/// Writes a zero flags byte as the header extra.
/// </summary>
internal sealed class FlagsWriterBase : ViewportWriter
{
    #region Public Methods

    /// <inheritdoc />
    protected override void WriteHeaderExtra()
    {
        // Always a single zero byte, whatever the viewport holds.
        this.WriteByte(0);
    }

    #endregion
}
