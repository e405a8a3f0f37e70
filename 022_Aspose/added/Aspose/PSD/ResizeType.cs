namespace Aspose.PSD
{
    /// <summary>
    /// How an image is resized: by anchoring its content, or by resampling.
    /// </summary>
    public enum ResizeType
    {
        None,
        LeftTopToLeftTop,
        RightTopToRightTop,
        RightBottomToRightBottom,
        LeftBottomToLeftBottom,
        CenterToCenter,
        LanczosResample,
        NearestNeighbourResample,
        AdaptiveResample,
        BilinearResample,
        HighQualityResample,
        CatmullRom,
        CubicConvolution,
        CubicBSpline,
        Mitchell,
        SinC,
        Bell,
        HighQualityResize
    }
}
