/*
 * Static two-way map between twelve registered names and ItemKey2 keys, filled once by the static
 * constructor. Lookups resolve a key's layout data through FontLookup.FindFontInfo, but only for
 * registered keys. Name matching in keysByName ignores case.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal static partial class CurveFontRegistry
    {
        private static readonly System.Collections.Generic.Dictionary<string, ItemKey2> keysByName;
        private static readonly System.Collections.Generic.Dictionary<ItemKey2, string> namesByKey;
        static CurveFontRegistry()
        {
            CurveFontRegistry.keysByName = new System.Collections.Generic.Dictionary<string, ItemKey2>(System.StringComparer.OrdinalIgnoreCase);
            CurveFontRegistry.namesByKey = new System.Collections.Generic.Dictionary<ItemKey2, string>();
            // Registration fails the static constructor if a key does not resolve, or if a name
            // (ignoring case) or a key repeats. Any later use of the class then throws
            // TypeInitializationException.
            Register(StringTable.cgza(1246140337), CurveCatalog.avjl);
            Register(StringTable.cgza(1246140322), CurveCatalog.avje);
            Register(StringTable.cgza(1246140307), CurveCatalog.avjm);
            Register(StringTable.cgza(1246140300), CurveCatalog.avjf);
            Register(StringTable.cgza(1246140285), CurveCatalog.avjg);
            Register(StringTable.cgza(1246140270), CurveCatalog.aviy);
            Register(StringTable.cgza(1246140255), CurveCatalog.avji);
            Register(StringTable.cgza(1246140232), CurveCatalog.avig);
            Register(StringTable.cgza(1246140217), CurveCatalog.avix);
            Register(StringTable.cgza(1246140202), CurveCatalog.avir);
            Register(StringTable.cgza(1246140187), CurveCatalog.avjh);
            Register(StringTable.cgza(1246140180), CurveCatalog.avjj);
        }
        private static void Register(string name, ItemKey2 key)
        {
            // A key that does not resolve is rejected before either dictionary changes.
            if (CurveFontRegistry.Resolve(key) == null)
            {
                throw new System.InvalidOperationException();
            }
            CurveFontRegistry.keysByName.Add(name, key);
            CurveFontRegistry.namesByKey.Add(key, name);
        }
        private static LayoutProvider Resolve(ItemKey2 key)
        {
            return FontLookup.FindFontInfo(key);
        }
        public static ContentWrapper FindByName(string name)
        {
            ItemKey2 key = CurveFontRegistry.FindKey(name);
            if (key != null)
            {
                return CurveFontRegistry.LookupByValue(key);
            }
            return null;
        }
        public static LayoutProvider LookupByName(string name)
        {
            ItemKey2 key = CurveFontRegistry.FindKey(name);
            if (key != null)
            {
                return CurveFontRegistry.LookupByKey(key);
            }
            return null;
        }
        public static ContentWrapper LookupByValue(ItemKey2 key)
        {
            // A null from LookupByKey, meaning an unregistered key, yields null instead of a call
            // to canw.
            return CurveFontRegistry.LookupByKey(key)?.canw();
        }
        public static LayoutProvider LookupByKey(ItemKey2 key)
        {
            // Keys outside the registered set return null, even when FontLookup could resolve
            // them.
            if (!CurveFontRegistry.namesByKey.ContainsKey(key))
            {
                return null;
            }
            return CurveFontRegistry.Resolve(key);
        }
    }
}
