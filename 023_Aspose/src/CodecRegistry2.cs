/*
 * Holds one codec per image format in a sorted map and picks the codec that can read a given
 * stream. Every change builds a new map from the old one and swaps the field, so code already
 * enumerating the previous map is not disturbed. Opening a stream goes through OpenCodec into
 * DecodeWithRegistry, which probes formats hinted by a file extension first and then the other
 * registered codecs in comparer order. OpenDocument and LoadByFormat turn the codec they find into
 * a Document. The static constructor creates the map before CodecInitializer.Initialize is called.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Container and factory for all codecs.
/// </summary>
static internal class CodecRegistry2
{
    static CodecRegistry2()
    {
        // Capacity 24 only presizes the list; FormatComparer fixes the key order that
        // DecodeWithRegistry follows when probing.
        registry = new SortedList<ImageFormat2, Codec>(24, new FormatComparer());
        CodecInitializer.Initialize(default(CodecId2));
    }

    static public ImageFormat2 GetSupportedFormats()
    {
        // Formats combine as bit flags: each codec's format is ORed onto Unknown, so an empty
        // registry returns Unknown.
        ImageFormat2 formats = ImageFormat2.Unknown;

        foreach (var codec in registry.Values)
            formats |= codec.GetFormat();

        return formats;
    }

    static public Codec[] GetAll()
    {
        // Copying into a new array gives callers a snapshot that later registrations do not
        // change.
        IList<Codec> values = registry.Values;

        Codec[] result = new Codec[values.Count];

        values.CopyTo(result, 0);

        return result;
    }

    static public void Register(Codec codec)
    {
        // A format that is already present keeps its existing codec and the new one is dropped;
        // otherwise a copy of the map plus the new entry replaces the field.
        if (!registry.ContainsKey(codec.GetFormat()))
            registry = new SortedList<ImageFormat2, Codec>(registry, new FormatComparer())
            {{ codec.GetFormat(), codec }};
    }

    static public Codec FindByTypeName(String typeName)
    {
        Codec result = null;
        // The loop does not stop at a match, so when several codecs share a short type name the
        // last one in key order wins; no match gives null.
        foreach (var codec in registry.Values)
        {
            if (codec.GetType().Name == typeName)
                result = codec;
        }
        return result;
    }

    // Returns the decoder of the passed type.
    static public Codec FindByFormat(ImageFormat2 format)
    {
        // A format with no entry leaves codec null, and that null is returned.
        Codec codec;
        registry.TryGetValue(format, out codec);
        return codec;
    }

    static public Codec Open(System.IO.Stream stream, DecodeOptions3 options)
    {
        return OpenCodec(stream, options, true);
    }

    static public Document LoadDocument(System.IO.Stream stream, DecodeOptions3 options)
    {
        return CodecRegistry2.OpenDocument(stream, options, true);
    }

    static public void RegisterChecked(Codec codec)
    {
        if (codec == null)
            throw new ArgumentNullException(ResourceCache.Lookup(596814025));

        // Only a single-flag format is accepted, so each codec sits under exactly one key.
        if (!PowerOfTwoChecker.IsPowerOfTwo(codec.GetFormat()))
            throw new ArgumentException(ResourceCache.Lookup(596813884), ResourceCache.Lookup(596813833));

        CodecRegistry2.Register(codec);
    }

    static public void Unregister(Codec codec)
    {
        if (codec == null)
            throw new ArgumentNullException(ResourceCache.Lookup(596813948));

        // Lookup is by value, so a codec that is not registered leaves the map untouched. The
        // index is looked up again on the copy before RemoveAt, and then the copy replaces the
        // field.
        int index = registry.IndexOfValue(codec);
        if (index >= 0)
        {
            SortedList<ImageFormat2, Codec> copy = new SortedList<ImageFormat2, Codec>(registry, new FormatComparer());
            index = copy.IndexOfValue(codec);
            copy.RemoveAt(index);
            registry = copy;
        }
    }

    internal static Document OpenDocument(System.IO.Stream stream, DecodeOptions3 options, bool release)
    {
        Document document;
        Codec codec;
        document = null;
        codec = OpenCodec(stream, options, release);
        if (codec != null)
            document = codec.CreateDocument();
        return document;
    }

    internal static Codec OpenCodec(System.IO.Stream stream, DecodeOptions3 options, bool release)
    {
        return CodecRegistry2.DecodeWithRegistry(stream, options, release, registry);
    }

    internal static Codec DecodeWithRegistry(System.IO.Stream stream, DecodeOptions3 options, bool release, SortedList<ImageFormat2, Codec> codecs)
    {
        ByteBuffer buffer;
        Codec result;
        result = null;
        List<ImageFormat2> preferred;
        String extension;
        extension = null;
        StreamHandle handle;
        System.IO.FileStream fileStream;
        // An extension comes only from an unwrapped FileStream behind a StreamHandle, and that
        // stream is rewound so probing starts at byte 0; every other stream leaves the extension
        // null.
        if (StreamHandle.TryGet(stream, out handle))
        {
            fileStream = handle.GetStream() as System.IO.FileStream;
            if (fileStream != null && !handle.IsWrapped())
            {
                extension = System.IO.Path.GetExtension(fileStream.Name);
                stream.Seek(0, System.IO.SeekOrigin.Begin);
            }
        }
        buffer = new ByteBuffer(stream);
        preferred = FormatLookup.FromExtension(extension);
        bool hasPreferred;
        // Covers both a null list and an empty one, so the fallback loop below tries every codec
        // when there is no hint.
        hasPreferred = preferred != null && preferred.Count > 0;
        try
        {
            // Hinted formats are probed first; the loop then tries the remaining codecs in key
            // order, skips hinted ones already probed, and stops at the first codec that accepts
            // the data.
            result = CodecRegistry2.TryFormats(preferred, buffer, options);
            if (result == null)
            {
                foreach (KeyValuePair<ImageFormat2, Codec> entry in codecs)
                {
                    if (!hasPreferred || !preferred.Contains(entry.Key))
                    {
                        result = CodecRegistry2.TryCodec(entry.Value, buffer, options);
                        if (result != null)
                            break;
                    }
                }
            }
        }
        finally
        {
            // This runs even when a probe throws. Under the buffer's lock the handle goes back to
            // the ResourcePool only when release is true and the buffer is not detached; the
            // buffer is then rewound and disposed.
            lock (buffer.GetSyncRoot())
            {
                if (!buffer.IsDetached() & release && StreamHandle.TryGet(buffer, out handle))
                    ResourcePool.GetInstance().Release(handle);
            }
            buffer.Rewind();
            buffer.Dispose();
        }
        return result;
    }

    internal static void ReplaceRegistry(IEnumerable<Codec> codecs)
    {
        // Entries already in the map win, and among the passed codecs the first one with a given
        // format wins; the merged copy replaces the field in one assignment.
        SortedList<ImageFormat2, Codec> updated = new SortedList<ImageFormat2, Codec>(registry, new FormatComparer());
        foreach (var codec in codecs)
        {
            if (!updated.ContainsKey(codec.GetFormat()))
                updated.Add(codec.GetFormat(), codec);
        }
        registry = updated;
    }

    internal static void RemoveRegistered(IEnumerable<Codec> codecs)
    {
        SortedList<ImageFormat2, Codec> updated = new SortedList<ImageFormat2, Codec>(registry, new FormatComparer());
        foreach (var codec in codecs)
        {
            // Null entries are skipped. Removal is by format key, so whichever codec holds that
            // format is removed, even another instance.
            if (codec != null)
                updated.Remove(codec.GetFormat());
        }
        registry = updated;
    }

    internal static Document LoadByFormat(ImageFormat2 format)
    {
        Codec codec;
        registry.TryGetValue(format, out codec);
        // A format that is not registered gives null instead of a Document.
        if (codec == null)
            return null;
        return codec.CreateDocument();
    }

    private static Codec TryCodec(Codec codec, ByteBuffer buffer, DecodeOptions3 options)
    {
        // Each probe starts from the beginning of the buffer, so one codec's reads cannot shift
        // what the next codec sees.
        buffer.Rewind();

        Codec result = null;
        CodecWrapper wrapper = codec as CodecWrapper;
        if (wrapper != null)
        {
            // A CodecWrapper chooses its own result, which may be another codec or null; a plain
            // codec is returned only when CanDecode accepts the data.
            result = wrapper.Resolve(buffer, options);
        }
        else if (codec.CanDecode(buffer, options))
            result = codec;
        return result;
    }

    private static Codec TryFormats(IEnumerable<ImageFormat2> formats, ByteBuffer buffer, DecodeOptions3 options)
    {
        if (formats == null)
            return null;
        Codec result = null;
        IEnumerator<ImageFormat2> enumerator = formats.GetEnumerator();
        // Formats without a registered codec are skipped.
        while (enumerator.MoveNext() && result == null)
        {
            Codec codec;
            if (registry.TryGetValue(enumerator.Current, out codec))
                result = CodecRegistry2.TryCodec(codec, buffer, options);
        }
        return result;
    }

    #region Attributes
    /// <summary>
    /// The whole map is replaced on every change rather than edited in place.
    /// </summary>
    static private SortedList<ImageFormat2, Codec> registry;
    #endregion
}
