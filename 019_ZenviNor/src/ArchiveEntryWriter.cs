/*
 * Builds one named stream from an entry tree and puts it into the caller's stream dictionary. The
 * constructor makes one adapter that serves as both the visitor for the check method and the
 * stream source for Transform, so both passes act on the same object.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ArchiveEntryWriter : IStreamTransform
{
    private EntryNode root;
    private ArchiveWriter2 archiveWriter;
    private IWritableSource source;

    internal ArchiveEntryWriter(string name, IStreamStore store)
    {
        root = new PackageReader();
        XmlNodeAdapter exporter = new XmlNodeAdapter(name, store);
        archiveWriter = exporter;
        source = exporter;
    }

    public EntryNode __n773820740c4dead9a1e278ca()
    {
        return this.root;
    }

    public bool __naca47927176e28280ee3549f()
    {
        // The tree is visited before IsEnabled is read, so the result is true only when the root
        // reports disabled after the visit.
        this.root.Accept(this.archiveWriter);
        if (this.root.IsEnabled())
        {
            return false;
        }
        return true;
    }

    public Dictionary<string, Stream> Transform(Dictionary<string, Stream> streams)
    {
        this.root.Accept(this.source);
        var stream = this.source.OpenStream();
        if (stream == null)
        {
            throw new Exception("Cannot get scale data");
        }

        var name = this.source.__n69dddaceffd358280328fce5();
        // A stream already stored under the same name is closed and disposed before it is
        // replaced. The caller's dictionary is changed in place and then returned.
        if (streams.ContainsKey(name))
        {
            streams[name].Close();
            streams[name].Dispose();
        }
        streams[name] = stream;
        return streams;
    }
}
