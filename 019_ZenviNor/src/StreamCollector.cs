/*
 * Pairs a DrawingCollector entry with one XmlConfigNode that serves as both writer and stream
 * source. The writer visits the entry first. The source visits it later in Transform, which stores
 * the produced stream in the given dictionary under the source's key.
 */
using System.Collections.Generic;

internal sealed class StreamCollector : IStreamTransform
{
    private EntryNode entry;
    private ArchiveWriter2 writer;
    private IWritableSource source;

    internal StreamCollector(string name, IStreamStore store)
    {
        this.entry = new DrawingCollector();
        XmlConfigNode node = new XmlConfigNode(name, store);
        writer = node;
        source = node;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public EntryNode __n773820740c4dead9a1e278ca()
    {
        return entry;
    }

    /// <summary>
    /// True when the entry reports itself disabled after the writer has visited it.
    /// </summary>
    public bool __naca47927176e28280ee3549f()
    {
        entry.Accept(writer);
        return !entry.IsEnabled();
    }

    public Dictionary<string, System.IO.Stream> Transform(Dictionary<string, System.IO.Stream> streams)
    {
        entry.Accept(source);
        System.IO.Stream stream = source.OpenStream();
        if (stream == null)
        {
            throw new System.Exception("Failed to export image to stream.");
        }
        string key = source.__n69dddaceffd358280328fce5();
        // An existing stream under the same key is closed and disposed before it is replaced.
        if (streams.ContainsKey(key))
        {
            streams[key].Close();
            streams[key].Dispose();
        }
        streams[key] = stream;
        return streams;
    }
}
