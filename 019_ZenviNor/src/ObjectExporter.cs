/*
 * Writes a drawing's objects section: a resource string with group code 0, another with code 2,
 * then the objects, then a closing resource string with code 0. Dictionaries are written first,
 * with duplicate handles dropped, followed by every non-dictionary object in array order. Each
 * object passes through WriteObject, which looks up a renderer in the handler map. Nothing is
 * written when the object array is null or empty.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using System;
using System.Collections.Generic;

internal sealed class ObjectExporter : IEldeTixRenderer
{
    private CadObjectHandlerMap handlerMap = new CadObjectHandlerMap();

    public ObjectExporter() { }

    public void Render(EldeTix image, CadFileWriter writer)
    {
        if (image.Objects != null && image.Objects.Length > 0)
        {
            writer.WriteAttribute(((0)), ResourceStrings2.GetString(-923320075));

            writer.WriteAttribute(((2)), ResourceStrings2.GetString(-923315471));

            List<CadBaseObject> objects = new List<CadBaseObject>(image.Objects);

            // The predicate is built once and cached in a static field, so later calls reuse it.
            CadBaseObject[] dictionaries = objects.FindAll((DictionaryPredicateCache.CachedPredicate ?? (DictionaryPredicateCache.CachedPredicate = new System.Predicate<CadBaseObject>(DictionaryPredicateCache.Instance.IsDictionary)))).ToArray();

            if (dictionaries.Length > 0)
            {
                List<CadBaseObject> uniqueDictionaries = new List<CadBaseObject>();
                CadBaseObject[] array = dictionaries;
                // Keeps the first dictionary for each handle, in order of first appearance. If two
                // dictionaries share a handle, only the earlier one is written.
                for (int i = 0; i != array.Length; i++)
                {
                    ObjectExporter.HandleMatcher matcher = new ObjectExporter.HandleMatcher();
                    matcher.Candidate = array[i];

                    if (uniqueDictionaries.Find(new System.Predicate<CadBaseObject>(matcher.HasSameHandle)) == (null))
                    {
                        uniqueDictionaries.Add(matcher.Candidate);
                    }

                }
                foreach (CadBaseObject m in uniqueDictionaries)
                {
                    WriteObject(m, writer);
                }

            }

            // Dictionaries are skipped here because the block above already wrote them, so they
            // always precede other objects.
            foreach (CadBaseObject x in image.Objects)
            {
                if (!(x is CadDictionary))
                {
                    WriteObject(x, writer);
                }
            }

            writer.WriteAttribute(((0)), ResourceStrings2.GetString(-923320121));
        }
    }
    internal void WriteObject(CadBaseObject obj, CadFileWriter writer)
    {
        if (obj != null)
        {
            // An object whose handler is missing or is not an ICadObjectRenderer produces no
            // output, and neither does a null writer.
            if (handlerMap.FindHandler(obj) is ICadObjectRenderer handler)
            {
                if (writer != null)
                {
                    handler.Render(obj, writer);
                }
            }
        }
    }
    /// <summary>
    /// Carries the dictionary being tested so its handle can be compared inside a Predicate.
    /// </summary>
    private sealed class HandleMatcher
    {
        public CadBaseObject Candidate;
        internal bool HasSameHandle(CadBaseObject obj)
        {
            return obj.ObjectHandle == Candidate.ObjectHandle;
        }
    }
    [Serializable]
    private sealed class DictionaryPredicateCache
    {
        internal bool IsDictionary(CadBaseObject obj)
        {
            return obj is CadDictionary;
        }
        public static System.Predicate<CadBaseObject> CachedPredicate;
        public static readonly ObjectExporter.DictionaryPredicateCache Instance = new ObjectExporter.DictionaryPredicateCache();
    }
}
