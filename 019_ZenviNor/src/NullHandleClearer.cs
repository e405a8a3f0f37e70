/// <summary>
/// Writes empty handle data for dictionary objects.
/// </summary>
internal sealed class NullHandleClearer : DictionaryObject
{

    #region Public Methods

    /// <inheritdoc />
    protected override void WriteXdataHeader()
    {
        // The xdata header is a fixed 64-bit zero.
        this.WriteInt64(0L);
    }

    /// <inheritdoc />
    protected override void WriteEntryCountHeader()
    {
        // The extra zero byte is written only when the document label equals this resource string.
        // Other labels get no byte.
        if (this.GetDocument().GetLabel() == ResourceStrings2.Lookup(-923302588))
        {
            this.WriteByte(0);
        }
    }

    #endregion
}
