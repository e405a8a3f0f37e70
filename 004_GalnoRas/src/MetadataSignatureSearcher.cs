/*
 * Collects metadata signatures from a DraneZo document during a signature search and adds them to
 * the search result. Refine loops over the target's search options. For each metadata option it
 * parses every metadata key into a PdfMetadataSignature and lets the option judge the name; a
 * match is added once per name, with a typed value from the XMP entry. Progress is raised and
 * cancellation checked after each option, so a cancel stops later options but keeps signatures
 * already found.
 */
using System.Collections.Generic;




using System;

using System.Linq;



using GalnoRas.Comparison.Options;





internal sealed class MetadataSignatureSearcher : TypeCache<MetadataSignatureSearcher>, ISearchRefiner
{
    /// <summary>
    /// Only a PdfSignatureSearcher walker over an DraneZo document is handled; anything else
    /// returns the result unchanged.
    /// </summary>
    public GalnoRas.Signature.Domain.SearchResult Refine(GalnoRas.Signature.Domain.SearchResult result, SearchResultWalker walker)
    {
        PdfSignatureSearcher searcher = walker as PdfSignatureSearcher;
        if (searcher == null)
        {
            return result;
        }
        DraneZo.Document document = walker.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as DraneZo.Document;
        if (document == null)
        {
            return result;
        }
        GalnoRas.Signature.Domain.MetadataSignatureCollection metadataSignatureCollection = new GalnoRas.Signature.Domain.MetadataSignatureCollection();
        // Progress and cancellation are handled once per option, including options that are not
        // metadata options.
        foreach (GalnoRas.Signature.Options.SearchOptions searchOptions in walker.GetTarget().aezy())
        {
            GalnoRas.Signature.Options.MetadataSearchOptions metadataSearchOptions = searchOptions as GalnoRas.Signature.Options.MetadataSearchOptions;
            if (metadataSearchOptions != null)
            {
                foreach (string current in document.Metadata.Keys)
                {
                    GalnoRas.Signature.Domain.PdfMetadataSignature pdfMetadataSignature = MetadataSignatureSearcher.ParseMetadataKey(current);
                    if (metadataSearchOptions.MatchesSignature(metadataSignatureCollection, pdfMetadataSignature.Name))
                    {
                        DraneZo.XmpValue xmpValue = document.Metadata[current];
                        pdfMetadataSignature.SetSearchOptions(metadataSearchOptions);
                        MetadataSignatureSearcher.AddMetadataSignature(metadataSignatureCollection, pdfMetadataSignature, xmpValue);
                    }
                }
            }
            walker.RaiseProcessProgress();
            if (searcher.GetIsCanceled())
            {
                break;
            }
        }
        // The same result instance passed in gets the signatures and is returned.
        foreach (GalnoRas.Signature.Domain.MetadataSignature current2 in metadataSignatureCollection)
        {
            result.AddSignature(current2);
        }
        searcher.LogSearchType(GalnoRas.Signature.Domain.SignatureType.Metadata);
        return result;
    }

    /// <summary>
    /// The first colon-separated segment becomes the prefix. The name is what remains after each
    /// segment but the last is removed, along with one leading colon per step. "xmp:CreateDate"
    /// gives prefix "xmp" and name "CreateDate"; "a:b:c" gives prefix "a" and name "c"; a key with
    /// no colon, such as "Title", gives "Title" as both.
    /// </summary>
    internal static GalnoRas.Signature.Domain.PdfMetadataSignature ParseMetadataKey(string key)
    {
        string text = null;
        string[] array = key.Split(new char[]
        {
            ':'
        });
        string result = key;
        if (array != null && array.Length != 0)
        {
            text = array[0];
            for (int i = 0; i < array.Length - 1; i++)
            {
                // IndexOf finds the first occurrence anywhere in the remaining text, not only at
                // its start.
                int num = result.IndexOf(array[i]);
                if (num > -1)
                {
                    result = result.Remove(num, array[i].Length);
                }
                if (result.StartsWith(":"))
                {
                    result = result.Remove(0, 1);
                }
            }
        }
        else
        {
            text = "xmp";
        }
        return new GalnoRas.Signature.Domain.PdfMetadataSignature(result, string.Empty, text);
    }

    /// <summary>
    /// Null signatures are ignored, and a name already in the collection is skipped. The first key
    /// that yields a given name wins, and later ones are dropped without their value being read.
    /// </summary>
    internal static void AddMetadataSignature(GalnoRas.Signature.Domain.MetadataSignatureCollection collection, GalnoRas.Signature.Domain.PdfMetadataSignature signature, DraneZo.XmpValue value)
    {
        if (signature != null)
        {
            string name = signature.Name;
            if (!collection.Contains(name))
            {
                MetadataSignatureSearcher.ApplyXmpValue(signature, value);
                collection.Add(signature);
            }
        }
    }

    /// <summary>
    /// Checks run in the order integer, double, date-time; the first match sets a typed value, and
    /// anything else is stored as its string form.
    /// </summary>
    internal static void ApplyXmpValue(GalnoRas.Signature.Domain.PdfMetadataSignature signature, DraneZo.XmpValue value)
    {
        if (value.IsInteger)
        {
            signature.Value = value.ToInteger();
            return;
        }
        if (value.IsDouble)
        {
            signature.Value = value.ToDouble();
            return;
        }
        if (value.IsDateTime)
        {
            signature.Value = value.ToDateTime();
            return;
        }
        signature.Value = value.ToString();
    }
}
