/*
 * Supplies type-specific pieces to the InstanceLocator base: an Aspose.Zip.Archive constructor
 * lookup, four identifiers, UTF-8 text encoding, and a comparison call that is fed an embedded
 * resource loaded once and then shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class EntryValidator : InstanceLocator<EntryValidator>
{
    /// <summary>
    /// Loaded on first need and kept for the life of the process; shared by all instances.
    /// </summary>
    private static byte[] emptyData;

    public EntryValidator()
    {
        this.FindInstanceConstructor<Aspose.Zip.Archive>();
    }

    private static readonly object locker = new object();

    protected override long[] GetFileTypeIdentifiers()
    {
        var data = new List<long>();
        // Each identifier is the sum of one adjacent pair in this array, so eight slots yield four
        // entries.
        long[] parts = new long[] { 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L };
        long id1 = parts[0] + parts[1];
        long id2 = parts[2] + parts[3];
        long id3 = parts[4] + parts[5];
        long id4 = parts[6] + parts[7];
        data.Add(id1);
        data.Add(id2);
        data.Add(id3);
        data.Add(id4);
        return data.ToArray();
    }

    internal override void CompareWithInstance<T>(T stream, bool addEmptyData, byte[] extra)
    {
        object memoryStream = null;
        if (addEmptyData)
        {
            // Double-checked lock, so the resource is loaded at most once even when several
            // threads arrive together.
            if (emptyData == null)
            {
                lock (locker)
                {
                    if (emptyData == null)
                    {
                        emptyData = new ResourceCrypto().LoadEmbeddedResource();
                    }
                }
            }
            // A new MemoryStream on each call gives every caller its own position over the shared
            // bytes; when addEmptyData is false, null is passed instead.
            memoryStream = new MemoryStream(emptyData);
        }
        object[] arguments = new object[] { stream, memoryStream, extra };
        ObjectComparer.Equals(arguments);
    }

    internal override byte[] EncodeText(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }
}
