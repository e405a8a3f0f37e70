/*
 * Keeps a static table of codec handlers keyed by their ImageFormat2 value and picks the handler
 * that recognizes a stream. The table is ordered by ImageFormatComparer. Every change builds a new
 * SortedList and swaps it into handlers, so a caller that is still enumerating the old table is
 * not disturbed. Detection goes through FindHandlerIn. Formats listed by pU.d for the stream's
 * file extension are probed first, then the remaining candidates in table order, and the first
 * handler that accepts the data wins. ReadImage and GetResultByKey return the result of the chosen
 * handler's WviFd.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class FormatRegistry
{
    /// <summary>
    /// Each handler is stored under its GetDirectory value, so each key holds at most one handler.
    /// </summary>
    private static System.Collections.Generic.SortedList<ImageFormat2, BitmapCodecBase2> handlers;
    
    static FormatRegistry()
    {
        handlers = new SortedList<ImageFormat2, BitmapCodecBase2>(24, (System.Collections.Generic.IComparer<ImageFormat2>)new ImageFormatComparer());
        AssemblyLabel.Register(default(ReportSink));
    }

    /// <summary>
    /// ORs every handler's key into one value. An empty table yields ImageFormat2.Unknown.
    /// </summary>
    public static ImageFormat2 CombinedFormats()
    {
        ImageFormat2 formats = ImageFormat2.Unknown;
        foreach (BitmapCodecBase2 handler in handlers.Values)
        {
            formats |= handler.GetDirectory();
        }
        return formats;
    }

    /// <summary>
    /// Copies the handlers in key order into a new array, so later registry changes leave the
    /// returned array unchanged.
    /// </summary>
    public static BitmapCodecBase2[] GetHandlers()
    {
        IList<BitmapCodecBase2> values = handlers.Values;
        BitmapCodecBase2[] array = new BitmapCodecBase2[values.Count];
        values.CopyTo(array, 0);
        return array;
    }

    /// <summary>
    /// A key that is already present is left alone, so the first handler registered for a format
    /// stays in place.
    /// </summary>
    public static void Register(BitmapCodecBase2 handler)
    {
        if (!handlers.ContainsKey(handler.GetDirectory()))
        {
            handlers = new SortedList<ImageFormat2, BitmapCodecBase2>(handlers, new ImageFormatComparer()) { { handler.GetDirectory(), handler } };
        }
    }

    /// <summary>
    /// Matches the runtime type's short name. The loop does not stop at a match, so with several
    /// matches the last one in key order is returned, and null when none matches.
    /// </summary>
    public static BitmapCodecBase2 FindByTypeName(string typeName)
    {
        BitmapCodecBase2 result = null;
        foreach (BitmapCodecBase2 handler in handlers.Values)
        {
            if (handler.GetType().Name == typeName)
            {
                result = handler;
            }
        }
        return result;
    }

    public static BitmapCodecBase2 FindByKey(ImageFormat2 format)
    {
        handlers.TryGetValue(format, out var value);
        return value;
    }

    public static BitmapCodecBase2 FindForStream(Stream stream, DecodeOptions options)
    {
        return FindHandler(stream, options, true);
    }

    public static FileReaderBase ReadImage(Stream stream, DecodeOptions options)
    {
        return ReadImageWithOptions(stream, options, true);
    }

    /// <summary>
    /// Rejects null and any key that is not a power of two, for example one that combines two
    /// flags. The handler then goes through Register, which ignores keys already present.
    /// </summary>
    public static void RegisterChecked(BitmapCodecBase2 handler)
    {
        if (handler == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405855489));
        }
        if (!PowerOfTwoHelper.IsPowerOfTwo(handler.GetDirectory()))
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405855742), ResourceStrings.GetString(-1405855681));
        }
        Register(handler);
    }

    /// <summary>
    /// Finds the handler by value and changes nothing when it is absent. The index is looked up
    /// again on the copy before the entry is removed.
    /// </summary>
    public static void Unregister(BitmapCodecBase2 handler)
    {
        if (handler == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405855678));
        }
        int index = handlers.IndexOfValue(handler);
        if (index >= 0)
        {
            SortedList<ImageFormat2, BitmapCodecBase2> sortedList = new SortedList<ImageFormat2, BitmapCodecBase2>(handlers, new ImageFormatComparer());
            index = sortedList.IndexOfValue(handler);
            sortedList.RemoveAt(index);
            handlers = sortedList;
        }
    }

    internal static FileReaderBase ReadImageWithOptions(Stream stream, DecodeOptions options, bool releaseLock)
    {
        FileReaderBase reader = null;
        BitmapCodecBase2 handler = FindHandler(stream, options, releaseLock);
        if (handler != null)
        {
            reader = handler.WviFd();
        }
        return reader;
    }

    internal static BitmapCodecBase2 FindHandler(Stream stream, DecodeOptions options, bool releaseLock)
    {
        return FindHandlerIn(stream, options, releaseLock, handlers);
    }

    internal static BitmapCodecBase2 FindHandlerIn(Stream stream, DecodeOptions options, bool releaseLock, SortedList<ImageFormat2, BitmapCodecBase2> candidates)
    {
        ByteSource source;

        BitmapCodecBase2 result = null;
        System.Collections.Generic.List<ImageFormat2> list;

        string text = null;
        LockProvider lockProvider;

        FileStream fileStream;

        // This branch runs when LockProvider.d yields a provider whose stream is a FileStream and
        // the second check is false. The file extension, such as ".png" with its dot, is kept for
        // the preferred lookup, and the stream is rewound to the start.
        if (LockProvider.d(stream, out lockProvider))
        {
            fileStream = lockProvider.eTiFoWpFD4Jj1I8kYquo08SNL11CQpd7() as FileStream;
            if (fileStream != null && !lockProvider.d45y2kbbwxGbPtANK5lDZixc8fs())
            {
                text = Path.GetExtension(fileStream.Name);
                stream.Seek(0L, SeekOrigin.Begin);
            }
        }
        source = new ByteSource(stream);
        list = pU.d(text);
        // Marks that preferred formats exist, so the fallback loop skips the keys that
        // ProbePreferred already tried.
        bool flag = list != null && list.Count > 0;
        try
        {
            result = ProbePreferred(list, source, options);
            if (result == null)
            {
                // The preferred formats were looked up in the global handlers. This fallback walks
                // candidates in comparer order and stops at the first handler that accepts.
                foreach (System.Collections.Generic.KeyValuePair<ImageFormat2, BitmapCodecBase2> keyValuePair in candidates)
                {
                    if (!flag || !list.Contains(keyValuePair.Key))
                    {
                        result = Probe(keyValuePair.Value, source, options);
                        if (result != null)
                        {
                            break;
                        }
                    }
                }
            }
        }
        finally
        {
            // Runs whether probing returned or threw, so the lock hand-off and the disposal of the
            // ByteSource also happen after a failed probe.
            lock (source.eziFhaKRuJLLYSPmFpQE())
            {
                if (!source.KziFd() & releaseLock && LockProvider.d(source, out lockProvider))
                {
                    StreamPool.d().DGiFd(lockProvider);
                }
            }
            source.KziFv();
            source.Dispose();
        }
        return result;
    }

    /// <summary>
    /// Merges new handlers into a copy of the table. Keys already present, or repeated within
    /// newHandlers, keep their first handler.
    /// </summary>
    internal static void SetHandlers(System.Collections.Generic.IEnumerable<BitmapCodecBase2> newHandlers)
    {
        SortedList<ImageFormat2, BitmapCodecBase2> sortedList = new SortedList<ImageFormat2, BitmapCodecBase2>(handlers, new ImageFormatComparer());
        foreach (BitmapCodecBase2 handler in newHandlers)
        {
            if (!sortedList.ContainsKey(handler.GetDirectory()))
            {
                sortedList.Add(handler.GetDirectory(), handler);
            }
        }
        handlers = sortedList;
    }

    /// <summary>
    /// Removes by key, so whatever handler is registered under that format is dropped, even a
    /// different instance. Null entries and absent keys are ignored.
    /// </summary>
    internal static void RemoveHandlers(System.Collections.Generic.IEnumerable<BitmapCodecBase2> oldHandlers)
    {
        SortedList<ImageFormat2, BitmapCodecBase2> sortedList = new SortedList<ImageFormat2, BitmapCodecBase2>(handlers, new ImageFormatComparer());
        foreach (BitmapCodecBase2 handler in oldHandlers)
        {
            if (handler != null)
            {
                sortedList.Remove(handler.GetDirectory());
            }
        }
        handlers = sortedList;
    }
    
    internal static FileReaderBase GetResultByKey(ImageFormat2 format)
    {
        handlers.TryGetValue(format, out var value);
        if (value == null)
        {
            return null;
        }
        return value.WviFd();
    }
    
    /// <summary>
    /// Calls source.KziFv before each probe. A handler that implements IDocumentMapper picks the
    /// result itself, which may be another handler or null. Any other handler is returned only when
    /// its WviFd(source, options) returns true.
    /// </summary>
    private static BitmapCodecBase2 Probe(BitmapCodecBase2 handler, ByteSource source, DecodeOptions options)
    {
        source.KziFv();
        BitmapCodecBase2 result = null;
        IDocumentMapper mapper = handler as IDocumentMapper;
        if (mapper != null)
        {
            result = mapper.MapDocument(source, options);
        }
        else if (handler.WviFd(source, options))
        {
            result = handler;
        }
        return result;
    }
    
    /// <summary>
    /// Tries the formats in the given order and stops at the first non-null result. Formats with no
    /// registered handler are skipped, and a null list gives null.
    /// </summary>
    private static BitmapCodecBase2 ProbePreferred(System.Collections.Generic.IEnumerable<ImageFormat2> formats, ByteSource source, DecodeOptions options)
    {
        if (formats == null)
        {
            return null;
        }
        BitmapCodecBase2 result = null;
        System.Collections.Generic.IEnumerator<ImageFormat2> enumerator = formats.GetEnumerator();
        while (enumerator.MoveNext() && result == null)
        {
            BitmapCodecBase2 handler;
            if (handlers.TryGetValue(enumerator.Current, out handler))
            {
                result = Probe(handler, source, options);
            }
        }
        return result;
    }
}
