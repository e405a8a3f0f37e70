/// <summary>
/// Applies a RotateFlipType to an image in place, maps it to a transformed page for a given width
/// and height, or returns it as a Transform2D.
/// </summary>
[Label]
internal interface IPageTransform
{
    void Apply(SelneNo.RotateFlipType rotateFlipType, ImageBase image);
    Aspose.Rendering.GarmenixPage Transform(SelneNo.RotateFlipType rotateFlipType, float width, float height);
    Transform2D GetPath(SelneNo.RotateFlipType rotateFlipType);
}
