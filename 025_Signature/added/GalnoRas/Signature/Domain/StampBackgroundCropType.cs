namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Which area of a stamp its background image fills.
    /// </summary>
    public enum StampBackgroundCropType
    {
        NoCrop,
        OuterArea,
        MiddleArea,
        InnerArea
    }
}
