internal sealed class LineCapStyleOperator : RecordBase4
{
    #region Fields
    private ElementHolder2 lineCapStyle;
    #endregion

    #region Methods
    /// <inheritdoc/>
    public override void Accept(IDocumentState graphics)
    {
        // Does nothing until a cap-style value has been stored through WriteValue.
        if (lineCapStyle != null)
        {
            var form = CodeMapping2.FromReverse(RecordBase4.GetInt(lineCapStyle));
            ((IRecordBuffer)graphics).GetCurrent().SetLineCap(form);
        }
    }

    /// <summary>
    /// Gets the record name.
    /// </summary>
    /// <returns>The record name.</returns>
    public override string GetName()
    {
        return RecordBase4.ToHexString(113);
    }

    /// <summary>
    /// Writes record data in a stream using the specified stream writer.
    /// </summary>
    /// <param name="emfWriter">The stream writer.</param>
    public override void WriteMarker(ExtendedBinaryWriter emfWriter)
    {
        // The payload is written before the record code byte, so the marker comes last.
        RecordBase4.WriteObject(lineCapStyle, emfWriter);
        emfWriter.WriteByte(113);
    }

    protected internal override void WriteValue(ElementHolder2 item)
    {
        // Only line-cap payloads are kept, and any other item is ignored.
        if (item.GetPayload() == PrintCommand.LineCapStyle)
        {
            lineCapStyle = item;
        }
    }
    #endregion

    #region Override Nested Properties

    public ElementHolder2 GetLineCapStyle()
    {
        return lineCapStyle;
    }

    public void SetLineCapStyle(ElementHolder2 item)
    {
        lineCapStyle = item;
    }
    #endregion
}
