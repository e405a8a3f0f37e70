/*
 * Recognizes and reads a stroke style layer resource. CanLoad checks that the next 8 bytes read
 * hold the two big-endian tags noted below. Load seeks to absolute offsets, treating the resource
 * as starting at position 0, so it does not depend on where CanLoad left the stream.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;
using Aspose.PSD.Sources;

internal sealed class VstkResourceLoader : ILayerResourceLoader
{
	public bool CanLoad(StreamContainer stream, int resourceId)
	{
		bool res = false;
		byte[] buf = new byte[8];

		if (stream.Read(buf) == 8)
		{
			int version = BigEndianConverter.ReadInt32(buf, 0);
			int descriptorversion = BigEndianConverter.ReadInt32(buf, 4);

			// 943868237 == '8BIM'
			// 1987277931 == 'vstk'
			res = (version == 943868237) && (descriptorversion == 1987277931);
		}

		return res;
	}
	public LayerResource Load(StreamContainer stream, int resourceId)
	{
		const int versionSize = 8;
		stream.Seek(versionSize, SeekOrigin.Begin);

		byte[] lenbuf = PsdStringIO.ReadBytes(stream, 8L);

		// The end position is 8 + 4 + len, so len counts the bytes after its own 4-byte field; for
		// example, len 100 ends at 112.
		int len = BigEndianConverter.ReadInt32(lenbuf, 0);

        int descriptorversion = BigEndianConverter.ReadInt32(lenbuf, 4);
		if (descriptorversion != 16)
        {
			throw new PsdImageException(PsdRes.Error_strokeStyleVstkResourceBadVersionGDsc);
        }
		string tag;
		ClassID id;
        // The tag and class ID are added to the resource before the descriptor items.
        OSTypeStructure[] exructure = OSTypeStructuresRegistry.ReadItems(stream, out tag, out id);
        VstkResource res = new VstkResource();
		res.Add(tag);
		res.Add(id);
		res.AddRange(exructure);

        stream.Seek(versionSize + 4 + len, SeekOrigin.Begin);
		return res;
	}
}
