/*
 * Writes the int value of __n262f34f003235fd1bddaf7ea() to the stream as a var-int.
 */
using System.IO;

internal sealed class TypeCodeWriter : EnumWriterBase
{
    public override void WriteTypeCode(Stream stream)
    {
        BinarySerializer.WriteVarInt((int)__n262f34f003235fd1bddaf7ea(), stream);
    }
}
