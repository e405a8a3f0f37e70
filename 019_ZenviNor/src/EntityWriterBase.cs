/*
 * Base for writers that serialize a cloneable source through a BinaryWriter.
 */
using System.IO;

internal abstract class EntityWriterBase
{
	internal abstract void WriteTo(BinaryWriter writer, ShallowCloneable source);
}
