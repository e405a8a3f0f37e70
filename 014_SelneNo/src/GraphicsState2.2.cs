/// <summary>
/// Keeps a scale and an EMF+ unit type on top of ShapeBase, reset to scale 1 and pixel units by
/// ResetState, which the constructor calls. SetUnitType rejects the world unit.
/// ApplyScaledTransform translates by the offset, scales by the unit factor and then by scaleX and
/// scaleY, and sets the result as the base transform. GetUnitScale gives 1 for display, pixel and
/// unlisted units, and 0.32 for document. Point, inch and millimetre use UnitConverter2, and world
/// throws. For example, document units with scaleX 2 scale x by 0.64. CloneState copies fields with
/// MemberwiseClone, then lets CopyTo copy the base state.
/// </summary>
internal sealed class GraphicsState2 : ShapeBase
{
    private float scale;
    private SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType unitType;

    public GraphicsState2(ShapeBase.ChangedHandler handler) : base(handler)
    {
        ResetState();
    }

    public float GetScale() => scale;

    public void SetScale(float scale) => this.scale = scale;

    public SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType GetUnitType() => unitType;

    public void SetUnitType(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType value)
    {
        if (value == SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypeWorld)
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522681504));
        unitType = value;
    }

    public void ApplyScaledTransform(
      SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType unit,
      float offsetX,
      float offsetY,
      float scaleX,
      float scaleY)
    {
        Transform2D transform = CreateUnitTransform(unit, offsetX, offsetY, scaleX, scaleY);
        SetBaseTransform(transform);
    }

    public GraphicsState2 CloneState()
    {
        GraphicsState2 clone = (GraphicsState2) MemberwiseClone();
        CopyTo(clone);
        return clone;
    }

    protected override void ResetState()
    {
        base.ResetState();
        scale = 1f;
        unitType = SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypePixel;
    }

    protected override Transform2D CreateTransform()
    {
        return new Transform2D();
    }

    private static float GetUnitScale(
      SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType unit)
    {
        float num = 1f;
        switch (unit)
        {
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypeWorld:
                throw new System.ArgumentOutOfRangeException();
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypeDisplay:
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypePixel:
                num = 1f;
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypePoint:
                num = (float) UnitConverter2.PointsToPixels(1.0);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypeInch:
                num = (float) UnitConverter2.InchesToPixels(1.0);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypeDocument:
                num = 0.32f;
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType.UnitTypeMillimeter:
                num = (float) UnitConverter2.MillimetersToPixels(1.0);
                break;
        }
        return num;
    }

    private static Transform2D CreateUnitTransform(
      SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType unit,
      float offsetX,
      float offsetY,
      float scaleX,
      float scaleY)
    {
        float num = GetUnitScale(unit);
        Transform2D transform = new Transform2D();
        transform.Translate(offsetX, offsetY);
        transform.Scale(num, num);
        transform.Scale(scaleX, scaleY);
        return transform;
    }
}
