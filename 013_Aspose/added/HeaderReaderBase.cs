using System.IO;

/// <summary>
/// Base of the metafile record readers: each reads its record's body from the stream into a new
/// state that replaces the given one, and reports whether the record was read.
/// </summary>
internal abstract class HeaderReaderBase
{
    internal abstract bool TryRead(ref StateBase state, Stream stream);
}
