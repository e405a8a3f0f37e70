/// <summary>
/// Holds shared NamedValue instances, each built from text returned by StringDecoder for a fixed
/// number, together with a group of public static integer and boolean settings, and lets callers
/// attach a Label to any instance. All these static fields are mutable and are initialized in
/// declaration order on first use of the type, so Preset31 to Preset36 are created after the
/// integer and boolean fields.
/// </summary>
internal sealed class NamedValue : AttributedTextIterator
{
    /// <summary>
    /// Starts empty rather than null on every instance, presets included; nothing in this class
    /// assigns it afterwards.
    /// </summary>
    public string Label = string.Empty;

    /// <summary>
    /// The parameterless constructor is private, so code outside this class can create instances
    /// only from text.
    /// </summary>
    private NamedValue()
    {
    }

    /// <summary>
    /// The text is handed unchanged to the AttributedTextIterator base constructor.
    /// </summary>
    public NamedValue(string text) : base(text)
    {
    }

    /// <summary>
    /// These initializers run when the type is first used; if decoding throws, the exception
    /// surfaces as a TypeInitializationException and the type stays unusable.
    /// </summary>
    public static NamedValue Preset01 = new NamedValue(StringDecoder.DecodeString(313133810));
    public static NamedValue Preset02 = new NamedValue(StringDecoder.DecodeString(312641457));
    public static NamedValue Preset03 = new NamedValue(StringDecoder.DecodeString(312715048));
    public static NamedValue Preset04 = new NamedValue(StringDecoder.DecodeString(313133727));
    public static NamedValue Preset05 = new NamedValue(StringDecoder.DecodeString(313133729));
    public static NamedValue Preset06 = new NamedValue(StringDecoder.DecodeString(313133640));
    public static NamedValue Preset07 = new NamedValue(StringDecoder.DecodeString(313133223));
    public static NamedValue Preset08 = new NamedValue(StringDecoder.DecodeString(313133244));
    public static NamedValue Preset09 = new NamedValue(StringDecoder.DecodeString(313133108));
    public static NamedValue Preset10 = new NamedValue(StringDecoder.DecodeString(313133799));
    public static NamedValue Preset11 = new NamedValue(StringDecoder.DecodeString(313133950));
    public static NamedValue Preset12 = new NamedValue(StringDecoder.DecodeString(313133654));
    public static NamedValue Preset13 = new NamedValue(StringDecoder.DecodeString(313134023));
    public static NamedValue Preset14 = new NamedValue(StringDecoder.DecodeString(313133669));
    public static NamedValue Preset15 = new NamedValue(StringDecoder.DecodeString(313132748));
    public static NamedValue Preset16 = new NamedValue(StringDecoder.DecodeString(313133576));
    public static NamedValue Preset17 = new NamedValue(StringDecoder.DecodeString(313133593));
    public static NamedValue Preset18 = new NamedValue(StringDecoder.DecodeString(313133887));
    public static NamedValue Preset19 = new NamedValue(StringDecoder.DecodeString(313133768));
    public static NamedValue Preset20 = new NamedValue(StringDecoder.DecodeString(313133786));
    public static NamedValue Preset21 = new NamedValue(StringDecoder.DecodeString(313133854));
    public static NamedValue Preset22 = new NamedValue(StringDecoder.DecodeString(313133896));
    public static NamedValue Preset23 = new NamedValue(StringDecoder.DecodeString(313133605));
    public static NamedValue Preset24 = new NamedValue(StringDecoder.DecodeString(313133937));
    public static NamedValue Preset25 = new NamedValue(StringDecoder.DecodeString(313134541));
    public static NamedValue Preset26 = new NamedValue(StringDecoder.DecodeString(313134554));
    public static NamedValue Preset27 = new NamedValue(StringDecoder.DecodeString(313133081));
    public static NamedValue Preset28 = new NamedValue(StringDecoder.DecodeString(313134568));
    public static NamedValue Preset29 = new NamedValue(StringDecoder.DecodeString(313134576));
    public static NamedValue Preset30 = new NamedValue(StringDecoder.DecodeString(313134075));
    /// <summary>
    /// These are plain public static fields without readonly, so any code can reassign them and
    /// every later reader sees the change.
    /// </summary>
    public static int ModeOne = 1;
    public static int ModeTwo = 2;
    public static int ModeThree = 3;
    public static int SubModeOne = 1;
    public static int SubModeTwo = 2;
    /// <summary>
    /// Both boolean flags start false, and the index fields start at 0, 1, 16 and 0 in declaration
    /// order; nothing here keeps them within any range.
    /// </summary>
    public static bool IsEnabled = false;
    public static int BaseIndex = 0;
    public static int StartIndex = 1;
    public static int MaxCount = 16;
    public static int DefaultIndex = 0;
    public static bool IsLocked = false;
    public static NamedValue Preset31 = new NamedValue(StringDecoder.DecodeString(313133237));
    public static NamedValue Preset32 = new NamedValue(StringDecoder.DecodeString(313134464));
    public static NamedValue Preset33 = new NamedValue(StringDecoder.DecodeString(313134010));
    public static NamedValue Preset34 = new NamedValue(StringDecoder.DecodeString(313133962));
    public static NamedValue Preset35 = new NamedValue(StringDecoder.DecodeString(313133975));
    public static NamedValue Preset36 = new NamedValue(StringDecoder.DecodeString(313134511));
}
