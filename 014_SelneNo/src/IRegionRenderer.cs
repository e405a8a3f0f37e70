/// <summary>
/// Draws an int pixel array into an area given as System.Drawing.Rectangle, not as the
/// SelneNo.Rectangle that IRegionReader uses.
/// </summary>
internal interface IRegionRenderer
{
    void Draw(int[] pixels, System.Drawing.Rectangle area);
}
