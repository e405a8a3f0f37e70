/*
 * Wraps SelneNo image creation and loading so that the options going in and the image coming out
 * both pass through one configuration hook. Each public method configures its options, calls
 * Image.Create or Image.Load, configures the result and returns it. The private overloads all
 * forward to the generic SetApiConfiguration, which hands the object, a freshly read licence flag
 * and the evaluation notice to PayloadHasher.ProcessString.
 */
using System.IO;
using SelneNo;

/// <summary>
/// Creates or loads SelneNo images, applying the licence-dependent configuration both to the
/// options beforehand and to the resulting image.
/// </summary>
internal static class ImageLoader10
{
    public static SelneNo.Image CreateImage(ImageOptionsBase options, int width, int height)
    {
        SetApiConfiguration(options, LicenseManager.IsLicenseValid());
        var image = SelneNo.Image.Create(options, width, height);
        SetApiConfiguration(image, LicenseManager.IsLicenseValid());
        return image;
    }

    public static SelneNo.Image LoadImageFromStream(Stream fileStream)
    {
        // A new LoadOptions is made per call, so settings applied to it never carry over to
        // another load.
        var loadOptions = new LoadOptions();
        SetApiConfiguration(loadOptions, LicenseManager.IsLicenseValid());
        var image = SelneNo.Image.Load(fileStream, loadOptions);
        SetApiConfiguration(image, LicenseManager.IsLicenseValid());
        return image;
    }


    public static SelneNo.Image LoadImageFromPath(string filePath)
    {
        var loadOptions = new LoadOptions();
        SetApiConfiguration(loadOptions, LicenseManager.IsLicenseValid());
        var image = SelneNo.Image.Load(filePath, loadOptions);
        SetApiConfiguration(image, LicenseManager.IsLicenseValid());
        return image;
    }

    private static void SetApiConfiguration(SelneNo.Image image, bool isLicensed)
    {
        SetApiConfiguration<SelneNo.Image>(image, isLicensed);
    }

    private static void SetApiConfiguration(LoadOptions loadOptions, bool isLicensed)
    {
        SetApiConfiguration<LoadOptions>(loadOptions, isLicensed);
    }

    private static void SetApiConfiguration<T>(T obj, bool isLicensed)
        where T : class
    {
        LazySingleton<PayloadHasher>.GetInstance().ProcessString(obj, isLicensed, RedactionProductInfo.GetInstance2().GetEvaluationNotice());
    }
}
