/// <summary>
/// Synchronizes dimension data with a polyline entity.
/// </summary>
internal sealed class DimensionDataSync : DiametricDimensionWriter3, IEventRegistrar
{
    /// <summary>
    /// The body read consists only of the shared entity header; no dimension-specific fields are
    /// read here.
    /// </summary>
    public override void ReadBody()
    {
        ReadEntityHeader();
    }

    /// <summary>
    /// Writing mirrors the body read: only the entity header is sent to the writer.
    /// </summary>
    public override void Process(BitWriter5 writer)
    {
        WriteEntityHeader(writer);
    }

    /// <summary>
    /// Copies polyline fields into the dimension. If the entity is null or not a CadPolylineEntity,
    /// the cast gives null and the dimension is left unchanged.
    /// </summary>
    public void Subscribe(CadEntityHandler2 entity)
    {
        CadPolylineEntity polyline = entity as CadPolylineEntity;
        if (polyline != null)
        {
            this.baseDimension.DefinitionPoint = polyline.GetStartPoint();
            this.baseDimension.MiddleTextLocation = polyline.GetEndPoint();
            // The dimension type comes from GetFlags8. Unsubscribe writes it back through
            // SetFlags5, cast to a byte.
            this.baseDimension.DimensionType = polyline.GetFlags8();
            this.baseDimension.BlockTranslationVector = polyline.GetThirdPoint();
            this.baseDimension.Text = polyline.GetText();
            this.baseDimension.HorizontalDirection = polyline.GetThickness();
            this.baseDimension.TextRotationAngle = polyline.GetWidth();
            this.dimension.RadiusDefinitionPoint = polyline.GetRadiusPoint();
            this.dimension.LeaderLength = polyline.GetScale();
        }

        return;
    }
    /// <summary>
    /// The reverse of Subscribe: copies the dimension fields back onto a polyline and ignores any
    /// other entity kind.
    /// </summary>
    public void Unsubscribe(CadEntityHandler2 entity)
    {
        CadPolylineEntity polyline = entity as CadPolylineEntity;
        if (polyline != null)
        {
            polyline.SetStartPoint(this.baseDimension.DefinitionPoint);
            polyline.SetEndPoint(this.baseDimension.MiddleTextLocation);
            polyline.SetFlags5((byte)this.baseDimension.DimensionType);
            polyline.SetThirdPoint(this.baseDimension.BlockTranslationVector);
            polyline.SetText(this.baseDimension.Text);
            // When no horizontal direction is set, the default of its underlying type is written.
            polyline.SetThickness(this.baseDimension.HorizontalDirection.GetValueOrDefault());
            polyline.SetWidth(this.baseDimension.TextRotationAngle);
            polyline.SetRadiusPoint(this.dimension.RadiusDefinitionPoint);
            polyline.SetScale(this.dimension.LeaderLength);
        }

        return;
    }
}
