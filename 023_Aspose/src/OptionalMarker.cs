[Marker]
internal sealed class OptionalMarker
{
    ///<summary>
    ///Initializes a new instance of the <see cref = "OptionalMarker" /> class.
    ///</summary>
    public OptionalMarker()
    {
    }
}
