/// <summary>
/// Copies values between a polyline entity handler and the inherited dimension and angularDimension
/// objects. Subscribe pulls the polyline's points, flags, text, thickness and width into the
/// dimension fields. Unsubscribe pushes the same pairs back the other way. ReadBody and Process are
/// empty, so this adapter moves no stream data of its own. Handlers that are not CadPolylineEntity
/// are ignored.
/// </summary>
internal sealed class DimensionEntityAdapter : AngularDimensionHandler2, IEventRegistrar
{
    public override void ReadBody()
    {
    }

    public override void Process(BitWriter5 writer)
    {
    }

    public void Subscribe(CadEntityHandler2 handler)
    {
        CadPolylineEntity polyline = handler as CadPolylineEntity;
        if (polyline == null)
        {
            return;
        }
        // Each polyline getter feeds exactly one dimension field; Unsubscribe writes the same
        // eleven pairs back, so adding a field means touching both methods.
        dimension.DefinitionPoint = polyline.GetStartPoint();
        dimension.MiddleTextLocation = polyline.GetEndPoint();
        dimension.DimensionType = polyline.GetFlags8();
        dimension.BlockTranslationVector = polyline.GetThirdPoint();
        dimension.Text = polyline.GetText();
        dimension.HorizontalDirection = polyline.GetThickness();
        dimension.TextRotationAngle = polyline.GetWidth();
        angularDimension.DefinitionPoint1 = polyline.GetCenterPoint();
        angularDimension.DefinitionPoint2 = polyline.GetAxisPoint();
        angularDimension.RadiusDefinitionPoint = polyline.GetRadiusPoint();
        angularDimension.AngularArcDefinitionPoint = polyline.GetLeaderPoint();
    }

    public void Unsubscribe(CadEntityHandler2 handler)
    {
        CadPolylineEntity polyline = handler as CadPolylineEntity;
        if (polyline == null)
        {
            return;
        }
        polyline.SetStartPoint(dimension.DefinitionPoint);
        polyline.SetEndPoint(dimension.MiddleTextLocation);
        // DimensionType is narrowed to a byte here, so only its low 8 bits reach the polyline.
        polyline.SetFlags5((byte)dimension.DimensionType);
        polyline.SetThirdPoint(dimension.BlockTranslationVector);
        polyline.SetText(dimension.Text);
        // HorizontalDirection is nullable; a null value reaches the polyline as its type's
        // default.
        polyline.SetThickness(dimension.HorizontalDirection.GetValueOrDefault());
        polyline.SetWidth(dimension.TextRotationAngle);
        polyline.SetCenterPoint(angularDimension.DefinitionPoint1);
        polyline.SetAxisPoint(angularDimension.DefinitionPoint2);
        polyline.SetRadiusPoint(angularDimension.RadiusDefinitionPoint);
        polyline.SetLeaderPoint(angularDimension.AngularArcDefinitionPoint);
    }
}
