/// <summary>
/// How an image is resampled, and which corners of the source and target are matched when it is.
/// </summary>
internal enum InterpolationMode2
{
    None,
    NearestNeighbourResample,
    BilinearResample,
    HighQualityResample,
    AdaptiveResample,
    CatmullRom,
    CubicConvolution,
    CubicBSpline,
    Mitchell,
    LanczosResample,
    SinC,
    Bell,
    LeftTopToLeftTop,
    RightTopToRightTop,
    RightBottomToRightBottom,
    LeftBottomToLeftBottom,
    CenterToCenter,
}
