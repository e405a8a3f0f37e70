/*
 * Loads records from a text resource embedded in this assembly. A looked-up suffix is added to the
 * given name, then a looked-up prefix forms the manifest resource name. The text is read whole,
 * parsed by PackageReader2 and deserialized into an ISymbolResolver array.
 */
using System;
using System.IO;

internal static class ResourceLoader
{
    internal static ISymbolResolver[] LoadRecords(string name)
    {
        StringExtensions.RequireNonBlank(name, StringTable2.Lookup(-2077088757));
        // The reader is disposed only after deserialization completes, because Deserialize
        // consumes what reader.Read returns.
        using (PackageReader2 reader = PackageReader2.Read(ReadResourceText(name + StringTable2.Lookup(-2077084038)), default(ReadOptions)))
        {
            return new RecordDeserializer(reader.Read()).Deserialize();
        }
    }

    private static string ReadResourceText(string name)
    {
        StringExtensions.RequireNonBlank(name, StringTable2.Lookup(-2077088724));
        using (System.IO.Stream stream = typeof(ResourceLoader).Assembly.GetManifestResourceStream(StringTable2.Lookup(-2077088687) + name))
        {
            // GetManifestResourceStream returns null for an unknown name, so the failure is
            // reported here with the requested name.
            if (stream == null)
            {
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077088671) + name + StringTable2.Lookup(-2076844885));
            }

            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
