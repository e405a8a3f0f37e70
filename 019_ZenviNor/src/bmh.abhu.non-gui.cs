/// <summary>
/// Copies dimension data between a polyline entity and this handler's dimension state. Subscribe
/// reads the entity's fields into ezri and the dimension's corner points. Unsubscribe writes the
/// same fields back in the same order. Both return at once when the handler passed in isn't a
/// CadPolylineEntity. ReadBody and Process do nothing.
/// </summary>
internal sealed class DimensionSync : AngularDimensionHandler, IEventRegistrar
{
    #region Common Methods
    public void Subscribe(CadEntityHandler2 streamReader)
    {
        CadPolylineEntity entity = streamReader as CadPolylineEntity;
        if (entity == null)
        {
            return;
        }
        ezri.DefinitionPoint = entity.GetStartPoint();
        ezri.MiddleTextLocation = entity.GetEndPoint();
        ezri.DimensionType = entity.GetFlags8();
        ezri.BlockTranslationVector = entity.GetThirdPoint();
        ezri.Text = entity.GetText();
        ezri.HorizontalDirection = entity.GetThickness();
        ezri.TextRotationAngle = entity.GetWidth();
        GetDimension().RightBottomPoint = entity.GetCenterPoint();
        GetDimension().RightTopPoint = entity.GetAxisPoint();
        GetDimension().LeftBottomPoint = entity.GetRadiusPoint();
    }

    public void Unsubscribe(CadEntityHandler2 streamWriter)
    {
        CadPolylineEntity entity = streamWriter as CadPolylineEntity;
        if (entity == null)
        {
            return;
        }
        entity.SetStartPoint(ezri.DefinitionPoint);
        entity.SetEndPoint(ezri.MiddleTextLocation);
        // The dimension type is narrowed to a byte on the way back to the entity.
        entity.SetFlags5((byte)ezri.DimensionType);
        entity.SetThirdPoint(ezri.BlockTranslationVector);
        entity.SetText(ezri.Text);
        // A null HorizontalDirection is written as a thickness of 0.0.
        entity.SetThickness(ezri.HorizontalDirection ?? 0.0);
        entity.SetWidth(ezri.TextRotationAngle);
        entity.SetCenterPoint(GetDimension().RightBottomPoint);
        entity.SetAxisPoint(GetDimension().RightTopPoint);
        entity.SetRadiusPoint(GetDimension().LeftBottomPoint);
    }

    public override void ReadBody()
    {
    }

    public override void Process(BitWriter5 writer)
    {
    }
    #endregion
}
