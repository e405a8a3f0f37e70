/// <summary>
/// Defines twelve formats as static instances, each with a table-looked-up name and a code from 1
/// to 12, and maps each code to a shared codec. CreateCodec sorts the codes into three sets. Each
/// set is paired with one codec instance held by a nested class, so every binding for the same set
/// shares that instance.
/// </summary>
internal sealed class PixelFormat2 : ICipherParameters
{
    private string name;
    private int code;

    private PixelFormat2(string d, int e)
    {
        name = d;
        code = e;
    }

    public static PixelFormat2 Format1 = new PixelFormat2(StringTable2.Lookup(-2077813792), 1);
    public static PixelFormat2 Format2 = new PixelFormat2(StringTable2.Lookup(-2077814249), 2);
    public static PixelFormat2 Format3 = new PixelFormat2(StringTable2.Lookup(-2077814266), 3);
    public static PixelFormat2 Format4 = new PixelFormat2(StringTable2.Lookup(-2077814219), 4);
    public static PixelFormat2 Format5 = new PixelFormat2(StringTable2.Lookup(-2077814236), 5);
    public static PixelFormat2 Format6 = new PixelFormat2(StringTable2.Lookup(-2077814197), 6);
    public static PixelFormat2 Format7 = new PixelFormat2(StringTable2.Lookup(-2077814150), 7);
    public static PixelFormat2 Format8 = new PixelFormat2(StringTable2.Lookup(-2077814166), 8);
    public static PixelFormat2 Format9 = new PixelFormat2(StringTable2.Lookup(-2077814118), 9);
    public static PixelFormat2 Format10 = new PixelFormat2(StringTable2.Lookup(-2077814134), 10);
    public static PixelFormat2 Format11 = new PixelFormat2(StringTable2.Lookup(-2077814081), 11);
    public static PixelFormat2 Format12 = new PixelFormat2(StringTable2.Lookup(-2077814100), 12);

    public string GetName()
    {
        return name;
    }

    internal CodecBinding CreateCodec()
    {
        // Codes 1, 2, 7 and 10 use the scalar holder; 3, 4, 8 and 11 the packed one; 5, 6, 9 and
        // 12 the planar one. Every field above has a code in one of these cases, so null comes
        // only from a code outside 1 to 12. Each call returns a new binding.
        switch (code)
        {
            case 1:
            case 2:
            case 7:
            case 10:
                return new CodecBinding(code, ScalarCodecs.Instance);
            case 3:
            case 4:
            case 8:
            case 11:
                return new CodecBinding(code, PackedCodecs.Instance);
            case 5:
            case 6:
            case 9:
            case 12:
                return new CodecBinding(code, PlanarCodecs.Instance);
            default:
                return null;
        }
    }

    private sealed class ScalarCodecs
    {
        public ScalarCodecs() { }

        /// <summary>
        /// One instance per holder type, created with the holder's static fields and reused by
        /// every binding.
        /// </summary>
        internal static readonly CodecBase Instance = new ParameterSetProvider();
    }

    private sealed class PlanarCodecs
    {
        public PlanarCodecs() { }

        internal static readonly CodecBase Instance = new PlanarCodec();
    }

    private sealed class PackedCodecs
    {
        public PackedCodecs() { }

        internal static readonly CodecBase Instance = new LookupTableSet();
    }
}
