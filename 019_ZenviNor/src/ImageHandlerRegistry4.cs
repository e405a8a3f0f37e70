/*
 * Keeps one shared, process-wide list of stream readers and uses it to pick a reader for a stream
 * and parse it. The static constructor fills the list in a fixed order, and RegisterHandler
 * appends to it at runtime. Lookups scan from the end of the list, so readers added later are
 * tried before earlier ones. DetectHandler asks each reader in turn whether it can read a wrapped
 * copy of the stream. LoadImage then wraps the same stream again and gives it to the chosen
 * reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;

[StringValue]
internal static class ImageHandlerRegistry4
{
    /// <summary>
    /// Order matters: the scans walk this list from its last entry back to its first.
    /// </summary>
    private static readonly List<IStreamReader> handlers;
    static ImageHandlerRegistry4()
    {
        // Entries near the end are probed first by DetectHandler, so TextRecordHandler is tried
        // before ImageFormatLoader.
        handlers = new List<IStreamReader>();
        handlers.Add(new ImageFormatLoader());
        handlers.Add(new HeaderBlockReader());
        handlers.Add(new PointBlockReader());
        handlers.Add(new FourCcChunkReader());
        handlers.Add(new ChunkLoader2());
        handlers.Add(new PayloadReader5());
        handlers.Add(new RecordReader14());
        handlers.Add(new TiffHeaderLoader());
        handlers.Add(new ArrayRecordReader2());
        handlers.Add(new ImageBlockReader());
        handlers.Add(new StreamRecordReader2());
        handlers.Add(new GroupBlockReader());
        handlers.Add(new TextRecordHandler());
    }

    public static IStreamReader[] GetHandlers()
    {
        // Returns a snapshot, so callers that change the array do not change the registry.
        return handlers.ToArray();
    }

    public static IStreamReader FindHandlerByName(string vanesorType)
    {
        IStreamReader result = null;
        // The scan runs backwards and stops at the first match, so the latest matching entry by
        // type name is returned.
        for (int i = handlers.Count - 1; i >= 0; i--)
        {
            IStreamReader type = handlers[i];
            if (type.GetType().Name == vanesorType)
            {
                result = type;
                break;
            }
        }

        // Null when no registered reader's runtime type name equals the argument.
        return result;
    }

    public static IStreamReader DetectHandler(Stream val)
    {
        IStreamReader vantor = null;
        using (StreamContainer valStream = new StreamContainer(val))
        {
            for (int i = handlers.Count - 1; i >= 0; i--)
            {
                IStreamReader vanesor = handlers[i];
                // Rewinds before every probe, so one reader's CanRead cannot leave the position
                // where the next reader starts.
                valStream.SeekBegin();
                if (vanesor.CanRead(valStream))
                {
                    vantor = vanesor;
                    break;
                }
            }

            // Rewinds once more after probing, so the stream is at its start when the caller next
            // reads it.
            valStream.SeekBegin();
        }

        return vantor;
    }

    public static ContainerSegment LoadImage(Stream stream)
    {
        ContainerSegment result = null;
        // A null result from detection makes LoadImage return null without reading.
        IStreamReader vanesor = DetectHandler(stream);
        if (vanesor != null)
        {
            // Wraps the stream a second time for the actual read, after DetectHandler has rewound
            // it.
            using (StreamContainer streamCpy = new StreamContainer(stream))
            {
                result = vanesor.Read(streamCpy);
            }
        }

        return result;
    }

    public static void RegisterHandler(IStreamReader type)
    {
        if (type == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923788014));
        }

        // Appends to the end, so the new reader wins over built-in readers in both lookups.
        handlers.Add(type);
    }

    public static void UnregisterHandler(IStreamReader type)
    {
        if (type == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923787545));
        }

        // Removes only the first equal entry. A reader that is not in the list leaves the list
        // unchanged and raises no error.
        bool val = handlers.Remove(type);
    }
}
