/*
 * Writes the key's header, then its target as an unsigned 32-bit value; a key that isn't
 * TargetHolder5 makes the cast throw.
 */
using System.IO;

internal sealed class UIntValueWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        var holder = (TargetHolder5)key;
        writer.Write((uint)holder.GetTarget());
        return true;
    }
}
