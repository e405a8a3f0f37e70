internal interface IImageHolder
{
    /// <summary>
    /// SelneNo.Image and System.Drawing.Image are both IDisposable, so images no longer
    /// needed must be disposed.
    /// </summary>
    SelneNo.Image Image();

    void SetImage(SelneNo.Image p0);

    System.Drawing.Image RenderImage(bool p0);
}
