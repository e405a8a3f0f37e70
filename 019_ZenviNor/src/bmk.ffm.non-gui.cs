/// <summary>
/// Handles the clip mode element.
/// </summary>
internal sealed class ClipModeHandler : RecordBase4
{
    #region Fields

    /// <summary>
    /// This field is set only by WriteValue, when the holder carries PrintCommand.ClipMode, or by
    /// SetClipContext. While it is null, Accept does nothing.
    /// </summary>
    private ElementHolder2 clipContext;

    #endregion

    #region Methods

    public override void Accept(IDocumentState state)
    {
        // The state must implement IRecordBuffer, or this cast throws.
        IRecordBuffer buffer = (IRecordBuffer)state;
        if (clipContext == null)
        {
            return;
        }

        // A MapEditor buffer is expected to hold an EntityCollection4 as its current item, and any
        // other buffer an ObjectGroupState. Each cast throws on a mismatch.
        if (buffer is MapEditor)
        {
            EntityCollection4 collection = (EntityCollection4)buffer.GetCurrent();
            if (collection.GetHandler() != null)
            {
                // Only the value 1 selects clipping; every other value, 0 included, selects no
                // clipping.
                if (GetInt(clipContext) == 1)
                {
                    collection.GetHandler().__n14b554f3a176304893c33fd9(ClipFlag.Clip);
                }
                else
                {
                    collection.GetHandler().__n14b554f3a176304893c33fd9(ClipFlag.NoClip);
                }
            }
        }
        else
        {
            ObjectGroupState group = (ObjectGroupState)buffer.GetCurrent();
            if (group.GetHandler() != null)
            {
                if (GetInt(clipContext) == 1)
                {
                    group.GetHandler().__n14b554f3a176304893c33fd9(ClipFlag.Clip);
                }
                else
                {
                    group.GetHandler().__n14b554f3a176304893c33fd9(ClipFlag.NoClip);
                }
            }
        }
    }

    public override string GetName()
    {
        return ToHexString(127);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        // The clip context is written before the 127 marker byte, the same code that GetName
        // formats as hex.
        WriteObject(clipContext, writer);
        writer.WriteByte(127);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
        if (holder.GetPayload() == PrintCommand.ClipMode)
        {
            clipContext = holder;
        }
    }

    public ElementHolder2 GetClipContext()
    {
        return clipContext;
    }

    public void SetClipContext(ElementHolder2 value)
    {
        clipContext = value;
    }

    #endregion
}
