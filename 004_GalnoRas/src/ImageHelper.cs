/// <summary>
/// Passes the image, flag and name to the PayloadHasher instance's ProcessString, then returns the
/// same image.
/// </summary>
internal static class ImageHelper {
    internal static SelneNo.Image ProcessImage(SelneNo.Image image, bool flag, string name) {
        LazySingleton<PayloadHasher>.GetInstance().ProcessString<SelneNo.Image>(image, flag, name);
        return image;
    }
}
