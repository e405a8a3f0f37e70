/*
 * Writes a ReferenceUintKey record's index, then passes its reference to a new CapWriter on the
 * same writer.
 */
using System.IO;

internal sealed class ElementSerializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase record, BinaryWriter writer)
    {
        ReferenceUintKey key = (ReferenceUintKey)record;
        writer.Write(key.GetIndex());
        new CapWriter().WriteTo(key.GetReference(), writer);
    }
}
