internal sealed partial class DecodeContext {
    public ConfigStore Store;
    public SectionDecoder Decoder;
    private IMaskTable maskTable;
    private ListDefinitionTable listTable;
    private ColorSpaceInfo colorSpace;
    private ImageHeader header;
    private ResolutionInfo resolution;
    private IBinaryStream input;
    /// <summary>
    /// The collaborators are stored before Initialize runs, so Initialize can already use the
    /// stream, decoder and store.
    /// </summary>
    public DecodeContext(IBinaryStream stream, SectionDecoder decoder, ConfigStore store) {
        Store = store;
        input = stream;
        Decoder = decoder;
        Initialize();
    }
    /// <summary>
    /// Uses the platform line separator, so ToString output breaks lines the way the host
    /// environment does.
    /// </summary>
    public static readonly string NewLine = System.Environment.NewLine;
    public override string ToString() {
        // Starts with a fixed prefix, the color-space method name and an embedded-profile marker;
        // the enumerated color-space name is added only for ENUMERATED profiles, and an empty
        // string otherwise.
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable2.Lookup(-2076490994)).Append(colorSpace.GetMethodName()).Append(HasEmbeddedProfile() ? StringTable2.Lookup(-2076490960) : StringTable2.Lookup(-2076895500)).Append(GetProfileKind() == DecodeContext.ProfileKind.ENUMERATED ? colorSpace.GetEnumeratedName() : string.Empty);
        // Each optional part that is non-null goes on its own new line, indented under the same
        // label, in the order resolution, header, color space, mask table, list table.
        if (resolution != null) {
            builder.Append(NewLine).Append(Indent(StringTable2.Lookup(-2076683500), resolution.ToString()));
        }
        if (header != null) {
            builder.Append(NewLine).Append(Indent(StringTable2.Lookup(-2076683500), header.ToString()));
        }
        if (colorSpace != null) {
            builder.Append(NewLine).Append(Indent(StringTable2.Lookup(-2076683500), colorSpace.ToString()));
        }
        if (maskTable != null) {
            builder.Append(NewLine).Append(Indent(StringTable2.Lookup(-2076683500), maskTable.ToString()));
        }
        if (listTable != null) {
            builder.Append(NewLine).Append(Indent(StringTable2.Lookup(-2076683500), listTable.ToString()));
        }
        // The closing ']' is appended last, after every optional part.
        return builder.Append(']').ToString();
    }
    public enum ColorSpaceKind : int {
        sRGB = 0,
        GreyScale = 1,
        sYCC = 2,
        esRGB = 3,
        Illegal = 4,
        Unknown = 5,
    }
    public enum ProfileKind : int {
        ICC_PROFILED = 0,
        ENUMERATED = 1,
    }
}
