/// <summary>
/// Detects a legacy single-byte code page from the byte n-gram statistics of the data.
/// </summary>
internal class LegacyCodePageDetector : BaseFormatDetector
{
     /// <summary>
     /// N-gram table handed to the inherited akeq together with byteMap. The values are listed in
     /// ascending order and are read nowhere else in this class. The field is static, so every
     /// detector instance shares the same array.
     /// </summary>
     private static int[] ngrams = {2155040, 2155246, 2155758, 2156512, 2156576, 2157280, 2157294, 
         2158048, 2158053, 2158305, 2158574, 2158576, 2158816, 2159086, 2159090, 
         2159342, 2160626, 2162162, 14740968, 14742268, 14937632, 15068156, 15068648, 
         15069682, 15069728, 15212783, 15263008, 15263776, 15269664, 15459821, 
         15460384, 15465709, 15589408, 15590688, 15591653, 15591679, 15592992, 
         15593186, 15605986, 15605999, 15606001, 15655456, 15655648, 15655918, 
         15657248, 15657980, 15658016, 15659506, 15724267, 15724773, 15724776, 
         15724782, 15786210, 15787492, 15856352, 15856354, 15856360, 15859488, 
         15918571, 15920672, 15920880, 15924256, 16249582, 16512288};

     /// <summary>
     /// Byte translation table passed to akeq alongside ngrams. Like ngrams, it is a static array
     /// shared by all instances and is read only through akeq in Detect. Any edit therefore changes
     /// the outcome of every detection this class makes.
     /// </summary>
     private static byte[] byteMap = {
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) 0x00, 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) 'a', (byte) 'b', (byte) 'c', 
                    (byte) 'd', (byte) 'e', (byte) 'f', (byte) 'g', 
                    (byte) 'h', (byte) 'i', (byte) 'j', (byte) 'k', 
                    (byte) 'l', (byte) 'm', (byte) 'n', (byte) 'o', 
                    (byte) 'p', (byte) 'q', (byte) 'r', (byte) 's', 
                    (byte) 't', (byte) 'u', (byte) 'v', (byte) 'w', 
                    (byte) 'x', (byte) 'y', (byte) 'z', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) 'a', (byte) 'b', (byte) 'c', 
                    (byte) 'd', (byte) 'e', (byte) 'f', (byte) 'g', 
                    (byte) 'h', (byte) 'i', (byte) 'j', (byte) 'k', 
                    (byte) 'l', (byte) 'm', (byte) 'n', (byte) 'o', 
                    (byte) 'p', (byte) 'q', (byte) 'r', (byte) 's', 
                    (byte) 't', (byte) 'u', (byte) 'v', (byte) 'w', 
                    (byte) 'x', (byte) 'y', (byte) 'z', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) 0x90, 0x83, (byte) ' ', 0x83, (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 0x9a, (byte) ' ', 0x9c, 0x9d, 
                    0x9e, 0x9f, 0x90, (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', (byte) ' ', 0x9a, (byte) ' ', 
                    0x9c, 0x9d, 0x9e, 0x9f, (byte) ' ', 0xa2, 0xa2, 0xbc, (byte) ' ', 
                    0xb4, (byte) ' ', (byte) ' ', 0xb8, (byte) ' ', 0xba, (byte) ' ', 
                    (byte) ' ', (byte) ' ', (byte) ' ', 0xbf, (byte) ' ', (byte) ' ', 
                    0xb3, 0xb3, 0xb4, 0xb5, (byte) ' ', (byte) ' ', 0xb8, (byte) ' ', 
                    0xba, (byte) ' ', 0xbc, 0xbe, 0xbe, 0xbf, 0xe0, 0xe1, 0xe2, 0xe3, 
                    0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xeb, 0xec, 0xed, 0xee, 
                    0xef, 0xf0, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 
                    0xfa, 0xfb, 0xfc, 0xfd, 0xfe, 0xff, 0xe0, 0xe1, 0xe2, 0xe3, 0xe4, 
                    0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xeb, 0xec, 0xed, 0xee, 0xef, 
                    0xf0, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa, 
                    0xfb, 0xfc, 0xfd, 0xfe, 0xff
                };

    /// <summary>
    /// The name comes from StringTable under a fixed key rather than being held as a literal in
    /// this class.
    /// </summary>
    public override string FormatName()
    {
        return StringTable.cgza(1247039269);
    }

    /// <summary>
    /// The extension is also fetched from StringTable, and it pairs with FormatName for the same
    /// detected format.
    /// </summary>
    public override string FormatExtension()
    {
        return StringTable.cgza(1247039468);
    }


    #region Public methods

    /// <summary>
    /// All scoring is delegated to akeq in the base class; this override only supplies the two
    /// tables and wraps the outcome.
    /// </summary>
    public override DetectionResult2 Detect(CodeInput data)
    {
        // akeq combines the input with this class's n-gram and byte tables into a single integer.
        int result = akeq(data, ngrams, byteMap);
        // A result of 0 means no match and yields null. Any other value, positive or negative, is
        // stored in the DetectionResult2 together with this detector as its source.
        return result == 0 ? null : new DetectionResult2(this, result);
    }
    #endregion
}
