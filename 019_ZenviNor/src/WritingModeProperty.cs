#region Usings

using System.Runtime.CompilerServices;

#endregion Usings

/// <summary>
/// Holds one writing-mode element, accepted only when its payload is the writing-mode command, and
/// applies it to the writer's current state by converting it to a ModeCode; on write it emits the
/// element followed by the marker byte 86, the same value its name is built from.
/// </summary>
internal sealed class WritingModeProperty : RecordBase4
{
    #region RecordBase4 related properties

    [SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(86);
    }
    #endregion

    #region Fields

    private ElementHolder2 mode;
    #endregion Fields

    #region Draw methods

    public override void Accept(IDocumentState writer)
    {
        // With no mode stored nothing is applied, leaving the current writing mode unchanged.
        if (this.mode != null)
        {
            int num = RecordBase4.GetInt(this.mode);
            ((IRecordBuffer)writer).GetCurrent().SetWritingMode((ModeCode)num);
        }
    }

    #endregion Draw methods

    #region Methods

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(this.mode, writer);
        // The element is written before the marker byte.
        writer.WriteByte(86);
    }

    #endregion Methods

    #region Properties

    protected internal override void WriteValue(ElementHolder2 value)
    {
        // Elements with any other payload are ignored and leave the stored mode as it was.
        if (value.GetPayload() == PrintCommand.WritingMode)
            this.mode = value;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public ElementHolder2 GetMode()
    {
        return this.mode;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    public void SetMode(ElementHolder2 value)
    {
        this.mode = value;
    }

    #endregion Properties
}
