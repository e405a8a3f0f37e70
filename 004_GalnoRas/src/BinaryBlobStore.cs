using System.Diagnostics.CodeAnalysis;
using System.IO;

/// <summary>
/// Represents a component responsible for storing and releasing memory along with the rendering results.
/// </summary>
[SuppressMessage("Microsoft.Performance", "CA1812", Justification = "Class is instantiated.")]
internal sealed class BinaryBlobStore : CacheEntryStore
{
    //cached memory
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte[] data;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int[] pageLengths;

    public BinaryBlobStore(int first, int second, int third, byte[] content, int[] lengths) : base(first, second, third)
    {
        data = content;
        pageLengths = lengths;
    }

    /// <summary>
    /// Releases the cached memory.
    /// </summary>
    public override void Dispose()
    {
        // After this, GetLength, GetSize and SaveTo dereference null arrays and throw.
        data = null;
        pageLengths = null;
    }

    /// <summary>
    /// Gets the total length of the cached content.
    /// </summary>
    public override long GetLength() { return data.Length; }

    /// <summary>
    /// Gets a storage instance to put the results to.
    /// </summary>
    public override BlockWriter OpenSubStore(string name)
    {
        // The name is ignored; each call returns a new, separate writer.
        return new ByteChunkWriter();
    }

    /// <summary>
    /// Releases the cached memory before writing.
    /// </summary>
    public override void OnBeforeWrite()
    {
        // The base runs first, then both cached arrays are dropped.
        base.OnBeforeWrite();

        data = default;
        pageLengths = default;
    }

    /// <summary>
    /// Gets an array of bytes associated with each page in a virtual stream holding a fixed size of memory.
    /// </summary>
    public override int[] ReadAllEntries() { return pageLengths; }

    /// <summary>
    /// Gets a length of a rendered content in bytes for the given page.
    /// </summary>
    /// <param name="pageNumber">An index of a page.</param>
    public override int GetSize(int pageNumber)
    {
        // Returns -1 only for pageNumber above blockSize; any other value indexes pageLengths
        // directly.
        if (pageNumber > blockSize) return -1;
        return pageLengths[pageNumber];
    }

    /// <summary>
    /// Gets the cached content.
    /// </summary>
    public override byte[] ReadBodyBlock(int index) { return data; }

    /// <summary>
    /// Gets the head size for the given index.
    /// </summary>
    public override int GetHeadSize(int index) { return index + 4; }

    /// <summary>
    /// Gets the cached content.
    /// </summary>
    public override byte[] ReadHeadBlock(int index) { return data; }

    /// <summary>
    /// Gets the data size for the given index.
    /// </summary>
    public override int GetDataSize(int index)
    {
        return index;
    }

    /// <summary>
    /// Saves the cached content and the page lengths next to the given path.
    /// </summary>
    public override void SaveTo(string path)
    {
        // Both file paths are derived from the same entry count, so the body and head files pair
        // up.
        var count = GetEntryCount();
        var bodyPath = CombineBodyPath(path, count);
        var headPath = CombineHeadPath(path, count);

        //the content bytes
        File.WriteAllBytes(bodyPath, data);

        //the page lengths
        var memory = ToBytes(ReadAllEntries());

        // File.Create truncates an existing head file; the body is already written by this point.
        using (var stream = File.Create(headPath))
        {
            stream.Write(memory, 0, memory.Length);
        }
    }
}
