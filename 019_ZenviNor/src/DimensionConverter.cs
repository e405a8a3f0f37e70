/// <summary>
/// Casts the target to HatchData and returns a RenderResult2 of its count and flags, with zeros
/// after them.
/// </summary>
internal sealed class DimensionConverter : RectangleUnionBase
{
    #region overrides
    internal override RenderResult2 CreateOutput(ShapeRecord5 target, RenderBridge source, DeviceContext2 container)
    {
        HatchData image = (HatchData)target;
        return new RenderResult2((int)image.GetCount(), (int)image.GetFlags6(), 0, 0);

    }
    #endregion
}
