/*
 * Parses an animated data section structure. CanLoad checks for its key. Load reads the class ID
 * and skips a length. It then reads the version and the nested structures, and reads a 2-byte
 * trailer when the list is odd. The result is an AnimatedDataSectionStructure holding these
 * values.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class AnimatedDataSectionLoader : ResourceLoaderBase
{
	public AnimatedDataSectionLoader()
		: base()
	{
	}

	public override bool CanLoad(StreamContainer container)
	{
		return ResourceLoaderBase.HasKey(container, 1097745523);
	}

	public override OSTypeStructure Load(StreamContainer container)
	{
		ClassID classId = ResourceLoaderBase.ReadClassId(container, typeof(AnimatedDataSectionStructure), 1097745523);
		// Reads and discards a 4-byte value to move past it.
		ByteReader.ToInt32BigEndian((IList<byte>)TextEncodingHolder2.ReadBytes(container, 4L), 0);
		int version = ByteReader.ToInt32BigEndian((IList<byte>)TextEncodingHolder2.ReadBytes(container, 4L), 0);
		ClassID itemsClassId;
		OSTypeStructure[] array = OSTypeStructuresRegistry.ReadStructures(container, out string className, out itemsClassId);
		// The trailer is read only when HasOddListStructure reports true; otherwise it stays null.
		byte[] trailer = AnimatedDataSectionStructure.HasOddListStructure(array) ? TextEncodingHolder2.ReadBytes(container, 2L) : null;
		AnimatedDataSectionStructure obj = new(classId);
		obj.SetVersion(version);
		obj.SetSectionName(className);
		obj.SetTrailer(trailer);
		obj.SetClassId(itemsClassId);
		obj.Items = array;
		return obj;
	}
}
