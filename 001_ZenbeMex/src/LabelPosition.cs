/// <summary>
/// Four positions with implicit values 0 to 3; default(LabelPosition) is NearAxis.
/// </summary>
internal enum LabelPosition
{
    NearAxis,

    NearAxisOtherSide,

    OutsideEnd,

    OutsideStart
}
