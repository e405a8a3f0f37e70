/*
 * Resolves an image source to a full path: a URL passes through unchanged, and anything else is
 * joined onto the configured ImagesPath.
 */
using GalnoRas.Signature.Config;

internal sealed class ImagePathResolver : FileInputHandler
{
    public ImagePathResolver(SignatureConfig signatureConfig)
        : base(signatureConfig)
    {
    }

    protected override string NormalizePath(string sourceDir)
    {
        string fullPath = sourceDir;
        if (!this.GetFileSystem().FileValidator.IsValidUrl(fullPath))
        {
            if (string.IsNullOrEmpty(this.GetConfig().ImagesPath))
            {
                // A relative path cannot be resolved without ImagesPath, so an empty or null
                // setting is reported as an error.
                SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029202999), new object[0]);
            }
            fullPath = this.GetFileSystem().FileValidator.ConcatenatedPath(this.GetConfig().ImagesPath, sourceDir);
        }
        return fullPath;
    }
}
