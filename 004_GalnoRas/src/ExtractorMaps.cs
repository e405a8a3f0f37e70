using System.Collections.Generic;
using GalnoRas.Search.Common;

internal static class ExtractorMaps
{
    /// <summary>
    /// Built-in map. AddExtractor uses Add, so if two built-in extractors claim the same extension
    /// this throws ArgumentException.
    /// </summary>
    public static Dictionary<string, IFieldExtractor> BuildExtractorMap()
    {
        Dictionary<string, IFieldExtractor> dictionary = new Dictionary<string, IFieldExtractor>();
        ExtractorMaps.AddExtractor(dictionary, new PlainTextFieldExtractor());
        ExtractorMaps.AddExtractor(dictionary, new DocumentFieldExtractor());
        ExtractorMaps.AddExtractor(dictionary, new MetadataFieldExtractor());
        return dictionary;
    }

    public static Dictionary<string, IFieldExtractor> BuildExtractorMap(CustomExtractorCollection coll)
    {
        // A null collection yields null, not an empty map, so callers must check for null.
        if (coll == null)
        {
            return null;
        }
        Dictionary<string, IFieldExtractor> dictionary = new Dictionary<string, IFieldExtractor>();
        foreach (IFieldExtractor fieldExtractor in coll)
        {
            string[] extensions = fieldExtractor.Extensions;
            int i = 0;
            while (i < extensions.Length)
            {
                // Unlike the built-in map, a later extractor claiming the same extension silently
                // replaces an earlier one.
                dictionary[extensions[i]] = fieldExtractor;
                i++;
            }
        }
        return dictionary;
    }

    private static void AddExtractor(Dictionary<string, IFieldExtractor> map, IFieldExtractor extractor)
    {
        foreach (string key in extractor.Extensions)
        {
            map.Add(key, extractor);
        }
    }
}
