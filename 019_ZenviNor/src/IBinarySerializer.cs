/*
 * Writes an object to a BinaryWriter and reads one back from a BinaryReader as object.
 */
using System.IO;

internal interface IBinarySerializer
{
	void Write(object o, BinaryWriter writer);
	object Read(BinaryReader reader);
}
