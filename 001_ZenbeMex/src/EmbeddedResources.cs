/// <summary>
/// Loads text resources embedded in this assembly and parses them into an entry array or a string
/// dictionary, both through ReadResourceText.
/// </summary>
internal static class EmbeddedResources {
    internal static DUs[] LoadEntries(string name) {
        PUt.d(name, YFP.O(-746354487));
        // A fixed suffix is appended to name, so callers pass the resource name without it.
        using (HFN reader = HFN.u3(ReadResourceText(name + YFP.O(-745766922)), default(wFN))) {
            return new oUs(reader.u()).c();
        }
    }

    internal static System.Collections.Generic.Dictionary<string, string> LoadDictionary() {
        string json = ReadResourceText(YFP.O(-746354523));
        GFN settings = new GFN();
        settings.a3(true);
        GFN options = settings;
        return WFN.k3<System.Collections.Generic.Dictionary<string, string>>(json, options);
    }

    private static string ReadResourceText(string name) {
        PUt.d(name, YFP.O(-746354544));
        using (System.IO.Stream stream = typeof(EmbeddedResources).Assembly.GetManifestResourceStream(YFP.O(-746354557) + name)) {
            // The lookup name is a fixed prefix plus name, and GetManifestResourceStream returns
            // null when nothing matches, which becomes an InvalidOperationException naming the
            // resource.
            if (stream == null) {
                throw new System.InvalidOperationException(YFP.O(-746354605) + name + YFP.O(-745830588));
            }

            System.IO.StreamReader reader = new System.IO.StreamReader(stream);
            try {
                return reader.ReadToEnd();
            }
            finally {
                ((System.IDisposable)reader).Dispose();
            }
        }
    }
}
