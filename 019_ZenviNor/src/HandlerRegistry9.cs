/*
 * Maps lower-case file extensions to registered handlers and uses the map to check or choose a
 * handler for a path. RegisterHandler fills the map. ValidateHandler throws when a handler's type
 * is missing from the list for the path's extension. ResolveHandler returns the first registered
 * handler when the image type does not already match the extension. Both act only on types whose
 * full name starts with a fixed prefix, and call CodecRegistry2.HasEntries before the lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class HandlerRegistry9
{
    /// <summary>
    /// Shared statically without locking; lists keep registration order and may hold the same
    /// handler twice.
    /// </summary>
    private static Dictionary<string, List<ImageBase>> handlers = new Dictionary<string, List<ImageBase>>();

    public static void ValidateHandler(string path, ImageBase handler)
    {
        if (!handler.GetType().FullName.StartsWith(ResourceStrings2.GetString(-923696583)))
        {
            return;
        }
        // Path.GetExtension keeps the leading dot, so under two characters means no usable
        // extension; the dot is dropped next.
        string text = Path.GetExtension(path).Trim().ToLower();
        if (text.Length < 2)
        {
            return;
        }
        text = text.Substring(1);
        CodecRegistry2.HasEntries();
        if (!handlers.ContainsKey(text))
        {
            return;
        }
        foreach (ImageBase item in handlers[text])
        {
            if (item.GetType() == handler.GetType())
            {
                return;
            }
        }
        // Reached only when the extension is registered but no handler of this type is;
        // unregistered extensions pass silently.
        throw new ArgumentException(ResourceStrings2.GetString(-923696154) + text + ResourceStrings2.GetString(-923696180));
    }

    public static ImageBase ResolveHandler(string path, CadRasterImage2 image)
    {
        Type type = image.GetType();
        if (!type.FullName.StartsWith(ResourceStrings2.GetString(-923696172)))
        {
            return null;
        }
        string text = Path.GetExtension(path).Trim().ToLower();
        if (text.Length < 2)
        {
            return null;
        }
        text = text.Substring(1);
        string text2 = type.Name.ToLowerInvariant();
        // A type name starting with the extension, or containing it from its second character,
        // counts as already matching, so nothing is returned.
        if (text2.StartsWith(text) || text2.IndexOf(text) == 1)
        {
            return null;
        }
        CodecRegistry2.HasEntries();
        if (text.Length == 0 || !handlers.ContainsKey(text))
        {
            return null;
        }
        List<ImageBase> list = handlers[text];
        foreach (ImageBase item in list)
        {
            if (NamesMatch(item, type))
            {
                return null;
            }
        }
        return list[0];
    }

    /// <summary>
    /// Drops five characters from the image type name and seven from the handler type name before
    /// comparing, so AbcImage and AbcOptions both reduce to Abc. Shorter names make Substring
    /// throw.
    /// </summary>
    private static bool NamesMatch(ImageBase handler, Type imageType)
    {
        string name = imageType.Name;
        name = name.Substring(0, name.Length - 5);
        string name2 = handler.GetType().Name;
        name2 = name2.Substring(0, name2.Length - 7);
        return name.Equals(name2);
    }

    internal static void RegisterHandler(string extensions, ImageBase handler)
    {
        extensions = extensions.Trim().ToLower();
        if (string.IsNullOrEmpty(extensions))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923696210), ResourceStrings2.GetString(-923696239));
        }
        if (handler == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923696282));
        }
        // Each comma- or semicolon-separated part is trimmed and keyed separately; a trailing
        // separator yields an empty-string key.
        string[] array = extensions.Split(',', ';');
        foreach (string text in array)
        {
            string item = text.Trim();
            if (handlers.ContainsKey(item))
            {
                handlers[item].Add(handler);
            }
            else
            {
                List<ImageBase> list = new List<ImageBase>(1);
                list.Add(handler);
                handlers[item] = list;
            }
        }
    }
}
