/*
 * Buffers output for one source file in a MemoryStream, alongside lists of image references,
 * resource groups and encoded text documents, plus the MergeOptions in force, which are Prohibit
 * when none are given. ReadText decodes the whole stream once and caches the string, and later
 * calls return the cache while it is non-empty. SetCachedText replaces the cache; setting it to
 * null or empty makes the next ReadText decode the stream again from position 0.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class TextBuffer
{
    private readonly string _fileName;

    private readonly MemoryStream _stream;

    private readonly List<ImageReference> _items;

    private readonly List<ResourceBase> _groups;

    private readonly List<EncodedTextDocument> _notes;

    private readonly MergeOptions _mergeOptions;

    private string _writtenHtml;

    private StreamReader _stringReader;

    internal TextBuffer(string fileName, MergeOptions mergeOptions) : this(fileName)
    {
        _mergeOptions = mergeOptions;
    }

    internal TextBuffer(string fileName)
    {
        this._fileName = fileName;
        _stream = new MemoryStream();
        _items = new List<ImageReference>();
        _groups = new List<ResourceBase>();
        _notes = new List<EncodedTextDocument>();
        _mergeOptions = new MergeOptions(MergeOptions.MergeMode.Prohibit);
    }

    internal string GetSource()
    {
        return _fileName;
    }

    internal MergeOptions GetMergeOptions()
    {
        return _mergeOptions;
    }

    internal MemoryStream GetBuffer()
    {
        return _stream;
    }

    internal string GetCachedText()
    {
        return _writtenHtml;
    }

    internal void SetCachedText(string value)
    {
        _writtenHtml = value;
    }

    internal List<ImageReference> GetItems()
    {
        return _items;
    }

    internal List<ResourceBase> GetGroups()
    {
        return _groups;
    }

    internal List<EncodedTextDocument> GetNotes()
    {
        return _notes;
    }

    internal string ReadText()
    {
        if(!string.IsNullOrEmpty(_writtenHtml))
        {
            return _writtenHtml;
        }

        // The stream is rewound first because writing leaves the position past the written data,
        // and ReadToEnd would otherwise return nothing.
        _stream.Position = 0;

        _stringReader = new StreamReader(_stream);

        _writtenHtml = _stringReader.ReadToEnd();

        return _writtenHtml;
    }
}
