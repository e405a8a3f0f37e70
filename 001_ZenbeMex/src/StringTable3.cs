/*
 * Holds seven private arrays, each with four strings fetched by key from StringTable2. All 28
 * lookups run in the static field initializers during type initialization, in declaration order
 * from Names1 to Names7.
 */
using System.Runtime.CompilerServices;
internal static class StringTable3
{
    /// <summary>
    /// If any lookup throws, the error surfaces as a TypeInitializationException the first time the
    /// class is used, not where the array is read. readonly fixes each array reference, but the
    /// elements can still be assigned.
    /// </summary>
    private static readonly string[] Names1 = new string[] { StringTable2.Lookup(-2076442353), StringTable2.Lookup(-2076442157), StringTable2.Lookup(-2076438915), StringTable2.Lookup(-2076438561) };
    private static readonly string[] Names2 = new string[] { StringTable2.Lookup(-2076442315), StringTable2.Lookup(-2076442117), StringTable2.Lookup(-2076438940), StringTable2.Lookup(-2076438592) };
    private static readonly string[] Names3 = new string[] { StringTable2.Lookup(-2076442285), StringTable2.Lookup(-2076442141), StringTable2.Lookup(-2076438909), StringTable2.Lookup(-2076438551) };
    private static readonly string[] Names4 = new string[] { StringTable2.Lookup(-2076431914), StringTable2.Lookup(-2076441945), StringTable2.Lookup(-2076441863), StringTable2.Lookup(-2076431879) };
    private static readonly string[] Names5 = new string[] { StringTable2.Lookup(-2076440208), StringTable2.Lookup(-2076439799), StringTable2.Lookup(-2076439651), StringTable2.Lookup(-2076439696) };
    private static readonly string[] Names6 = new string[] { StringTable2.Lookup(-2076440234), StringTable2.Lookup(-2076440339), StringTable2.Lookup(-2076439643), StringTable2.Lookup(-2076439624) };
    private static readonly string[] Names7 = new string[] { StringTable2.Lookup(-2076440308), StringTable2.Lookup(-2076440125), StringTable2.Lookup(-2076440160), StringTable2.Lookup(-2076440133) };
}
