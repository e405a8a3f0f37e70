/*
 * Reads a key-tagged unit array. After the key, an 8-byte header gives a unit type and an element
 * count, followed by that many 8-byte doubles. These become a UnitArrayStructure.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
internal sealed class TypeToolUnitArrayLoader : ResourceLoaderBase
{
	public TypeToolUnitArrayLoader()
	{
	}

	public override bool CanLoad(StreamContainer streamContainer)
	{
		return ResourceLoaderBase.ReadKey(streamContainer, 1433290348);
	}

	public override OSTypeStructure Load(StreamContainer streamContainer)
	{
		int index;
		byte[] buffer;
		int count;
		double[] values;
		ClassID classId = ResourceLoaderBase.ReadKey(streamContainer, typeof(UnitArrayStructure), 1433290348);
		buffer = TextEncodingHolder2.ReadBytes(streamContainer, 8L);
		UnitTypes paramType = (UnitTypes)ByteReader.ReadInt32((IList<byte>)buffer, 0);
		count = ByteReader.ReadInt32((IList<byte>)buffer, 4);
		// The long cast keeps count*8 from overflowing int. For example, count 3 needs 24
		// remaining bytes, while a negative count throws.
		if (count < 0 || (long)count * 8 > streamContainer.Length - streamContainer.Position)
		{
			throw new ImageDecodeException("Unit array element count is out of range.");
		}
		values = new double[count];
		buffer = TextEncodingHolder2.ReadBytes(streamContainer, (long)count * 8);
		for (index = 0; index < count; index++)
		{
			// Element i starts at byte i*8 of the buffer, so element 2 is read from offset 16.
			values[index] = ByteReader.ReadDouble(buffer, index * 8);
		}
		return new UnitArrayStructure(classId, paramType, values);
	}
}
