/// <summary>
/// Static settings read once at type initialization: three decoded strings, the last two from the
/// same argument, and two fixed lengths, 26 and 11.
/// </summary>
[TagAttribute]
internal sealed class Constants
    {
        public static readonly string signature = StringDecoder.DecodeString(312607308);
        public static readonly string separator = StringDecoder.DecodeString(312607342);
        public static readonly string alternateSeparator = StringDecoder.DecodeString(312607342);
        public static readonly int headerLength = 26;
        public static readonly int checkLength = 11;
    }
