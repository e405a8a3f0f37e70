/// <summary>
/// Record that holds a bounding box element.
/// </summary>
/// <seealso cref="RecordBase4" />
internal sealed class BoundingBoxLayer : RecordBase4
{
    #region Private fields

    /// <summary>
    /// Stays null until WriteValue receives a BoundingBox payload, and Accept draws nothing while
    /// it is null.
    /// </summary>
    private ElementHolder2 boundingBox;
    #endregion

    #region Public methods
    #region Overriden methods
    public override void Accept(IDocumentState state)
    {
        if (boundingBox != null)
        {
            // The element's quad goes through FitRectangle against the document body. The result
            // is added to the body as a region with the flag set to true.
            FloatRect rect = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(boundingBox), state.GetBody());
            ((IPathBuilder)state.GetBody()).AddRegion(rect, true);
        }
    }

    public override string GetName()
    {
        // The name is the hex form of 153, the same code WriteMarker writes, so the two must
        // change together.
        return RecordBase4.ToHexString(153);
    }

    #region Overrides of RecordBase4

    public override void WriteMarker(ExtendedBinaryWriter handler)
    {
        RecordBase4.WriteObject(this.boundingBox, handler);
        // The code byte is written after the object, not before it.
        handler.WriteByte(153);
    }

    #endregion

    #region Overrides of RecordBase4

    protected internal override void WriteValue(ElementHolder2 entity)
    {
        // Entities with any other payload are ignored. A later BoundingBox replaces an earlier
        // one.
        if (entity.GetPayload() == PrintCommand.BoundingBox)
        {
            boundingBox = entity;
        }
    }

    #endregion
    #endregion

    #region Public properties

    /// <summary>
    /// Gets the boundingbox.
    /// </summary>
    /// <value>The boundingbox.</value>
    public ElementHolder2 GetBoundingBox()
    {
        return this.boundingBox;
    }

    /// <summary>
    /// Sets the boundingbox.
    /// </summary>
    /// <param name="value">The boundingbox.</param>
    public void SetBoundingBox(ElementHolder2 value)
    {
        this.boundingBox = value;
    }
    #endregion
    #endregion
}
