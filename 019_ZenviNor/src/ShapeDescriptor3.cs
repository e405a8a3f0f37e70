/*
 * Holds a width, a float array and a list of PaletteTables entries, each readable through a public
 * getter and settable only through a private setter.
 */
using System;
using System.Collections.Generic;

internal sealed class ShapeDescriptor3 : CollectionBase2
{
    private float width;

    private float[] values;

    private List<PaletteTables> entries;

    public float GetWidth()
    {
        return this.width;
    }

    private void SetWidth(float a)
    {
        this.width = a;
    }

    public float[] GetValues()
    {
        return this.values;
    }

    private void SetValues(float[] a)
    {
        this.values = a;
    }

    public List<PaletteTables> GetEntries()
    {
        return this.entries;
    }

    private void SetEntries(List<PaletteTables> a)
    {
        this.entries = a;
    }

    [Serializable]
    private sealed class PredicateCache
    {
        public static readonly PredicateCache Instance = new PredicateCache();

        public static Predicate<ResourceContext> MatchCallback;

        /// <summary>
        /// Returns true only when both the type key and the label equal their looked-up resource
        /// strings; the &amp;&amp; skips GetLabel once the type key already differs, and
        /// MatchCallback is a static slot that can hold this check as a delegate.
        /// </summary>
        internal bool MatchesKey(ResourceContext a)
        {
            return a.GetTypeKey() == ResourceStrings2.GetString(-923363542) && a.GetLabel() == ResourceStrings2.GetString(-923363525);
        }
    }
}
