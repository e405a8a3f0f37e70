using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

/// <summary>
/// Represents Layer Groups Enabled resources factory.
/// </summary>
internal sealed class LayerGroupsEnabledResourceFactory : IResourceReader
{
    public LayerGroupsEnabledResourceFactory()
    {
    }

    public int GetBlockCount()
    {
        return 1072;
    }

    /// <summary>
    /// Creates the resource from the specified data.
    /// </summary>
    /// <param name="data">The resource data.</param>
    /// <returns>The result ImageResource.</returns>
    public ResourceBlock ParseBlock(byte[] data)
    {
        LayerGroupsEnabledResource rsc = new LayerGroupsEnabledResource();
        // The array reference itself is stored as IDs.
        rsc.IDs = data;
        return rsc;
    }
}
