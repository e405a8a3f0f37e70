/*
 * Loader that reports a fixed resource key and builds a new SoLeResource on each CreateResource
 * call.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class SmartObjectResourceFactory : SmartObjectResourceLoader
{
	#region Constructors

	public SmartObjectResourceFactory()
	{
	}

    #endregion

    #region Methods

    internal override int GetResourceKey()
    {
        return 1399802949;
    }

    internal override Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SmartObjectResource CreateResource()
    {
        return new SoLeResource();
    }

    #endregion
}
