/// <summary>
/// Five effect kinds with sparse int values from 100 to 108, so the values aren't contiguous.
/// </summary>
internal enum EffectMultiType : int
{
    DropShadowMulti = 100,
    GradientFillMulti = 103,
    SolidFillMulti = 104,
    InnerShadowMulti = 107,
    StrokeMulti = 108,
}
