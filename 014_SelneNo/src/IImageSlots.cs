/// <summary>
/// Stores and retrieves images in slots addressed by an integer index.
/// </summary>
internal interface IImageSlots
{
    SelneNo.Image GetImage(int index);
    void SetImage(SelneNo.Image image, int index);
}
