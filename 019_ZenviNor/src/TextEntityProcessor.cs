/// <seealso cref="TextEntityProcessor" />
/// <seealso cref="DefaultTableObject" />
internal sealed class TextEntityProcessor : DefaultTableObject
{
    #region Methods

    #region Protected Methods

    /// <summary>
    /// The count byte is 1 without MultiText and 4 with it. With 1, only the base attributes
    /// follow. With 4, the MText data and a reset of the text attachment come first, then the base
    /// attributes.
    /// </summary>
    protected override void WriteAttributes()
    {
        byte vCount = (byte)(dhra.MultiText == null ? 1 : 4);
        WriteByte(vCount);
        if (vCount == 1)
        {
            base.WriteAttributes();
            return;
        }

        CadMTextWriter.WriteMTextData(dhra.MultiText, this);

        CadMTextWriter.ResetTextAttachment(this);

        base.WriteAttributes();
    }

    #endregion Protected Methods

    #endregion Methods
}
