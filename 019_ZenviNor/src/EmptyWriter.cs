/*
 * Value serializer whose write step emits nothing, leaving the stream unchanged.
 */
using System.IO;

sealed class EmptyWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 a, Stream b)
    {
    }
}
