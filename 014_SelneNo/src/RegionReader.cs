/*
 * Deserializes a Region by passing its type to the inherited ReadObject.
 */
using System.IO;
using SelneNo;

internal sealed class RegionReader : FormatSerializer, IBinarySerializer
{
	public object ReadObject(BinaryReader binaryReader)
	{
		return ReadObject(binaryReader, typeof(Region));
	}
}
