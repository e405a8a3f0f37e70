/// <summary>
/// Holds two glyph index maps, an entry collection, a lookup table and a count, all exposed only
/// through getters. Its type name comes from a resource string lookup with a fixed key.
/// </summary>
internal sealed class ObjectHolder : HandleBase2
    {
        private GlyphIndexMap primaryStore;
        private GlyphIndexMap secondaryStore;
        private EntryCollection11 storage;
        private LookupTable options;

        public GlyphIndexMap GetPrimaryStore()
        {
            return primaryStore;
        }

        public GlyphIndexMap GetSecondaryStore()
        {
            return secondaryStore;
        }

        public EntryCollection11 GetStorage()
        {
            return storage;
        }

        public LookupTable GetOptions()
        {
            return options;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override string GetTypeName()
        {
            return ResourceStrings2.GetString(-923716136);
        }

        /// <summary>
        /// Returned by GetCount; no shown code changes it from its default of 0.
        /// </summary>
        private int count;

        public int GetCount()
        {
            return count;
        }
    }
