/*
 * Keeps a symbol table of font definitions backed by the shared FontRegistry. The static
 * constructor loads embedded fonts into the registry once, unless a lookup of one definition name
 * already finds an entry. Each instance then takes the registry's entries, and definitions added
 * or removed later go to that same registry.
 */
using System.Collections.Generic;
using System.Reflection;

internal sealed class ResourceRegistry2 : NamedSymbolTable
{
    static ResourceRegistry2()
    {
        if (LookupDefinition(ResourceStrings2.GetString(-923576596)) == null)
        {
            FontLibrary library = new FontLibrary();
            string[] resourceNames = new string[] { ResourceStrings2.GetString(-923526789),
                ResourceStrings2.GetString(-923558651), ResourceStrings2.GetString(-923521283),
                ResourceStrings2.GetString(-923526868) };
            int count = resourceNames.Length;
            int index = 0;
            while (index < count) {
                
                string resourceName = resourceNames[index];
                // Each resource name is built from a fixed prefix, the entry and a fixed suffix,
                // and the stream is copied into memory before its bytes go to the library.
                library.LoadBytes(RasterCodec2.CopyToMemory(Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream(ResourceStrings2.GetString(-923558636) + resourceName
                    + ResourceStrings2.GetString(-923312038))).ToArray());
                index = index + 1;
            }

            // All four resources are loaded before their fonts reach the registry in a single
            // call.
            FontRegistry.Instance.AddEntries(library.GetFonts());
        }
    }

    public ResourceRegistry2()
    {
        this.SetItemsByName(FontRegistry.Instance.GetEntries());
    }

    public void AddDefinitions(FontFace[] faces) {
        
        FontRegistry.Instance.AddEntries(BuildMap(faces));
    }

    public void SetDefinitions(FontFace[] faces) {
        
        // Passes the faces' map to RemoveEntries, so these faces are taken out rather than added.
        FontRegistry.Instance.RemoveEntries(BuildMap(faces));
    }

    internal static NameIndex LookupDefinition(string name) {
        
        return FontRegistry.Instance.FindEntry(name);
    }

    private static Dictionary<string, NameIndex> BuildMap(FontFace[] faces)
    {
        Dictionary<string, NameIndex> map;
        
        map = new Dictionary<string, NameIndex>();
        int count = faces.Length;
        int index = 0;
        while (index < count) {
            
            FontFace face = faces[index];
            // A later face with the same family name overwrites the earlier face's source.
            map[face.GetFamilyName()] = face.GetSource();
            index = index + 1;
        }

        return map;
    }
}
