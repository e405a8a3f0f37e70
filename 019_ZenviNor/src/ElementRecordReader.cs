/*
 * Reads an element frame in this order: a grid-box header, a UInt32 id, then a brush array. It
 * replaces the caller's entry with the built record.
 */
using System.IO;

internal sealed class ElementRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey m_TableEntry, Stream stream)
    {
        var stddmr = new System.IO.BinaryReader(stream);
        ObjectRecord3 vpentry = new ObjectRecord3(m_TableEntry);
        vpentry.SetHeader((GridBox)new QuadIntReader().ReadEntity(stddmr));
        vpentry.SetId(stddmr.ReadUInt32());
        // The id is read before the array because ReadBrushArray takes it as an argument.
        vpentry.SetItems(RecordArrayReader.ReadBrushArray(vpentry.GetId(), stddmr));
        m_TableEntry = vpentry;
        return true;
    }
}
