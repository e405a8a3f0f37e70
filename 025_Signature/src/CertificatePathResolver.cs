using GalnoRas.Signature.Config;
using GalnoRas.Signature.Options;

/// <summary>
/// Certificate path resolver
/// </summary>
sealed class CertificatePathResolver : FileInputHandler
{
    public CertificatePathResolver(SignatureConfig config) : base(config)
    {
    }

    /// <summary>
    /// Gets full path of the certificate file
    /// </summary>
    /// <param name="path">certificate path</param>
    /// <returns>resolved path</returns>
    protected override string NormalizePath(string path)
    {
        string res = path;
        // Temporary file paths are used as given. Any other path is resolved against
        // CertificatesPath, which must then be set or an error is raised.
        if (!this.GetFileSystem().GetInputDataHandler().IsFileTempPath(res))
        {
            if (string.IsNullOrEmpty(this.GetConfig().CertificatesPath))
                SignatureErrors.ThrowFormatted(GalnoRas.Signature.ResourceManager.wordsOnly, new object[0]);
            res = this.GetFileSystem().GetInputDataHandler().GetCertificatePath(this.GetConfig().CertificatesPath, path);
        }
        return res;
    }
}
