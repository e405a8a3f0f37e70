/*
 * Loads named byte resources embedded in this assembly and keeps each one in a static dictionary
 * after its first read. Every numbered loader passes a fixed name to GetPaletteResource, which
 * holds one lock for the lookup, the read and the insert. ClearCache empties the dictionary so
 * later requests read from the assembly again. Callers share the cached arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal static class ResourceCache
{
    /// <summary>
    /// Keyed by resource name; guarded by locking on the dictionary itself in both ClearCache and
    /// GetPaletteResource, so the shared static state is only touched under that lock.
    /// </summary>
    private static Dictionary<string, byte[]> cachedPalettes = new Dictionary<string, byte[]>();

    /// <summary>
    /// Each numbered loader follows this pattern. The first call reads the resource from the
    /// assembly, and later calls return the same array instance from the cache, so a caller that
    /// changes the returned bytes changes them for every later caller.
    /// </summary>
    internal static byte[] LoadEmbeddedResource001() { return GetPaletteResource(StringDecoder.DecodeString(312509633)); }
    internal static byte[] LoadEmbeddedResource002() { return GetPaletteResource(StringDecoder.DecodeString(312509676)); }
    internal static byte[] LoadEmbeddedResource003() { return GetPaletteResource(StringDecoder.DecodeString(312509691)); }
    internal static byte[] LoadEmbeddedResource004() { return GetPaletteResource(StringDecoder.DecodeString(312509574)); }
    internal static byte[] LoadEmbeddedResource005() { return GetPaletteResource(StringDecoder.DecodeString(312509589)); }
    internal static byte[] LoadEmbeddedResource006() { return GetPaletteResource(StringDecoder.DecodeString(312509600)); }
    internal static byte[] LoadEmbeddedResource007() { return GetPaletteResource(StringDecoder.DecodeString(312509519)); }
    internal static byte[] LoadEmbeddedResource008() { return GetPaletteResource(StringDecoder.DecodeString(312509530)); }
    internal static byte[] LoadEmbeddedResource009() { return GetPaletteResource(StringDecoder.DecodeString(312509545)); }
    internal static byte[] LoadEmbeddedResource010() { return GetPaletteResource(StringDecoder.DecodeString(312509556)); }
    internal static byte[] LoadEmbeddedResource011() { return GetPaletteResource(StringDecoder.DecodeString(312509443)); }
    internal static byte[] LoadEmbeddedResource012() { return GetPaletteResource(StringDecoder.DecodeString(312509486)); }
    internal static byte[] LoadEmbeddedResource013() { return GetPaletteResource(StringDecoder.DecodeString(312509501)); }
    internal static byte[] LoadEmbeddedResource014() { return GetPaletteResource(StringDecoder.DecodeString(312510408)); }
    internal static byte[] LoadEmbeddedResource015() { return GetPaletteResource(StringDecoder.DecodeString(312510423)); }
    internal static byte[] LoadEmbeddedResource016() { return GetPaletteResource(StringDecoder.DecodeString(312510434)); }
    internal static byte[] LoadEmbeddedResource017() { return GetPaletteResource(StringDecoder.DecodeString(312510449)); }
    internal static byte[] LoadEmbeddedResource018() { return GetPaletteResource(StringDecoder.DecodeString(312510364)); }
    internal static byte[] LoadEmbeddedResource019() { return GetPaletteResource(StringDecoder.DecodeString(312510379)); }
    internal static byte[] LoadEmbeddedResource020() { return GetPaletteResource(StringDecoder.DecodeString(312510390)); }
    internal static byte[] LoadEmbeddedResource021() { return GetPaletteResource(StringDecoder.DecodeString(312510277)); }
    internal static byte[] LoadEmbeddedResource022() { return GetPaletteResource(StringDecoder.DecodeString(312510288)); }
    internal static byte[] LoadEmbeddedResource023() { return GetPaletteResource(StringDecoder.DecodeString(312510335)); }
    internal static byte[] LoadEmbeddedResource024() { return GetPaletteResource(StringDecoder.DecodeString(312510218)); }
    internal static byte[] LoadEmbeddedResource025() { return GetPaletteResource(StringDecoder.DecodeString(312510233)); }
    internal static byte[] LoadEmbeddedResource026() { return GetPaletteResource(StringDecoder.DecodeString(312510244)); }
    internal static byte[] LoadEmbeddedResource027() { return GetPaletteResource(StringDecoder.DecodeString(312510259)); }
    internal static byte[] LoadEmbeddedResource028() { return GetPaletteResource(StringDecoder.DecodeString(312510174)); }
    internal static byte[] LoadEmbeddedResource029() { return GetPaletteResource(StringDecoder.DecodeString(312510189)); }
    internal static byte[] LoadEmbeddedResource030() { return GetPaletteResource(StringDecoder.DecodeString(312510200)); }
    internal static byte[] LoadEmbeddedResource031() { return GetPaletteResource(StringDecoder.DecodeString(312510087)); }
    internal static byte[] LoadEmbeddedResource032() { return GetPaletteResource(StringDecoder.DecodeString(312510098)); }
    internal static byte[] LoadEmbeddedResource033() { return GetPaletteResource(StringDecoder.DecodeString(312510113)); }
    internal static byte[] LoadEmbeddedResource034() { return GetPaletteResource(StringDecoder.DecodeString(312510028)); }
    internal static byte[] LoadEmbeddedResource035() { return GetPaletteResource(StringDecoder.DecodeString(312510043)); }
    internal static byte[] LoadEmbeddedResource036() { return GetPaletteResource(StringDecoder.DecodeString(312510054)); }
    internal static byte[] LoadEmbeddedResource037() { return GetPaletteResource(StringDecoder.DecodeString(312510069)); }
    internal static byte[] LoadEmbeddedResource038() { return GetPaletteResource(StringDecoder.DecodeString(312509952)); }
    internal static byte[] LoadEmbeddedResource039() { return GetPaletteResource(StringDecoder.DecodeString(312509999)); }
    internal static byte[] LoadEmbeddedResource040() { return GetPaletteResource(StringDecoder.DecodeString(312510010)); }
    internal static byte[] LoadEmbeddedResource041() { return GetPaletteResource(StringDecoder.DecodeString(312510921)); }
    internal static byte[] LoadEmbeddedResource042() { return GetPaletteResource(StringDecoder.DecodeString(312510932)); }
    internal static byte[] LoadEmbeddedResource043() { return GetPaletteResource(StringDecoder.DecodeString(312510947)); }
    internal static byte[] LoadEmbeddedResource044() { return GetPaletteResource(StringDecoder.DecodeString(312510862)); }
    internal static byte[] LoadEmbeddedResource045() { return GetPaletteResource(StringDecoder.DecodeString(312510877)); }
    internal static byte[] LoadEmbeddedResource046() { return GetPaletteResource(StringDecoder.DecodeString(312510888)); }
    internal static byte[] LoadEmbeddedResource047() { return GetPaletteResource(StringDecoder.DecodeString(312510903)); }
    internal static byte[] LoadEmbeddedResource048() { return GetPaletteResource(StringDecoder.DecodeString(312510786)); }
    internal static byte[] LoadEmbeddedResource049() { return GetPaletteResource(StringDecoder.DecodeString(312510801)); }
    internal static byte[] LoadEmbeddedResource050() { return GetPaletteResource(StringDecoder.DecodeString(312510844)); }
    internal static byte[] LoadEmbeddedResource051() { return GetPaletteResource(StringDecoder.DecodeString(312510731)); }
    internal static byte[] LoadEmbeddedResource052() { return GetPaletteResource(StringDecoder.DecodeString(312510742)); }
    internal static byte[] LoadEmbeddedResource053() { return GetPaletteResource(StringDecoder.DecodeString(312510757)); }
    internal static byte[] LoadEmbeddedResource054() { return GetPaletteResource(StringDecoder.DecodeString(312510768)); }
    internal static byte[] LoadEmbeddedResource055() { return GetPaletteResource(StringDecoder.DecodeString(312510687)); }
    internal static byte[] LoadEmbeddedResource056() { return GetPaletteResource(StringDecoder.DecodeString(312510698)); }
    internal static byte[] LoadEmbeddedResource057() { return GetPaletteResource(StringDecoder.DecodeString(312510713)); }
    internal static byte[] LoadEmbeddedResource058() { return GetPaletteResource(StringDecoder.DecodeString(312510596)); }
    internal static byte[] LoadEmbeddedResource059() { return GetPaletteResource(StringDecoder.DecodeString(312510611)); }
    internal static byte[] LoadEmbeddedResource060() { return GetPaletteResource(StringDecoder.DecodeString(312510654)); }
    internal static byte[] LoadEmbeddedResource061() { return GetPaletteResource(StringDecoder.DecodeString(312510541)); }
    internal static byte[] LoadEmbeddedResource062() { return GetPaletteResource(StringDecoder.DecodeString(312510552)); }
    internal static byte[] LoadEmbeddedResource063() { return GetPaletteResource(StringDecoder.DecodeString(312510567)); }
    internal static byte[] LoadEmbeddedResource064() { return GetPaletteResource(StringDecoder.DecodeString(312510578)); }
    internal static byte[] LoadEmbeddedResource065() { return GetPaletteResource(StringDecoder.DecodeString(312510465)); }
    internal static byte[] LoadEmbeddedResource066() { return GetPaletteResource(StringDecoder.DecodeString(312510508)); }
    internal static byte[] LoadEmbeddedResource067() { return GetPaletteResource(StringDecoder.DecodeString(312510523)); }
    internal static byte[] LoadEmbeddedResource068() { return GetPaletteResource(StringDecoder.DecodeString(312511430)); }
    internal static byte[] LoadEmbeddedResource069() { return GetPaletteResource(StringDecoder.DecodeString(312511445)); }
    internal static byte[] LoadEmbeddedResource070() { return GetPaletteResource(StringDecoder.DecodeString(312511456)); }
    internal static byte[] LoadEmbeddedResource071() { return GetPaletteResource(StringDecoder.DecodeString(312511375)); }
    internal static byte[] LoadEmbeddedResource072() { return GetPaletteResource(StringDecoder.DecodeString(312511386)); }
    internal static byte[] LoadEmbeddedResource073() { return GetPaletteResource(StringDecoder.DecodeString(312511401)); }
    internal static byte[] LoadEmbeddedResource074() { return GetPaletteResource(StringDecoder.DecodeString(312511412)); }
    internal static byte[] LoadEmbeddedResource075() { return GetPaletteResource(StringDecoder.DecodeString(312511299)); }
    internal static byte[] LoadEmbeddedResource076() { return GetPaletteResource(StringDecoder.DecodeString(312511342)); }
    internal static byte[] LoadEmbeddedResource077() { return GetPaletteResource(StringDecoder.DecodeString(312511357)); }
    internal static byte[] LoadEmbeddedResource078() { return GetPaletteResource(StringDecoder.DecodeString(312511240)); }
    internal static byte[] LoadEmbeddedResource079() { return GetPaletteResource(StringDecoder.DecodeString(312511255)); }
    internal static byte[] LoadEmbeddedResource080() { return GetPaletteResource(StringDecoder.DecodeString(312511266)); }
    internal static byte[] LoadEmbeddedResource081() { return GetPaletteResource(StringDecoder.DecodeString(312511281)); }
    internal static byte[] LoadEmbeddedResource082() { return GetPaletteResource(StringDecoder.DecodeString(312511196)); }
    internal static byte[] LoadEmbeddedResource083() { return GetPaletteResource(StringDecoder.DecodeString(312511211)); }
    internal static byte[] LoadEmbeddedResource084() { return GetPaletteResource(StringDecoder.DecodeString(312511222)); }
    internal static byte[] LoadEmbeddedResource085() { return GetPaletteResource(StringDecoder.DecodeString(312511109)); }
    internal static byte[] LoadEmbeddedResource086() { return GetPaletteResource(StringDecoder.DecodeString(312511120)); }
    internal static byte[] LoadEmbeddedResource087() { return GetPaletteResource(StringDecoder.DecodeString(312511167)); }
    internal static byte[] LoadEmbeddedResource088() { return GetPaletteResource(StringDecoder.DecodeString(312511050)); }
    internal static byte[] LoadEmbeddedResource089() { return GetPaletteResource(StringDecoder.DecodeString(312511065)); }
    internal static byte[] LoadEmbeddedResource090() { return GetPaletteResource(StringDecoder.DecodeString(312511076)); }
    internal static byte[] LoadEmbeddedResource091() { return GetPaletteResource(StringDecoder.DecodeString(312511091)); }
    internal static byte[] LoadEmbeddedResource092() { return GetPaletteResource(StringDecoder.DecodeString(312511006)); }
    internal static byte[] LoadEmbeddedResource093() { return GetPaletteResource(StringDecoder.DecodeString(312511021)); }
    internal static byte[] LoadEmbeddedResource094() { return GetPaletteResource(StringDecoder.DecodeString(312511035)); }
    internal static byte[] LoadEmbeddedResource095() { return GetPaletteResource(StringDecoder.DecodeString(312511938)); }
    /// <summary>
    /// The 96 loaders differ only in the name they pass, so adding another means adding one more
    /// line of this form with its own name.
    /// </summary>
    internal static byte[] LoadEmbeddedResource096() { return GetPaletteResource(StringDecoder.DecodeString(312511981)); }

    /// <summary>
    /// Arrays already handed out stay usable after clearing. Only the next request for each name
    /// rereads its resource and stores a new array.
    /// </summary>
    public static void ClearCache()
    {
        lock (cachedPalettes)
        {
            cachedPalettes.Clear();
        }
    }

    /// <summary>
    /// Returns the cached bytes for a name, or reads the whole embedded resource, stores it and
    /// returns it. A failure leaves nothing cached, so the next call for that name tries again.
    /// </summary>
    private static byte[] GetPaletteResource(string paletteName)
    {
        // The whole load runs under the lock, so two threads asking for the same uncached name
        // cannot both read it. The second waits and then takes the cached copy.
        lock (cachedPalettes)
        {
            if (cachedPalettes.ContainsKey(paletteName)) { return cachedPalettes[paletteName]; }

            // GetExecutingAssembly returns the assembly containing this code, so the resources
            // must be embedded there for the lookup to succeed.
            Assembly asm = Assembly.GetExecutingAssembly();
            // The manifest name is built by formatting a fixed prefix together with the requested
            // name; the lookup is case-sensitive and must match the embedded name exactly.
            string path = String.Format(StringDecoder.DecodeString(312511988), StringDecoder.DecodeString(312511874), paletteName);

            using (Stream stream = asm.GetManifestResourceStream(path))
            {
                // GetManifestResourceStream returns null when no resource has that name. This is
                // turned into an exception whose message includes the requested name.
                if (stream == null) { throw new ArgumentNullException(String.Format(StringDecoder.DecodeString(312511816), paletteName)); }

                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // The whole stream is read in one call. The length is cast to int, so a
                    // resource must stay under 2 GB. BinaryReader.ReadBytes returns fewer bytes if
                    // the stream ends early.
                    byte[] paletteData = reader.ReadBytes((int)stream.Length);
                    // Add cannot hit a duplicate key here, because ContainsKey was checked under
                    // the same lock.
                    cachedPalettes.Add(paletteName, paletteData);

                    return paletteData;
                }
            }
        }
    }
}
