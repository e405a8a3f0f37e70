// Stand-in helper for Document.OptimizeResources: drops page resources the content does not use and writes identical streams once (PDFsharp objects).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace DraneZo
{
    internal static class ResourceOptimizer
    {
        /// <summary>
        /// Each page keeps only the fonts and XObjects its content names, in resources of its own (pages may share
        /// one resource dictionary that holds what all of them use); PDFsharp then leaves the rest out on save.
        /// </summary>
        internal static void RemoveUnused(PdfDocument pdf)
        {
            foreach (PdfPage page in pdf.Pages)
            {
                PdfDictionary resources = page.Elements.GetDictionary("/Resources");
                if (resources == null)
                    continue;
                HashSet<string> names = ContentNames(page);
                PdfDictionary own = new PdfDictionary(pdf);
                foreach (string key in resources.Elements.Keys)
                {
                    PdfDictionary map = key == "/Font" || key == "/XObject" ? resources.Elements.GetDictionary(key) : null;
                    if (map == null)
                    {
                        own.Elements[key] = resources.Elements[key];
                        continue;
                    }
                    PdfDictionary used = new PdfDictionary(pdf);
                    foreach (string name in map.Elements.Keys.Where(names.Contains))
                        used.Elements[name] = map.Elements[name];
                    own.Elements[key] = used;
                }
                page.Elements["/Resources"] = own;
            }
        }

        /// <summary>
        /// The names (with their slash) that the page's content streams use.
        /// </summary>
        internal static HashSet<string> ContentNames(PdfPage page)
        {
            StringBuilder content = new StringBuilder();
            foreach (PdfItem item in page.Contents.Elements)
            {
                PdfDictionary stream = (item is PdfReference ? ((PdfReference)item).Value : item) as PdfDictionary;
                if (stream != null && stream.Stream != null)
                    content.Append(Encoding.GetEncoding(28591).GetString(stream.Stream.UnfilteredValue)).Append('\n');
            }
            return new HashSet<string>(Regex.Matches(content.ToString(), @"/[^\s/\[\]()<>{}%]+").Cast<Match>().Select(m => m.Value));
        }

        /// <summary>
        /// Page resources (fonts, pictures, graphics states and the objects they use) with the same data and entries,
        /// which pages copied from other documents each brought along, are pointed at one object, round after round
        /// as their references come to match; the others are left out on save. Page contents stay each page's own.
        /// </summary>
        internal static void LinkDuplicates(PdfDocument pdf)
        {
            HashSet<PdfObject> resources = new HashSet<PdfObject>();
            foreach (PdfPage page in pdf.Pages)
                Collect(page.Elements["/Resources"], resources);
            Dictionary<PdfReference, PdfReference> same = new Dictionary<PdfReference, PdfReference>();
            Dictionary<PdfDictionary, string> hashes = new Dictionary<PdfDictionary, string>();
            PdfObject[] all = pdf.Internals.GetAllObjects();
            int linked;
            using (SHA256 sha = SHA256.Create())
            {
                do
                {
                    linked = same.Count;
                    Dictionary<string, PdfReference> first = new Dictionary<string, PdfReference>();
                    foreach (PdfObject obj in all)
                    {
                        if (obj.Reference == null || !resources.Contains(obj) || same.ContainsKey(obj.Reference))
                            continue;
                        PdfDictionary dict = obj as PdfDictionary;
                        string key = obj.ToString();
                        if (dict != null)
                        {
                            string hash;
                            if (!hashes.TryGetValue(dict, out hash))
                                hashes[dict] = hash = dict.Stream == null ? "" : Convert.ToBase64String(sha.ComputeHash(dict.Stream.Value));
                            key = hash + string.Concat(dict.Elements.Keys.Where(k => k != "/Length").Select(k => k + " " + dict.Elements[k]));
                        }
                        PdfReference kept;
                        if (first.TryGetValue(key, out kept))
                            same[obj.Reference] = kept;
                        else
                            first[key] = obj.Reference;
                    }
                    foreach (PdfObject obj in all)
                        Relink(obj, same);
                }
                while (same.Count > linked);
            }
        }

        private static void Collect(PdfItem item, HashSet<PdfObject> found)
        {
            if (item is PdfReference)
            {
                item = ((PdfReference)item).Value;
                if (!found.Add((PdfObject)item))
                    return;
            }
            if (item is PdfDictionary)
            {
                foreach (string key in ((PdfDictionary)item).Elements.Keys)
                    Collect(((PdfDictionary)item).Elements[key], found);
            }
            else if (item is PdfArray)
            {
                foreach (PdfItem element in ((PdfArray)item).Elements)
                    Collect(element, found);
            }
        }

        private static void Relink(PdfItem item, Dictionary<PdfReference, PdfReference> same)
        {
            PdfReference to;
            if (item is PdfDictionary)
            {
                PdfDictionary dict = (PdfDictionary)item;
                foreach (string key in dict.Elements.Keys.ToArray())
                {
                    PdfItem value = dict.Elements[key];
                    if (value is PdfReference && same.TryGetValue((PdfReference)value, out to))
                        dict.Elements[key] = to;
                    else
                        Relink(value, same);
                }
            }
            else if (item is PdfArray)
            {
                PdfArray array = (PdfArray)item;
                for (int i = 0; i < array.Elements.Count; i++)
                {
                    PdfItem value = array.Elements[i];
                    if (value is PdfReference && same.TryGetValue((PdfReference)value, out to))
                        array.Elements[i] = to;
                    else
                        Relink(value, same);
                }
            }
        }
    }
}
