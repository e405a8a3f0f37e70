/*
 * Holds a package loaded from a stream and rebuilds it when entries are removed. With no removals,
 * SaveChanges swaps in a fresh copy from CloneStream. Otherwise it writes every entry not named in
 * removedEntries into a new archive in memory and reloads Content from it.
 */
using System.IO;
using System.Collections;

internal sealed class ViewStateStore
{
    internal Package Content;

    internal void LoadFrom(Stream stream)
    {
        this.Content = Package.bypn(stream);
    }

    public static Package CloneStream(Package source)
    {
        Stream stream = source.bypz();
        if (stream == null)
        {
            return null;
        }
        // The source stream is rewound before copying, so it must support seeking; the copy is
        // rewound again so that Package.bypn reads it from the start.
        stream.Seek(0L, SeekOrigin.Begin);
        MemoryStream part = clq.agdc.agdd((int)stream.Length);
        StreamHelper.CopyStreamTo(stream, part);
        part.Position = 0L;
        return Package.bypn(part);
    }

    internal bool SaveChanges(Hashtable removedEntries)
    {
        // A null table means no change and is reported as success.
        if (removedEntries == null)
        {
            return true;
        }
        // An empty table takes the copy path. If CloneStream returns null, the rewrite path runs
        // instead and keeps every entry.
        if (removedEntries.Count < 1)
        {
            Package clone = ViewStateStore.CloneStream(this.Content);
            if (clone != null)
            {
                this.Content.bypw();
                this.Content = clone;
                return true;
            }
        }
        MemoryStream memoryStream = clq.agdc.agdd();
        ArchiveWriter writer = new ArchiveWriter(memoryStream);
        writer.asro(ByteValue2.BestSpeed);
        IEnumerator enumerator = this.Content.GetEnumerator();
        bool written = false;
        while (enumerator.MoveNext())
        {
            PackageEntry entry = (PackageEntry)enumerator.Current;
            // Entries are matched by the key from abue, and the same key names the entry in the
            // new archive.
            if (!removedEntries.ContainsKey(entry.abue()))
            {
                written = true;
                writer.assb(entry.abue());
                Compressor.nqy(this.Content, entry, writer);
            }
        }
        // bypw is called on the old package before the result is checked. When no entry was kept,
        // the method returns false and Content is not replaced.
        this.Content.bypw();
        if (!written)
        {
            return false;
        }
        writer.Flush();
        writer.asse();
        memoryStream.Position = 0L;
        this.Content = Package.bypn(memoryStream);
        return true;
    }
}
