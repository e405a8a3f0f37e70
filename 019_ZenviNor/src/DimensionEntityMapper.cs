/// <summary>
/// Copies dimension data between a polyline entity and the radial dimension.
/// </summary>
internal sealed class DimensionEntityMapper : RadialDimensionConverter, IEventRegistrar
{
    /// <summary>
    /// Reads nothing, because this mapper only moves values between objects through Subscribe and
    /// Unsubscribe.
    /// </summary>
    public override void ReadBody()
    {
    }

    public override void Process(BitWriter5 writer)
    {
    }

    /// <summary>
    /// Copies the polyline entity's points, flags, text, thickness, width, radius point and scale
    /// into the inherited dimension and radialDimension objects. Handlers of any other type are
    /// ignored.
    /// </summary>
    public void Subscribe(CadEntityHandler2 handler)
    {
        CadPolylineEntity entity = handler as CadPolylineEntity;
        if (entity == null)
        {
            return;
        }
        dimension.DefinitionPoint = entity.GetStartPoint();
        dimension.MiddleTextLocation = entity.GetEndPoint();
        dimension.DimensionType = entity.GetFlags8();
        dimension.BlockTranslationVector = entity.GetThirdPoint();
        dimension.Text = entity.GetText();
        dimension.HorizontalDirection = entity.GetThickness();
        dimension.TextRotationAngle = entity.GetWidth();
        radialDimension.RadiusDefinitionPoint = entity.GetRadiusPoint();
        radialDimension.LeaderLength = entity.GetScale();
    }

    /// <summary>
    /// The reverse of Subscribe: it writes the dimension values back onto a polyline entity and
    /// ignores any other handler.
    /// </summary>
    public void Unsubscribe(CadEntityHandler2 handler)
    {
        CadPolylineEntity entity = handler as CadPolylineEntity;
        if (entity == null)
        {
            return;
        }
        entity.SetStartPoint(dimension.DefinitionPoint);
        entity.SetEndPoint(dimension.MiddleTextLocation);
        // The dimension type is cast to a byte, so values above 255 keep only their low eight
        // bits.
        entity.SetFlags5((byte)dimension.DimensionType);
        entity.SetThirdPoint(dimension.BlockTranslationVector);
        entity.SetText(dimension.Text);
        // A null HorizontalDirection is written as the default value of its type.
        entity.SetThickness(dimension.HorizontalDirection.GetValueOrDefault());
        entity.SetWidth(dimension.TextRotationAngle);
        entity.SetRadiusPoint(radialDimension.RadiusDefinitionPoint);
        entity.SetScale(radialDimension.LeaderLength);
    }
}
