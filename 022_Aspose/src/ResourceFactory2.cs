/*
 * Wraps any block of resource bytes in an UnknownResource without inspecting its contents.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

internal sealed class ResourceFactory2 : IResourceReader
{
	public ResourceFactory2()
	{
	}

	public ResourceBlock ParseBlock(byte[] data)
	{
		return new UnknownResource(data);
	}
}
