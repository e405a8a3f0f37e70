/// <summary>
/// Resets the stream before saving.
/// </summary>
internal sealed class StreamResetStep : AppIdRecord
{
    protected override void OnLoaded()
    {
        this.__ne6664c0cb989c106351bd815();
    }

    /// <summary>
    /// Sets the value to 0 before saving.
    /// </summary>
    protected override void OnBeforeSave()
    {
        this.ffkn.__nc4400a5a91cc52a891dc203c(0L);
    }
}
