namespace SelneNo
{
    /// <summary>
    /// How an image is resized: the resampling used, or which corner or center of the old canvas stays in place.
    /// </summary>
    public enum ResizeType
    {
        None,
        NearestNeighbourResample,
        BilinearResample,
        HighQualityResample,
        AdaptiveResample,
        LanczosResample,
        CubicConvolution,
        CubicBSpline,
        CatmullRom,
        Mitchell,
        Bell,
        SinC,
        LeftTopToLeftTop,
        RightTopToRightTop,
        RightBottomToRightBottom,
        LeftBottomToLeftBottom,
        CenterToCenter
    }
}
