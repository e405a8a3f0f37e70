using SelneNo.FileFormats.Eps;
using SelneNo.Sources;
using SelneNo;

internal interface IBoundedRawDataLoader : SelneNo.IPartialRawDataLoader
{
    /// <summary>
    /// Returns an SelneNo.Rectangle, not a System.Drawing one.
    /// </summary>
    SelneNo.Rectangle GetRawBounds();
}
