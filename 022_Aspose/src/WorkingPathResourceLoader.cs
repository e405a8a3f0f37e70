/*
 * Reports 1025 from GetBlockCount and wraps the raw bytes of an image resource block in a new
 * WorkingPathResource.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

internal sealed class WorkingPathResourceLoader : IResourceReader
{
    public int GetBlockCount()
    {
        return 1025;
    }

    public ResourceBlock ParseBlock(byte[] imageResourceBlock)
    {
        WorkingPathResource workingPath = new WorkingPathResource(imageResourceBlock);
        return workingPath;
    }
}
