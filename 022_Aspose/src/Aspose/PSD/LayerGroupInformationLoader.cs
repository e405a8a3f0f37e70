/*
 * Parses a resource block into a LayerGroupInformationResource whose Groups holds each big-endian
 * 16-bit value of the data. GetBlockCount reports 1026.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

namespace Aspose.PSD
{
	internal sealed class LayerGroupInformationLoader : IResourceReader
	{
		public LayerGroupInformationLoader()
		{
		}

		public int GetBlockCount()
		{
			return 1026;
		}

		public ResourceBlock ParseBlock(byte[] data)
		{
			LayerGroupInformationResource layerGroupInformationResource = new LayerGroupInformationResource();
			// Integer division drops an odd trailing byte, so 5 bytes give 2 groups.
			layerGroupInformationResource.Groups = new short[data.Length / 2];
			for (int i = 0; i < layerGroupInformationResource.Groups.Length; i++)
			{
				layerGroupInformationResource.Groups[i] = BigEndianConverter.ReadInt16(data, i * 2);
			}
			return layerGroupInformationResource;
		}
	}
}
