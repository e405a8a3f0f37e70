/// <summary>
/// Looks up compressor descriptors by their identifier.
/// </summary>
internal static class PresetTable
{
    /// <summary>
    /// Holds 35 descriptors in a fixed order: 4 Uncompressed, 20 Jpeg, 4 Jpeg2000, 2 JpegLs, one
    /// each of Rle, Deflate and Jpip, and 2 Mpeg. FindByUid scans the array from the start and
    /// returns the first match, so if two entries shared an identifier the earlier one would win.
    /// </summary>
    private static readonly CompressorDescriptor[] s_descriptors = new CompressorDescriptor[]
    {
        new CompressorDescriptor(StringDecoder.DecodeString(312610999), StringDecoder.DecodeString(312610911), CompressorKind.Uncompressed),
        new CompressorDescriptor(StringDecoder.DecodeString(312610916), StringDecoder.DecodeString(312610826), CompressorKind.Uncompressed),
        new CompressorDescriptor(StringDecoder.DecodeString(312610858), StringDecoder.DecodeString(312611791), CompressorKind.Uncompressed),
        new CompressorDescriptor(StringDecoder.DecodeString(312611812), StringDecoder.DecodeString(312611722), CompressorKind.Uncompressed),
        new CompressorDescriptor(StringDecoder.DecodeString(312611759), StringDecoder.DecodeString(312610911), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312611760), StringDecoder.DecodeString(312610911), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312611669), StringDecoder.DecodeString(312611702), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312611600), StringDecoder.DecodeString(312611637), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312611570), StringDecoder.DecodeString(312611479), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312611412), StringDecoder.DecodeString(312611449), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312611382), StringDecoder.DecodeString(312612315), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312612248), StringDecoder.DecodeString(312612285), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312612201), StringDecoder.DecodeString(312612106), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312612150), StringDecoder.DecodeString(312612059), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312611973), StringDecoder.DecodeString(312612006), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312611920), StringDecoder.DecodeString(312611957), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312611893), StringDecoder.DecodeString(312612822), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312612758), StringDecoder.DecodeString(312612795), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312612733), StringDecoder.DecodeString(312612638), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312612544), StringDecoder.DecodeString(312612581), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312612499), StringDecoder.DecodeString(312612532), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312612450), StringDecoder.DecodeString(312612359), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312613291), StringDecoder.DecodeString(312613196), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312613221), StringDecoder.DecodeString(312613126), CompressorKind.Jpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312613169), StringDecoder.DecodeString(312613074), CompressorKind.Jpeg2000),
        new CompressorDescriptor(StringDecoder.DecodeString(312612992), StringDecoder.DecodeString(312613029), CompressorKind.Jpeg2000),
        new CompressorDescriptor(StringDecoder.DecodeString(312612931), StringDecoder.DecodeString(312612964), CompressorKind.Jpeg2000),
        new CompressorDescriptor(StringDecoder.DecodeString(312612924), StringDecoder.DecodeString(312613825), CompressorKind.Jpeg2000),
        new CompressorDescriptor(StringDecoder.DecodeString(312613769), StringDecoder.DecodeString(312613802), CompressorKind.JpegLs),
        new CompressorDescriptor(StringDecoder.DecodeString(312613812), StringDecoder.DecodeString(312613721), CompressorKind.JpegLs),
        new CompressorDescriptor(StringDecoder.DecodeString(312613755), StringDecoder.DecodeString(312613633), CompressorKind.Rle),
        new CompressorDescriptor(StringDecoder.DecodeString(312613676), StringDecoder.DecodeString(312613680), CompressorKind.Deflate),
        new CompressorDescriptor(StringDecoder.DecodeString(312613614), StringDecoder.DecodeString(312613616), CompressorKind.Jpip),
        new CompressorDescriptor(StringDecoder.DecodeString(312613548), StringDecoder.DecodeString(312613454), CompressorKind.Mpeg),
        new CompressorDescriptor(StringDecoder.DecodeString(312613502), StringDecoder.DecodeString(312613376), CompressorKind.Mpeg),
    };

    /// <summary>
    /// Matching ignores the case and surrounding white space of the argument. A null uid throws
    /// NullReferenceException at the Trim call, and an unmatched uid yields a fallback rather than
    /// null.
    /// </summary>
    public static CompressorDescriptor FindByUid(string uid)
    {
        // ToUpper uses the current culture, and the same call is applied to each descriptor's Uid,
        // so both sides are upper-cased the same way.
        uid = uid.Trim().ToUpper();
        // The search is linear over all 35 entries and upper-cases each stored Uid again on every
        // call; nothing is cached.
        foreach (var descriptor in s_descriptors)
        {
            // The == operator compares the two upper-cased strings ordinally.
            if (descriptor.Uid.ToUpper() == uid)
            {
                return descriptor;
            }
        }

        // A new descriptor of kind CompressorKind.Unknown is built on each miss, so callers get
        // that kind instead of null, and two misses never return the same instance.
        return new CompressorDescriptor(StringDecoder.DecodeString(312700658), StringDecoder.DecodeString(312614338), CompressorKind.Unknown);
    }
}
