internal sealed partial class EncodingFactory {
    public EncodingFactory() {
    }
    /// <summary>
    /// The charset decides the code-page kind, and the descriptor text is only consulted for
    /// Default or Detect; the fallback kind is always Default.
    /// </summary>
    internal static EncodingInfo CreateEncoding(Descriptor descriptor, CharsetKind charset) {
        return new EncodingInfo(GetCodePageKind(descriptor.GetText(), charset), CodePageKind.Default);
    }
    internal static EncodingInfo CreateEncodingInfo(NamedItemCollection items, DocumentLoader loader, CharsetKind charset, System.Collections.Generic.Dictionary<int, string> codePages) {
        // A missing entry leaves the name empty, and a present entry must be a BomString or the
        // cast throws.
        string name = items.Items().ContainsKey(StringTable2.Lookup(-2077024351)) ? ((BomString)items.Items()[StringTable2.Lookup(-2077024351)]).GetText() : string.Empty;
        CodePageKind kind = GetCodePageKind(name, charset);
        System.Collections.Generic.Dictionary<int, string> overrides = CollectOverrides(items, loader);
        // The supplied code-page table wins only when it is non-empty and no name was found; the
        // overrides are passed in both cases.
        if (codePages == null || codePages.Count <= 0 || name != string.Empty) {
            return new EncodingInfo(kind, CodePageKind.Default, overrides);
        }

        return new EncodingInfo((System.Collections.Generic.IReadOnlyDictionary<int, string>)codePages, CodePageKind.Default, overrides);
    }
    private static CodePageKind GetCodePageKind(string name, CharsetKind charset) {
        switch (charset) {
            case CharsetKind.Unicode:
                return CodePageKind.Unicode;
            case CharsetKind.Utf8:
                return CodePageKind.Utf8;
            case CharsetKind.Ansi:
                return CodePageKind.Ansi;
            case CharsetKind.Default:
            case CharsetKind.Detect:
                return GetCodePageKind(name);
            default:
                // An unlisted charset value throws ArgumentOutOfRangeException.
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077024298));
        }
    }
    /// <summary>
    /// Two fixed names give Pc and one gives Mac; any other name, including the empty one, falls
    /// back to Ansi.
    /// </summary>
    private static CodePageKind GetCodePageKind(string name) {
        if (name == StringTable2.Lookup(-2077024317) || name == StringTable2.Lookup(-2077024268)) {
            return CodePageKind.Pc;
        }

        if (name == StringTable2.Lookup(-2077024740)) {
            return CodePageKind.Mac;
        }

        return CodePageKind.Ansi;
    }
}
