/*
 * Holds a path passed through ArgumentGuard.Require, a replaceable MemoryStream buffer, and a
 * NodeHeader provider created on demand. A provider is created only when
 * FormatHelper3.IsKnownSpecialValue accepts the path. Otherwise GetOrCreateProvider returns
 * whatever SetProvider stored, possibly null. GetFormatName maps three extensions to names and
 * returns an empty string for any other extension.
 */
using System.IO;

internal sealed class DocumentSource
{
    private readonly string path;
    private MemoryStream buffer;
    private NodeHeader provider;

    internal DocumentSource(string path)
      : this(path, new MemoryStream())
    {
    }

    internal DocumentSource(string path, MemoryStream buffer)
    {
        ArgumentGuard.Require(path, StringTable2.Lookup(-2076590519));
        this.path = path;
        this.SetBuffer(buffer);
    }

    internal string GetPath() => this.path;

    internal string GetFileName() => FormatHelper3.TrimLeadingSlashes(this.GetPath());

    internal MemoryStream GetBuffer() => this.buffer;

    internal void SetBuffer(MemoryStream buffer) => this.buffer = buffer;

    internal NodeHeader GetOrCreateProvider()
    {
        // A created provider is cached. A non-null provider from SetProvider also blocks creation,
        // because the null check fails.
        if (this.IsSupportedPath() && this.provider == null)
            this.provider = new NodeHeader(this);
        return this.provider;
    }

    internal void SetProvider(NodeHeader provider) => this.provider = provider;

    /// <summary>
    /// The second GetOrCreateProvider call returns the instance the first one cached, so only one
    /// provider is built.
    /// </summary>
    internal bool HasValidProvider() => this.GetOrCreateProvider() != null && this.GetOrCreateProvider().HasChild();

    internal bool IsSupportedPath() => FormatHelper3.IsKnownSpecialValue(this.GetPath());

    internal string GetFormatName()
    {
        string extension = Path.GetExtension(this.GetPath());
        if (extension == StringTable2.Lookup(-2076590478))
            return StringTable2.Lookup(-2076875390);
        if (!(extension == StringTable2.Lookup(-2076590481)))
        {
            if (extension == StringTable2.Lookup(-2076916441))
                return StringTable2.Lookup(-2076875770);
        }
        else
            return StringTable2.Lookup(-2076590492);
        return string.Empty;
    }

    internal bool IsBufferEmpty() => this.GetBuffer().Length == 0L;
}
