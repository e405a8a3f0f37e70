/*
 * Holds two pieces of the image pipeline: a serializer that stores an optional solid fill as a
 * presence flag followed by its color, and a static registry of format detectors. The registry
 * keeps one shared list. The list is filled in a fixed order when the type is first used and
 * changed later by Register and Unregister. Detection and lookup by type name walk that list from
 * its end, so later entries are tried first. LoadImage first detects a handler, then opens a fresh
 * container on the same stream for that handler to read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class OptionalValueSerializer : IBinarySerializer
{
    /// <summary>
    /// Writes one boolean first; true means a color follows. A non-null value that is not a
    /// SolidFill fails at the cast with InvalidCastException.
    /// </summary>
    public void WriteObject(object value, BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(ArgbColor));
        SolidFill fill = (SolidFill)value;
        colorSerializer.WriteObject(fill.GetColor(), writer);
    }

    /// <summary>
    /// Mirrors WriteObject: reads the flag and reads a color only when it is true. Both sides must
    /// resolve the same serializer for ArgbColor or the stream will not line up.
    /// </summary>
    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        IBinarySerializer colorSerializer = ConverterRegistry.Resolve(typeof(ArgbColor));
        return new SolidFill((ArgbColor)colorSerializer.ReadObject(reader));
    }
}

[Tag]
internal static class FormatHandlerRegistry2
{
    private static readonly List<IFormatDetector> handlers;

    /// <summary>
    /// The order of these adds sets priority, since lookups scan from the last entry back.
    /// </summary>
    static FormatHandlerRegistry2()
    {
        handlers = new List<IFormatDetector>();
        handlers.Add(new ImageFormatHandler01());
        handlers.Add(new TypeNodeReader());
        handlers.Add(new CdrObjectReader2());
        handlers.Add(new ImageFormatHandler04());
        handlers.Add(new SignatureReader());
        handlers.Add(new ObjectRecordReader());
        handlers.Add(new RecordReader2());
        handlers.Add(new LayerRecordReader());
        handlers.Add(new BinaryLoader());
        handlers.Add(new TiffFormatHandler());
        handlers.Add(new ImageLoader3());
        handlers.Add(new ColorTableReader());
        handlers.Add(new ImageContainerReader());
        handlers.Add(new ImageFormatHandler2());
    }

    public static IFormatDetector[] GetHandlers()
    {
        return handlers.ToArray();
    }

    public static IFormatDetector FindByTypeName(string typeName)
    {
        IFormatDetector result = null;
        // The loop runs backward and stops at the first match, so the match kept has the highest
        // index. If two detectors share a type name, the latest registered one wins.
        for (int i = handlers.Count - 1; i >= 0; i--)
        {
            IFormatDetector handler = handlers[i];
            if (handler.GetType().Name == typeName)
            {
                result = handler;
                break;
            }
        }
        return result;
    }

    public static IFormatDetector DetectHandler(Stream stream)
    {
        IFormatDetector result = null;
        using (StreamContainer container = new StreamContainer(stream))
        {
            for (int i = handlers.Count - 1; i >= 0; i--)
            {
                IFormatDetector handler = handlers[i];
                // Each detector starts from the stream's beginning, so a detector that read ahead
                // cannot shift the next one's view.
                container.SeekBegin();
                if (handler.IsValidStream(container))
                {
                    result = handler;
                    break;
                }
            }
            // Rewinds once more after the last probe, whether or not a detector matched.
            container.SeekBegin();
        }
        return result;
    }

    public static KeyedStreamBlock LoadImage(Stream stream)
    {
        KeyedStreamBlock result = null;
        IFormatDetector handler = DetectHandler(stream);
        if (handler != null)
        {
            using (StreamContainer container = new StreamContainer(stream))
            {
                result = handler.LoadImage(container);
            }
        }
        return result;
    }

    /// <summary>
    /// Appends, so a newly registered detector is tried before every built-in one by DetectHandler
    /// and FindByTypeName.
    /// </summary>
    public static void Register(IFormatDetector handler)
    {
        if (handler == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312887051));
        }
        handlers.Add(handler);
    }

    /// <summary>
    /// Removes the first entry equal to the given detector; a detector that is not in the list is
    /// ignored without error.
    /// </summary>
    public static void Unregister(IFormatDetector handler)
    {
        if (handler == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312887070));
        }
        handlers.Remove(handler);
    }
}
