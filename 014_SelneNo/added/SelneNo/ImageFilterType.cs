namespace SelneNo
{
    /// <summary>
    /// The filter applied to an image.
    /// </summary>
    public enum ImageFilterType
    {
        None,
        SmallRectangular,
        BigRectangular
    }
}
