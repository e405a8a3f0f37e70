/*
 * Three static tables map keys 1 to 30 to strings from StringTable and are built once, when the
 * class is first used. All three come from one template and differ only in key 27, which embeds
 * the string passed to CreateTable.
 */
using System.Collections.Generic;

    internal static class LookupTables
    {
        /// <summary>
        /// Each table is its own Dictionary instance, reachable through the IDictionary interface.
        /// </summary>
        public static readonly IDictionary<int, string> FirstTable = CreateTable(StringTable.Lookup(678436004));

        public static readonly IDictionary<int, string> SecondTable = CreateTable(StringTable.Lookup(678438445));

        public static readonly IDictionary<int, string> ThirdTable = CreateTable(StringTable.Lookup(678438478));

        /// <summary>
        /// Several keys share one lookup id, so many values repeat; for example, keys 3, 6, 9 and
        /// 12 all use the same id. Key 27 is built by string.Format with a fixed string as the
        /// first argument and the parameter as the second, and it is the only entry that depends on
        /// the parameter.
        /// </summary>
        private static IDictionary<int, string> CreateTable(string value)
        {
            return new Dictionary<int, string>
            {
                { 1, StringTable.Lookup(678437316) },
                { 2, StringTable.Lookup(678437155) },
                { 3, StringTable.Lookup(678437134) },
                { 4, StringTable.Lookup(678437231) },
                { 5, StringTable.Lookup(678437235) },
                { 6, StringTable.Lookup(678437134) },
                { 7, StringTable.Lookup(678437231) },
                { 8, StringTable.Lookup(678437235) },
                { 9, StringTable.Lookup(678437134) },
                { 10, StringTable.Lookup(678437231) },
                { 11, StringTable.Lookup(678437235) },
                { 12, StringTable.Lookup(678437134) },
                { 13, StringTable.Lookup(678437134) },
                { 14, StringTable.Lookup(678437231) },
                { 15, StringTable.Lookup(678437235) },
                { 16, StringTable.Lookup(678437134) },
                { 17, StringTable.Lookup(678437231) },
                { 18, StringTable.Lookup(678437235) },
                { 19, StringTable.Lookup(678437134) },
                { 20, StringTable.Lookup(678437231) },
                { 21, StringTable.Lookup(678437235) },
                { 22, StringTable.Lookup(678437134) },
                { 23, StringTable.Lookup(678437231) },
                { 24, StringTable.Lookup(678437235) },
                { 25, StringTable.Lookup(678437134) },
                { 26, StringTable.Lookup(678437316) },
                { 27, string.Format(StringTable.Lookup(678438610), StringTable.Lookup(678437563), value) },
                { 28, StringTable.Lookup(678437316) },
                { 29, StringTable.Lookup(678437155) },
                { 30, StringTable.Lookup(678437316) },
            };
        }
    }
