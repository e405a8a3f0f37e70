/// <summary>
/// Holds a fixed set of shared style values that the rest of the renderer reads by field name. The
/// outer class has one decoded name. The nested class holds numeric lengths, several hundred
/// decoded keyword tokens and colour formulas. Nothing is computed on demand: the runtime's static
/// initialisation fills every field once, and every reader afterwards gets the same instance. The
/// outer and nested classes initialise separately, so reading Name does not pay for building the
/// nested values. Inside the nested class, initialisers run top to bottom: lengths first, then
/// keywords, then colours, with one keyword last.
/// </summary>
internal static class ValueCatalog
{
    /// <summary>
    /// Decoded when the outer class initialises, which does not initialise StandardProperties. If
    /// StringDecoder.DecodeString throws here, ValueCatalog stays unusable and every later access
    /// rethrows a TypeInitializationException.
    /// </summary>
    public static readonly string Name = StringDecoder.DecodeString(312673428);

    /// <summary>
    /// One compiler-generated type initialiser assigns every field below, in declaration order.
    /// There is no explicit static constructor, so the runtime may run it at or before first
    /// access. It runs once even when several threads race, and the other threads wait until it
    /// finishes. An exception from any decoder or factory call aborts the whole initialiser. After
    /// that, every access to any StandardProperties field throws TypeInitializationException, not
    /// just access to the failing entry.
    /// </summary>
    internal static class StandardProperties
    {
        /// <summary>
        /// A single instance shared by every reader for the life of the process. readonly only
        /// stops this field from being reassigned. Any state the object itself exposes is shared,
        /// so a change made through one caller is seen by all others.
        /// </summary>
        public static readonly ReadOnlyTextSetting ReadOnlySetting = new ReadOnlyTextSetting();

        /// <summary>
        /// LengthValue.Create takes a float magnitude and an integer unit code. Code 1 is used by
        /// the plain series from Value0 to Value900. Value0 here and Value0Unit2 further down both
        /// carry magnitude 0 but were given different codes, so they are distinct values and cannot
        /// stand in for each other.
        /// </summary>
        public static readonly LengthValue Value0 = LengthValue.Create(0f, 1);

        /// <summary>
        /// Magnitude 1 with code 1. Value1Unit30 and Value1Unit3 further down share this magnitude
        /// but not the code, so code that matches only on magnitude would treat all three alike.
        /// </summary>
        public static readonly LengthValue Value1 = LengthValue.Create(1f, 1);

        /// <summary>
        /// Value2 and Value8 are the only small whole numbers in the series besides 0 and 1. The
        /// field name carries the magnitude but never the unit code, so the code must be read from
        /// the Create call itself.
        /// </summary>
        public static readonly LengthValue Value2 = LengthValue.Create(2f, 1);

        public static readonly LengthValue Value8 = LengthValue.Create(8f, 1);

        /// <summary>
        /// Value50 and Value80 fill the range below 100. Each Create call depends only on its own
        /// two literals, so none of these entries can affect another's value.
        /// </summary>
        public static readonly LengthValue Value50 = LengthValue.Create(50f, 1);

        public static readonly LengthValue Value80 = LengthValue.Create(80f, 1);

        /// <summary>
        /// Declared out of numeric order, between 80 and 100. Declaration position decides only
        /// when the field is assigned, not its value, so moving it changes nothing a reader sees.
        /// Its magnitude 255 matches the top of the colour component range used further down, but
        /// nothing in the code links the two.
        /// </summary>
        public static readonly LengthValue Value255 = LengthValue.Create(255f, 1);

        /// <summary>
        /// Starts the hundreds run, which continues to Value900 with 120 and 180 inserted between
        /// 100 and 200. Every entry in the run uses unit code 1.
        /// </summary>
        public static readonly LengthValue Value100 = LengthValue.Create(100f, 1);

        /// <summary>
        /// Magnitude 120 with code 1, one of the two entries that break the step of 100.
        /// </summary>
        public static readonly LengthValue Value120 = LengthValue.Create(120f, 1);

        /// <summary>
        /// Magnitude 180 with code 1, the other entry that breaks the step of 100 before Value200
        /// resumes it.
        /// </summary>
        public static readonly LengthValue Value180 = LengthValue.Create(180f, 1);

        public static readonly LengthValue Value200 = LengthValue.Create(200f, 1);

        public static readonly LengthValue Value300 = LengthValue.Create(300f, 1);

        public static readonly LengthValue Value400 = LengthValue.Create(400f, 1);

        /// <summary>
        /// The run from Value300 to Value900 has one field per hundred with no gaps, each created
        /// independently with code 1.
        /// </summary>
        public static readonly LengthValue Value500 = LengthValue.Create(500f, 1);

        public static readonly LengthValue Value600 = LengthValue.Create(600f, 1);

        public static readonly LengthValue Value700 = LengthValue.Create(700f, 1);

        public static readonly LengthValue Value800 = LengthValue.Create(800f, 1);

        /// <summary>
        /// Largest magnitude in the catalog, closing the hundreds run. A value beyond 900 needs its
        /// own field, because no field here is derived from another.
        /// </summary>
        public static readonly LengthValue Value900 = LengthValue.Create(900f, 1);

        /// <summary>
        /// First of the code 2 group, which holds only the magnitudes 0, 50 and 100. The Unit2
        /// suffix is the only part of the name that tells these apart from Value0, Value50 and
        /// Value100.
        /// </summary>
        public static readonly LengthValue Value0Unit2 = LengthValue.Create(0f, 2);

        /// <summary>
        /// Magnitude 50 with code 2. It pairs with Value50 above, which has the same magnitude and
        /// code 1.
        /// </summary>
        public static readonly LengthValue Value50Unit2 = LengthValue.Create(50f, 2);

        /// <summary>
        /// Same magnitude as Value100 but code 2. A comparison that looks only at magnitude would
        /// call them equal, while Create received different codes for them.
        /// </summary>
        public static readonly LengthValue Value100Unit2 = LengthValue.Create(100f, 2);

        /// <summary>
        /// Zero with code 11, the only entry that uses this code. This is the third zero in the
        /// catalog, after Value0 and Value0Unit2.
        /// </summary>
        public static readonly LengthValue Value0Unit11 = LengthValue.Create(0f, 11);

        /// <summary>
        /// Magnitude 1 with code 30, the highest unit code used anywhere here.
        /// </summary>
        public static readonly LengthValue Value1Unit30 = LengthValue.Create(1f, 30);

        /// <summary>
        /// Magnitude 1 with code 3. It is declared after the code 30 entry, so the length fields
        /// are not sorted by code either.
        /// </summary>
        public static readonly LengthValue Value1Unit3 = LengthValue.Create(1f, 3);

        /// <summary>
        /// Keyword fields start here. Each one passes an integer to StringDecoder.DecodeString
        /// while the type initialises, then wraps the returned text with TextToken.CreateAlternate.
        /// Decoding therefore happens exactly once per field, and every later read returns the
        /// stored token without decoding again.
        /// </summary>
        public static readonly TextToken Keyword001 = TextToken.CreateAlternate(StringDecoder.DecodeString(312692183));

        /// <summary>
        /// The field number and the decoder argument are unrelated. Keyword001 and Keyword002 use
        /// arguments 2853 apart, while many neighbours differ by only a few units. An argument must
        /// be copied exactly and never derived from the field's position.
        /// </summary>
        public static readonly TextToken Keyword002 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695036));

        /// <summary>
        /// The argument is the only input that differs between keyword fields. Two entries whose
        /// arguments look close are no more related than two whose arguments are far apart.
        /// </summary>
        public static readonly TextToken Keyword003 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695025));

        public static readonly TextToken Keyword004 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694298));

        public static readonly TextToken Keyword005 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695084));

        /// <summary>
        /// Which token a caller gets depends only on the argument. Renaming or renumbering a field
        /// changes nothing at run time, but it breaks every caller that refers to the field by
        /// name.
        /// </summary>
        public static readonly TextToken Keyword006 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695121));

        public static readonly TextToken Keyword007 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694917));

        public static readonly TextToken Keyword008 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694933));

        public static readonly TextToken Keyword009 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694368));

        public static readonly TextToken Keyword010 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694948));

        /// <summary>
        /// Decoding runs inside the type initialiser. Anything StringDecoder.DecodeString or
        /// TextToken.CreateAlternate calls must not read StandardProperties fields declared further
        /// down, because those fields would still be null at that moment.
        /// </summary>
        public static readonly TextToken Keyword011 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694427));

        public static readonly TextToken Keyword012 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694962));

        public static readonly TextToken Keyword013 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694391));

        public static readonly TextToken Keyword014 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694849));

        public static readonly TextToken Keyword015 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694865));

        /// <summary>
        /// 312700226 breaks the run of 31269xxxx arguments around it. Jumps like this occur
        /// throughout the list, and nothing in this class depends on the order of the arguments.
        /// </summary>
        public static readonly TextToken Keyword016 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700226));

        public static readonly TextToken Keyword017 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694910));

        public static readonly TextToken Keyword018 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694798));

        public static readonly TextToken Keyword019 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699292));

        public static readonly TextToken Keyword020 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699274));

        /// <summary>
        /// Every keyword goes through the same CreateAlternate call. All tokens are therefore built
        /// the same way and differ only in the decoded text they wrap.
        /// </summary>
        public static readonly TextToken Keyword021 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694283));

        public static readonly TextToken Keyword022 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694818));

        public static readonly TextToken Keyword023 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694840));

        public static readonly TextToken Keyword024 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694361));

        public static readonly TextToken Keyword025 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694383));

        public static readonly TextToken Keyword026 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694343));

        /// <summary>
        /// Several hundred decode and create calls run back to back on first use of
        /// StandardProperties. The first read of any field, even a colour or a length, pays for all
        /// of them.
        /// </summary>
        public static readonly TextToken Keyword027 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695798));

        public static readonly TextToken Keyword028 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695691));

        public static readonly TextToken Keyword029 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695711));

        public static readonly TextToken Keyword030 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696391));

        public static readonly TextToken Keyword031 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695552));

        public static readonly TextToken Keyword032 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694573));

        /// <summary>
        /// No call here is wrapped in error handling. A failure while decoding this or any other
        /// argument surfaces as TypeInitializationException wherever code first touched
        /// StandardProperties, with the underlying exception in its InnerException.
        /// </summary>
        public static readonly TextToken Keyword033 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695564));

        public static readonly TextToken Keyword034 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695238));

        public static readonly TextToken Keyword035 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695256));

        public static readonly TextToken Keyword036 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695277));

        public static readonly TextToken Keyword037 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695290));

        public static readonly TextToken Keyword038 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695172));

        /// <summary>
        /// Each field is assigned once and never reassigned, so a reference comparison against it
        /// succeeds for tokens taken from this field. Whether a token built elsewhere from the same
        /// text is the same instance depends on CreateAlternate.
        /// </summary>
        public static readonly TextToken Keyword039 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695186));

        public static readonly TextToken Keyword040 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695221));

        public static readonly TextToken Keyword041 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695104));

        public static readonly TextToken Keyword042 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694289));

        public static readonly TextToken Keyword043 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694335));

        public static readonly TextToken Keyword044 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695203));

        public static readonly TextToken Keyword045 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703111));

        public static readonly TextToken Keyword046 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703125));

        public static readonly TextToken Keyword047 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696568));

        /// <summary>
        /// The decoded string goes straight into CreateAlternate with no check at this level. What
        /// an unexpected decoder result turns into is decided entirely inside CreateAlternate.
        /// </summary>
        public static readonly TextToken Keyword048 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696460));

        public static readonly TextToken Keyword049 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696448));

        public static readonly TextToken Keyword050 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696468));

        public static readonly TextToken Keyword051 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696489));

        public static readonly TextToken Keyword052 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694644));

        public static readonly TextToken Keyword053 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694535));

        public static readonly TextToken Keyword054 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694553));

        public static readonly TextToken Keyword055 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694590));

        public static readonly TextToken Keyword056 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694578));

        public static readonly TextToken Keyword057 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694468));

        public static readonly TextToken Keyword058 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694487));

        /// <summary>
        /// Static fields stay reachable for as long as the type is loaded. Every token created here
        /// is kept alive for the life of the process, whether or not any caller ever reads it.
        /// </summary>
        public static readonly TextToken Keyword059 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699744));

        public static readonly TextToken Keyword060 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699758));

        public static readonly TextToken Keyword061 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699012));

        public static readonly TextToken Keyword062 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699032));

        public static readonly TextToken Keyword063 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699054));

        public static readonly TextToken Keyword064 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699045));

        /// <summary>
        /// The outer class is internal, so these public fields are visible only inside the same
        /// assembly despite their modifier.
        /// </summary>
        public static readonly TextToken Keyword065 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701345));

        public static readonly TextToken Keyword066 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701362));

        public static readonly TextToken Keyword067 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701257));

        public static readonly TextToken Keyword068 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701276));

        public static readonly TextToken Keyword069 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700363));

        public static readonly TextToken Keyword070 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698466));

        public static readonly TextToken Keyword071 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698489));

        public static readonly TextToken Keyword072 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700380));

        public static readonly TextToken Keyword073 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700369));

        public static readonly TextToken Keyword074 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700386));

        /// <summary>
        /// Keyword numbers run without gaps from 001. Inserting an entry in the middle means
        /// renumbering every later field and its callers, or giving the new field a name outside
        /// the series.
        /// </summary>
        public static readonly TextToken Keyword075 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699591));

        public static readonly TextToken Keyword076 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699608));

        public static readonly TextToken Keyword077 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699631));

        public static readonly TextToken Keyword078 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699616));

        public static readonly TextToken Keyword079 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703143));

        public static readonly TextToken Keyword080 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697430));

        public static readonly TextToken Keyword081 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700407));

        public static readonly TextToken Keyword082 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700297));

        public static readonly TextToken Keyword083 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700316));

        public static readonly TextToken Keyword084 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700305));

        public static readonly TextToken Keyword085 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700327));

        /// <summary>
        /// The argument 312695487 differs by one from Keyword191's 312695488, yet the two are
        /// separate entries with separate tokens. Argument proximity implies no shared text.
        /// </summary>
        public static readonly TextToken Keyword086 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695487));

        public static readonly TextToken Keyword087 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701327));

        public static readonly TextToken Keyword088 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701342));

        public static readonly TextToken Keyword089 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699062));

        public static readonly TextToken Keyword090 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698323));

        public static readonly TextToken Keyword091 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697102));

        public static readonly TextToken Keyword092 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697118));

        public static readonly TextToken Keyword093 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697129));

        public static readonly TextToken Keyword094 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697144));

        public static readonly TextToken Keyword095 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697024));

        public static readonly TextToken Keyword096 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697044));

        public static readonly TextToken Keyword097 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697060));

        public static readonly TextToken Keyword098 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703162));

        public static readonly TextToken Keyword099 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703051));

        public static readonly TextToken Keyword100 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699765));

        public static readonly TextToken Keyword101 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699652));

        public static readonly TextToken Keyword102 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699671));

        /// <summary>
        /// Reordering keywords among themselves changes no value, because each initialiser reads
        /// only its own literal. Order matters only to code that runs during initialisation and
        /// reads these fields.
        /// </summary>
        public static readonly TextToken Keyword103 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694801));

        public static readonly TextToken Keyword104 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695716));

        public static readonly TextToken Keyword105 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695699));

        public static readonly TextToken Keyword106 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695672));

        public static readonly TextToken Keyword107 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695737));

        public static readonly TextToken Keyword108 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695626));

        public static readonly TextToken Keyword109 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695652));

        public static readonly TextToken Keyword110 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695647));

        public static readonly TextToken Keyword111 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695635));

        public static readonly TextToken Keyword112 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695764));

        public static readonly TextToken Keyword113 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695783));

        public static readonly TextToken Keyword114 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698990));

        public static readonly TextToken Keyword115 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698975));

        public static readonly TextToken Keyword116 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698956));

        public static readonly TextToken Keyword117 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696129));

        public static readonly TextToken Keyword118 = TextToken.CreateAlternate(StringDecoder.DecodeString(312692949));

        public static readonly TextToken Keyword119 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696145));

        public static readonly TextToken Keyword120 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696163));

        public static readonly TextToken Keyword121 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696182));

        public static readonly TextToken Keyword122 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696073));

        public static readonly TextToken Keyword123 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696089));

        public static readonly TextToken Keyword124 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696105));

        public static readonly TextToken Keyword125 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696120));

        public static readonly TextToken Keyword126 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696008));

        public static readonly TextToken Keyword127 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696024));

        public static readonly TextToken Keyword128 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696043));

        public static readonly TextToken Keyword129 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696058));

        public static readonly TextToken Keyword130 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696049));

        /// <summary>
        /// Removing a field is caught at compile time by every caller that names it. Changing only
        /// its argument still compiles, and it changes the token every reader gets.
        /// </summary>
        public static readonly TextToken Keyword131 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695959));

        public static readonly TextToken Keyword132 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695940));

        public static readonly TextToken Keyword133 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695884));

        public static readonly TextToken Keyword134 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695873));

        public static readonly TextToken Keyword135 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695893));

        public static readonly TextToken Keyword136 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695920));

        public static readonly TextToken Keyword137 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695909));

        public static readonly TextToken Keyword138 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695831));

        public static readonly TextToken Keyword139 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695851));

        public static readonly TextToken Keyword140 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695862));

        public static readonly TextToken Keyword141 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696768));

        public static readonly TextToken Keyword142 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696809));

        public static readonly TextToken Keyword143 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696718));

        public static readonly TextToken Keyword144 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696734));

        public static readonly TextToken Keyword145 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696743));

        public static readonly TextToken Keyword146 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696754));

        public static readonly TextToken Keyword147 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696643));

        public static readonly TextToken Keyword148 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694978));

        public static readonly TextToken Keyword149 = TextToken.CreateAlternate(StringDecoder.DecodeString(312694815));

        public static readonly TextToken Keyword150 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695968));

        public static readonly TextToken Keyword151 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695990));

        public static readonly TextToken Keyword152 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698190));

        public static readonly TextToken Keyword153 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698178));

        public static readonly TextToken Keyword154 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701209));

        public static readonly TextToken Keyword155 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701193));

        /// <summary>
        /// const allows only primitive, string, enum or null values. A constructed token therefore
        /// has to live in a static readonly field so that one instance can be shared.
        /// </summary>
        public static readonly TextToken Keyword156 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696496));

        public static readonly TextToken Keyword157 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696509));

        public static readonly TextToken Keyword158 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703070));

        public static readonly TextToken Keyword159 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697998));

        public static readonly TextToken Keyword160 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697987));

        public static readonly TextToken Keyword161 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698005));

        public static readonly TextToken Keyword162 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698024));

        public static readonly TextToken Keyword163 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698045));

        public static readonly TextToken Keyword164 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697934));

        public static readonly TextToken Keyword165 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697920));

        public static readonly TextToken Keyword166 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697959));

        public static readonly TextToken Keyword167 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697973));

        public static readonly TextToken Keyword168 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697859));

        public static readonly TextToken Keyword169 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697873));

        public static readonly TextToken Keyword170 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697919));

        public static readonly TextToken Keyword171 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698829));

        public static readonly TextToken Keyword172 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698844));

        public static readonly TextToken Keyword173 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698863));

        public static readonly TextToken Keyword174 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698877));

        public static readonly TextToken Keyword175 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701356));

        public static readonly TextToken Keyword176 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701265));

        public static readonly TextToken Keyword177 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696338));

        public static readonly TextToken Keyword178 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701287));

        public static readonly TextToken Keyword179 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701302));

        public static readonly TextToken Keyword180 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700286));

        public static readonly TextToken Keyword181 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700137));

        public static readonly TextToken Keyword182 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700153));

        public static readonly TextToken Keyword183 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700040));

        public static readonly TextToken Keyword184 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700055));

        public static readonly TextToken Keyword185 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699992));

        public static readonly TextToken Keyword186 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701423));

        public static readonly TextToken Keyword187 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701411));

        public static readonly TextToken Keyword188 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697369));

        public static readonly TextToken Keyword189 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697348));

        public static readonly TextToken Keyword190 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697456));

        public static readonly TextToken Keyword191 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695488));

        public static readonly TextToken Keyword192 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695509));

        public static readonly TextToken Keyword193 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697453));

        public static readonly TextToken Keyword194 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697470));

        public static readonly TextToken Keyword195 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697077));

        public static readonly TextToken Keyword196 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696962));

        public static readonly TextToken Keyword197 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697007));

        public static readonly TextToken Keyword198 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697021));

        public static readonly TextToken Keyword199 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696914));

        public static readonly TextToken Keyword200 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696903));

        public static readonly TextToken Keyword201 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696932));

        public static readonly TextToken Keyword202 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696952));

        public static readonly TextToken Keyword203 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696844));

        public static readonly TextToken Keyword204 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696832));

        public static readonly TextToken Keyword205 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696852));

        public static readonly TextToken Keyword206 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696869));

        public static readonly TextToken Keyword207 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696883));

        public static readonly TextToken Keyword208 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697792));

        public static readonly TextToken Keyword209 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696687));

        public static readonly TextToken Keyword210 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697833));

        public static readonly TextToken Keyword211 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697840));

        public static readonly TextToken Keyword212 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697750));

        public static readonly TextToken Keyword213 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697784));

        public static readonly TextToken Keyword214 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697689));

        public static readonly TextToken Keyword215 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697724));

        public static readonly TextToken Keyword216 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697630));

        public static readonly TextToken Keyword217 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697647));

        public static readonly TextToken Keyword218 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697659));

        public static readonly TextToken Keyword219 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697545));

        public static readonly TextToken Keyword220 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697557));

        public static readonly TextToken Keyword221 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697597));

        public static readonly TextToken Keyword222 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697480));

        public static readonly TextToken Keyword223 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697489));

        public static readonly TextToken Keyword224 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697529));

        public static readonly TextToken Keyword225 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697419));

        public static readonly TextToken Keyword226 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697195));

        public static readonly TextToken Keyword227 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697212));

        public static readonly TextToken Keyword228 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697289));

        public static readonly TextToken Keyword229 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697299));

        public static readonly TextToken Keyword230 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697341));

        public static readonly TextToken Keyword231 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697229));

        public static readonly TextToken Keyword232 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697238));

        public static readonly TextToken Keyword233 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697250));

        public static readonly TextToken Keyword234 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697269));

        public static readonly TextToken Keyword235 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697182));

        public static readonly TextToken Keyword236 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699500));

        public static readonly TextToken Keyword237 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699431));

        public static readonly TextToken Keyword238 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700569));

        public static readonly TextToken Keyword239 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700598));

        public static readonly TextToken Keyword240 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700582));

        public static readonly TextToken Keyword241 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703059));

        public static readonly TextToken Keyword242 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703072));

        public static readonly TextToken Keyword243 = TextToken.CreateAlternate(StringDecoder.DecodeString(312702990));

        public static readonly TextToken Keyword244 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703002));

        public static readonly TextToken Keyword245 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699408));

        public static readonly TextToken Keyword246 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699484));

        public static readonly TextToken Keyword247 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699444));

        public static readonly TextToken Keyword248 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695413));

        public static readonly TextToken Keyword249 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695376));

        public static readonly TextToken Keyword250 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695301));

        public static readonly TextToken Keyword251 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695477));

        public static readonly TextToken Keyword252 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695364));

        public static readonly TextToken Keyword253 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701224));

        public static readonly TextToken Keyword254 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701236));

        public static readonly TextToken Keyword255 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701122));

        public static readonly TextToken Keyword256 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700075));

        public static readonly TextToken Keyword257 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700093));

        public static readonly TextToken Keyword258 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699982));

        public static readonly TextToken Keyword259 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699972));

        public static readonly TextToken Keyword260 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703015));

        public static readonly TextToken Keyword261 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699928));

        public static readonly TextToken Keyword262 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695756));

        public static readonly TextToken Keyword263 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700022));

        public static readonly TextToken Keyword264 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699916));

        public static readonly TextToken Keyword265 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699966));

        public static readonly TextToken Keyword266 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699949));

        public static readonly TextToken Keyword267 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700015));

        public static readonly TextToken Keyword268 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700002));

        public static readonly TextToken Keyword269 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698335));

        public static readonly TextToken Keyword270 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698358));

        public static readonly TextToken Keyword271 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698342));

        public static readonly TextToken Keyword272 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699255));

        public static readonly TextToken Keyword273 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700728));

        public static readonly TextToken Keyword274 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700619));

        public static readonly TextToken Keyword275 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700742));

        public static readonly TextToken Keyword276 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700762));

        public static readonly TextToken Keyword277 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700780));

        public static readonly TextToken Keyword278 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700793));

        public static readonly TextToken Keyword279 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700677));

        public static readonly TextToken Keyword280 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700692));

        public static readonly TextToken Keyword281 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697388));

        public static readonly TextToken Keyword282 = TextToken.CreateAlternate(StringDecoder.DecodeString(312697376));

        public static readonly TextToken Keyword283 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698246));

        public static readonly TextToken Keyword284 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700896));

        public static readonly TextToken Keyword285 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700839));

        public static readonly TextToken Keyword286 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699489));

        public static readonly TextToken Keyword287 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699399));

        public static readonly TextToken Keyword288 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699635));

        public static readonly TextToken Keyword289 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699547));

        public static readonly TextToken Keyword290 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699554));

        public static readonly TextToken Keyword291 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698899));

        public static readonly TextToken Keyword292 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698911));

        public static readonly TextToken Keyword293 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699570));

        public static readonly TextToken Keyword294 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696410));

        public static readonly TextToken Keyword295 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696401));

        public static readonly TextToken Keyword296 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699297));

        public static readonly TextToken Keyword297 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699313));

        public static readonly TextToken Keyword298 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699091));

        public static readonly TextToken Keyword299 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699105));

        public static readonly TextToken Keyword300 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699023));

        public static readonly TextToken Keyword301 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699112));

        public static readonly TextToken Keyword302 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699126));

        public static readonly TextToken Keyword303 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699193));

        public static readonly TextToken Keyword304 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699082));

        public static readonly TextToken Keyword305 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699102));

        public static readonly TextToken Keyword306 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695529));

        /// <summary>
        /// Arguments from Keyword306 to Keyword319 alternate between the 312695 and 312703 ranges.
        /// This is a further sign that nothing can be inferred from neighbouring entries.
        /// </summary>
        public static readonly TextToken Keyword307 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703024));

        public static readonly TextToken Keyword308 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703940));

        public static readonly TextToken Keyword309 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695548));

        public static readonly TextToken Keyword310 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703960));

        public static readonly TextToken Keyword311 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695537));

        public static readonly TextToken Keyword312 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695454));

        public static readonly TextToken Keyword313 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703981));

        public static readonly TextToken Keyword314 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695469));

        public static readonly TextToken Keyword315 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698448));

        public static readonly TextToken Keyword316 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695138));

        public static readonly TextToken Keyword317 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698380));

        public static readonly TextToken Keyword318 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695156));

        public static readonly TextToken Keyword319 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703992));

        public static readonly TextToken Keyword320 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696539));

        public static readonly TextToken Keyword321 = TextToken.CreateAlternate(StringDecoder.DecodeString(312696555));

        public static readonly TextToken Keyword322 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699953));

        public static readonly TextToken Keyword323 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700865));

        public static readonly TextToken Keyword324 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700881));

        public static readonly TextToken Keyword325 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698199));

        public static readonly TextToken Keyword326 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698210));

        public static readonly TextToken Keyword327 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698225));

        public static readonly TextToken Keyword328 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698139));

        public static readonly TextToken Keyword329 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698146));

        public static readonly TextToken Keyword330 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698059));

        public static readonly TextToken Keyword331 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698067));

        public static readonly TextToken Keyword332 = TextToken.CreateAlternate(StringDecoder.DecodeString(312698080));

        public static readonly TextToken Keyword333 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699280));

        /// <summary>
        /// Keyword334 passes 312700347. Keyword519 further down passes the same value, so both are
        /// built from identical decoded text.
        /// </summary>
        public static readonly TextToken Keyword334 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700347));

        public static readonly TextToken Keyword335 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700236));

        public static readonly TextToken Keyword336 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700247));

        public static readonly TextToken Keyword337 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700267));

        public static readonly TextToken Keyword338 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695575));

        public static readonly TextToken Keyword339 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695588));

        public static readonly TextToken Keyword340 = TextToken.CreateAlternate(StringDecoder.DecodeString(312695602));

        public static readonly TextToken Keyword341 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699787));

        public static readonly TextToken Keyword342 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699805));

        /// <summary>
        /// Keyword343 passes 312699792, the same argument that Keyword511 passes further down.
        /// </summary>
        public static readonly TextToken Keyword343 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699792));

        public static readonly TextToken Keyword344 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699815));

        public static readonly TextToken Keyword345 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699829));

        public static readonly TextToken Keyword346 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699713));

        public static readonly TextToken Keyword347 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703883));

        public static readonly TextToken Keyword348 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703899));

        public static readonly TextToken Keyword349 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703910));

        public static readonly TextToken Keyword350 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703933));

        public static readonly TextToken Keyword351 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703818));

        public static readonly TextToken Keyword352 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703838));

        public static readonly TextToken Keyword353 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703826));

        public static readonly TextToken Keyword354 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703847));

        public static readonly TextToken Keyword355 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703867));

        public static readonly TextToken Keyword356 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703748));

        public static readonly TextToken Keyword357 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703771));

        public static readonly TextToken Keyword358 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703784));

        public static readonly TextToken Keyword359 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703804));

        public static readonly TextToken Keyword360 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703692));

        public static readonly TextToken Keyword361 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703708));

        public static readonly TextToken Keyword362 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703725));

        public static readonly TextToken Keyword363 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703741));

        public static readonly TextToken Keyword364 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703729));

        public static readonly TextToken Keyword365 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703642));

        public static readonly TextToken Keyword366 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703661));

        public static readonly TextToken Keyword367 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703679));

        public static readonly TextToken Keyword368 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703666));

        public static readonly TextToken Keyword369 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703557));

        public static readonly TextToken Keyword370 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703572));

        public static readonly TextToken Keyword371 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703584));

        public static readonly TextToken Keyword372 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703603));

        public static readonly TextToken Keyword373 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703491));

        public static readonly TextToken Keyword374 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703506));

        public static readonly TextToken Keyword375 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703522));

        public static readonly TextToken Keyword376 = TextToken.CreateAlternate(StringDecoder.DecodeString(312703536));

        public static readonly TextToken Keyword377 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704477));

        public static readonly TextToken Keyword378 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704490));

        public static readonly TextToken Keyword379 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704507));

        public static readonly TextToken Keyword380 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704397));

        public static readonly TextToken Keyword381 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704410));

        public static readonly TextToken Keyword382 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704425));

        public static readonly TextToken Keyword383 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704437));

        public static readonly TextToken Keyword384 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704321));

        public static readonly TextToken Keyword385 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704365));

        public static readonly TextToken Keyword386 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704377));

        public static readonly TextToken Keyword387 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704262));

        public static readonly TextToken Keyword388 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704281));

        public static readonly TextToken Keyword389 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704295));

        public static readonly TextToken Keyword390 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704313));

        public static readonly TextToken Keyword391 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704203));

        public static readonly TextToken Keyword392 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704216));

        public static readonly TextToken Keyword393 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704232));

        public static readonly TextToken Keyword394 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704246));

        public static readonly TextToken Keyword395 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704132));

        public static readonly TextToken Keyword396 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704150));

        public static readonly TextToken Keyword397 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704166));

        public static readonly TextToken Keyword398 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704183));

        public static readonly TextToken Keyword399 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704074));

        public static readonly TextToken Keyword400 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704090));

        public static readonly TextToken Keyword401 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704081));

        public static readonly TextToken Keyword402 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704101));

        public static readonly TextToken Keyword403 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704115));

        public static readonly TextToken Keyword404 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704006));

        public static readonly TextToken Keyword405 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704025));

        public static readonly TextToken Keyword406 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704043));

        public static readonly TextToken Keyword407 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704059));

        public static readonly TextToken Keyword408 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704972));

        public static readonly TextToken Keyword409 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704960));

        public static readonly TextToken Keyword410 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704980));

        public static readonly TextToken Keyword411 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704999));

        public static readonly TextToken Keyword412 = TextToken.CreateAlternate(StringDecoder.DecodeString(312705011));

        public static readonly TextToken Keyword413 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704899));

        public static readonly TextToken Keyword414 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704942));

        public static readonly TextToken Keyword415 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704958));

        public static readonly TextToken Keyword416 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704847));

        public static readonly TextToken Keyword417 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704863));

        public static readonly TextToken Keyword418 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704866));

        public static readonly TextToken Keyword419 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704882));

        public static readonly TextToken Keyword420 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704771));

        public static readonly TextToken Keyword421 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704787));

        public static readonly TextToken Keyword422 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704803));

        public static readonly TextToken Keyword423 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704817));

        public static readonly TextToken Keyword424 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704733));

        public static readonly TextToken Keyword425 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704744));

        public static readonly TextToken Keyword426 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704757));

        public static readonly TextToken Keyword427 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704670));

        public static readonly TextToken Keyword428 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704683));

        public static readonly TextToken Keyword429 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704697));

        public static readonly TextToken Keyword430 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704588));

        public static readonly TextToken Keyword431 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704604));

        public static readonly TextToken Keyword432 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704592));

        public static readonly TextToken Keyword433 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704610));

        public static readonly TextToken Keyword434 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704631));

        public static readonly TextToken Keyword435 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704542));

        public static readonly TextToken Keyword436 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704559));

        public static readonly TextToken Keyword437 = TextToken.CreateAlternate(StringDecoder.DecodeString(312704570));

        /// <summary>
        /// The argument falls from the 312704 range of the entries just above to 312672713. Most
        /// arguments up to Keyword522 stay in that lower range, so argument ranges and field
        /// numbers move independently.
        /// </summary>
        public static readonly TextToken Keyword438 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672713));

        public static readonly TextToken Keyword439 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672722));

        public static readonly TextToken Keyword440 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672764));

        public static readonly TextToken Keyword441 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672644));

        public static readonly TextToken Keyword442 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672686));

        public static readonly TextToken Keyword443 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672696));

        public static readonly TextToken Keyword444 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672583));

        public static readonly TextToken Keyword445 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672599));

        public static readonly TextToken Keyword446 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672615));

        public static readonly TextToken Keyword447 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672630));

        public static readonly TextToken Keyword448 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672516));

        public static readonly TextToken Keyword449 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672539));

        public static readonly TextToken Keyword450 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672557));

        public static readonly TextToken Keyword451 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672545));

        public static readonly TextToken Keyword452 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672561));

        public static readonly TextToken Keyword453 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672450));

        public static readonly TextToken Keyword454 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672466));

        public static readonly TextToken Keyword455 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672487));

        public static readonly TextToken Keyword456 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672499));

        public static readonly TextToken Keyword457 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672387));

        public static readonly TextToken Keyword458 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672431));

        public static readonly TextToken Keyword459 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672443));

        public static readonly TextToken Keyword460 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672328));

        public static readonly TextToken Keyword461 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672344));

        public static readonly TextToken Keyword462 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672367));

        public static readonly TextToken Keyword463 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672354));

        public static readonly TextToken Keyword464 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672377));

        public static readonly TextToken Keyword465 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672262));

        public static readonly TextToken Keyword466 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672283));

        public static readonly TextToken Keyword467 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672273));

        public static readonly TextToken Keyword468 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672289));

        public static readonly TextToken Keyword469 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672305));

        public static readonly TextToken Keyword470 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673247));

        public static readonly TextToken Keyword471 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673232));

        public static readonly TextToken Keyword472 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673249));

        public static readonly TextToken Keyword473 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673264));

        public static readonly TextToken Keyword474 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673155));

        public static readonly TextToken Keyword475 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673172));

        public static readonly TextToken Keyword476 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673193));

        public static readonly TextToken Keyword477 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673211));

        public static readonly TextToken Keyword478 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673099));

        public static readonly TextToken Keyword479 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673115));

        public static readonly TextToken Keyword480 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673131));

        public static readonly TextToken Keyword481 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673150));

        public static readonly TextToken Keyword482 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673036));

        public static readonly TextToken Keyword483 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673052));

        public static readonly TextToken Keyword484 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673042));

        public static readonly TextToken Keyword485 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673065));

        public static readonly TextToken Keyword486 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673083));

        public static readonly TextToken Keyword487 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672972));

        public static readonly TextToken Keyword488 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672988));

        public static readonly TextToken Keyword489 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672977));

        public static readonly TextToken Keyword490 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672997));

        public static readonly TextToken Keyword491 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673017));

        public static readonly TextToken Keyword492 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672902));

        public static readonly TextToken Keyword493 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672923));

        public static readonly TextToken Keyword494 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672937));

        public static readonly TextToken Keyword495 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672948));

        public static readonly TextToken Keyword496 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672832));

        /// <summary>
        /// 312701154 interrupts the surrounding 31267xxxx arguments. Entries are not grouped by
        /// argument range, so no range test over arguments holds for the whole list.
        /// </summary>
        public static readonly TextToken Keyword497 = TextToken.CreateAlternate(StringDecoder.DecodeString(312701154));

        public static readonly TextToken Keyword498 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672879));

        public static readonly TextToken Keyword499 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672892));

        public static readonly TextToken Keyword500 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672774));

        public static readonly TextToken Keyword501 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672789));

        public static readonly TextToken Keyword502 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672802));

        public static readonly TextToken Keyword503 = TextToken.CreateAlternate(StringDecoder.DecodeString(312672816));

        public static readonly TextToken Keyword504 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673731));

        public static readonly TextToken Keyword505 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673747));

        public static readonly TextToken Keyword506 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673791));

        public static readonly TextToken Keyword507 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673672));

        public static readonly TextToken Keyword508 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673682));

        public static readonly TextToken Keyword509 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673720));

        public static readonly TextToken Keyword510 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673605));

        /// <summary>
        /// Passes 312699792, the same argument as Keyword343, so both fields wrap the same decoded
        /// text. Whether they end up as one shared token or two separate ones depends on
        /// CreateAlternate. Editing either argument separates them.
        /// </summary>
        public static readonly TextToken Keyword511 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699792));

        public static readonly TextToken Keyword512 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673620));

        public static readonly TextToken Keyword513 = TextToken.CreateAlternate(StringDecoder.DecodeString(312699200));

        public static readonly TextToken Keyword514 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673639));

        public static readonly TextToken Keyword515 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673550));

        public static readonly TextToken Keyword516 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673567));

        public static readonly TextToken Keyword517 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673577));

        public static readonly TextToken Keyword518 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673585));

        /// <summary>
        /// Passes 312700347, the same argument as Keyword334. As with Keyword511, the two fields
        /// are built from one decoded text, and each has its own initialiser call.
        /// </summary>
        public static readonly TextToken Keyword519 = TextToken.CreateAlternate(StringDecoder.DecodeString(312700347));

        public static readonly TextToken Keyword520 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673500));

        public static readonly TextToken Keyword521 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673514));

        /// <summary>
        /// Last keyword before the colours. The numbered series resumes only at Keyword523 after
        /// Transparent, so the next free number is 524, not 523.
        /// </summary>
        public static readonly TextToken Keyword522 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673531));

        /// <summary>
        /// Colour fields begin here. DataFormula.Create takes three float components in red, green,
        /// blue order on a 0 to 255 scale. AliceBlue is red 240, green 248, blue 255. Red, Lime and
        /// Blue further down each put 255 in the first, second and third position, which confirms
        /// that order.
        /// </summary>
        public static readonly DataFormula AliceBlue = DataFormula.Create(240f, 248f, 255f);

        public static readonly DataFormula AntiqueWhite = DataFormula.Create(250f, 235f, 215f);

        /// <summary>
        /// Same components as Cyan further down (0, 255, 255). Each is its own DataFormula
        /// instance, so a reference comparison between them fails even though every component
        /// matches.
        /// </summary>
        public static readonly DataFormula Aqua = DataFormula.Create(0f, 255f, 255f);

        public static readonly DataFormula Aquamarine = DataFormula.Create(127f, 255f, 212f);

        public static readonly DataFormula Azure = DataFormula.Create(240f, 255f, 255f);

        /// <summary>
        /// All components are whole numbers typed as float. Supplying fractions on a 0 to 1 scale
        /// instead would give near-black colours, because every value here assumes the 0 to 255
        /// range.
        /// </summary>
        public static readonly DataFormula Beige = DataFormula.Create(245f, 245f, 220f);

        public static readonly DataFormula Bisque = DataFormula.Create(255f, 228f, 196f);

        /// <summary>
        /// All three components are zero. The system entries Background, ButtonText, CaptionText,
        /// InfoText, MenuText and WindowText repeat these components, each as its own instance.
        /// </summary>
        public static readonly DataFormula Black = DataFormula.Create(0f, 0f, 0f);

        public static readonly DataFormula BlanchedAlmond = DataFormula.Create(255f, 235f, 205f);

        /// <summary>
        /// Only the third argument is 255 and the others are zero, which fixes the third position
        /// as blue.
        /// </summary>
        public static readonly DataFormula Blue = DataFormula.Create(0f, 0f, 255f);

        public static readonly DataFormula BlueViolet = DataFormula.Create(138f, 43f, 226f);

        public static readonly DataFormula Brown = DataFormula.Create(165f, 42f, 42f);

        public static readonly DataFormula BurlyWood = DataFormula.Create(222f, 184f, 135f);

        public static readonly DataFormula CadetBlue = DataFormula.Create(95f, 158f, 160f);

        /// <summary>
        /// The first component is 127, not 128. Values are written exactly as given, and nothing in
        /// the catalog rounds, clamps or scales them.
        /// </summary>
        public static readonly DataFormula Chartreuse = DataFormula.Create(127f, 255f, 0f);

        public static readonly DataFormula Chocolate = DataFormula.Create(210f, 105f, 30f);

        public static readonly DataFormula Coral = DataFormula.Create(255f, 127f, 80f);

        public static readonly DataFormula CornflowerBlue = DataFormula.Create(100f, 149f, 237f);

        public static readonly DataFormula Cornsilk = DataFormula.Create(255f, 248f, 220f);

        public static readonly DataFormula Crimson = DataFormula.Create(220f, 20f, 60f);

        /// <summary>
        /// Duplicates Aqua's components, and nothing links the two fields. Editing one leaves the
        /// other unchanged.
        /// </summary>
        public static readonly DataFormula Cyan = DataFormula.Create(0f, 255f, 255f);

        public static readonly DataFormula DarkBlue = DataFormula.Create(0f, 0f, 139f);

        public static readonly DataFormula DarkCyan = DataFormula.Create(0f, 139f, 139f);

        public static readonly DataFormula DarkGoldenrod = DataFormula.Create(184f, 134f, 11f);

        /// <summary>
        /// 169 on every channel, which is lighter than Gray's 128 despite the name. Sorting
        /// grey-named entries by name does not sort them by lightness.
        /// </summary>
        public static readonly DataFormula DarkGray = DataFormula.Create(169f, 169f, 169f);

        public static readonly DataFormula DarkGreen = DataFormula.Create(0f, 100f, 0f);

        /// <summary>
        /// A second field with exactly DarkGray's components, 169, 169, 169. The same pattern
        /// recurs for DarkSlateGray, DimGray, Gray, LightGray, LightSlateGray and SlateGray, each
        /// followed by an Alt field holding a copy.
        /// </summary>
        public static readonly DataFormula DarkGrayAlt = DataFormula.Create(169f, 169f, 169f);

        public static readonly DataFormula DarkKhaki = DataFormula.Create(189f, 183f, 107f);

        public static readonly DataFormula DarkMagenta = DataFormula.Create(139f, 0f, 139f);

        public static readonly DataFormula DarkOliveGreen = DataFormula.Create(85f, 107f, 47f);

        /// <summary>
        /// Green component 140 against Orange's 165. The red and blue channels match Orange, so
        /// only the middle value separates the two.
        /// </summary>
        public static readonly DataFormula DarkOrange = DataFormula.Create(255f, 140f, 0f);

        public static readonly DataFormula DarkOrchid = DataFormula.Create(153f, 50f, 204f);

        public static readonly DataFormula DarkRed = DataFormula.Create(139f, 0f, 0f);

        public static readonly DataFormula DarkSalmon = DataFormula.Create(233f, 150f, 122f);

        public static readonly DataFormula DarkSeaGreen = DataFormula.Create(143f, 188f, 143f);

        public static readonly DataFormula DarkSlateBlue = DataFormula.Create(72f, 61f, 139f);

        public static readonly DataFormula DarkSlateGray = DataFormula.Create(47f, 79f, 79f);

        /// <summary>
        /// Copy of DarkSlateGray at 47, 79, 79. Its channels are not all equal, so equal channels
        /// cannot be used to recognise a grey-named entry.
        /// </summary>
        public static readonly DataFormula DarkSlateGrayAlt = DataFormula.Create(47f, 79f, 79f);

        public static readonly DataFormula DarkTurquoise = DataFormula.Create(0f, 206f, 209f);

        public static readonly DataFormula DarkViolet = DataFormula.Create(148f, 0f, 211f);

        public static readonly DataFormula DeepPink = DataFormula.Create(255f, 20f, 147f);

        public static readonly DataFormula DeepSkyBlue = DataFormula.Create(0f, 191f, 255f);

        /// <summary>
        /// 105 on every channel, the darkest of the equal-channel greys among the named colours.
        /// ThreeDDarkShadow further down uses the same components.
        /// </summary>
        public static readonly DataFormula DimGray = DataFormula.Create(105f, 105f, 105f);

        /// <summary>
        /// Copy of DimGray, another Alt field that exists only as a second instance with identical
        /// components.
        /// </summary>
        public static readonly DataFormula DimGrayAlt = DataFormula.Create(105f, 105f, 105f);

        public static readonly DataFormula DodgerBlue = DataFormula.Create(30f, 144f, 255f);

        public static readonly DataFormula Firebrick = DataFormula.Create(178f, 34f, 34f);

        public static readonly DataFormula FloralWhite = DataFormula.Create(255f, 250f, 240f);

        public static readonly DataFormula ForestGreen = DataFormula.Create(34f, 139f, 34f);

        /// <summary>
        /// Identical components to Magenta (255, 0, 255), another pair of separate instances
        /// carrying one colour.
        /// </summary>
        public static readonly DataFormula Fuchsia = DataFormula.Create(255f, 0f, 255f);

        public static readonly DataFormula Gainsboro = DataFormula.Create(220f, 220f, 220f);

        public static readonly DataFormula GhostWhite = DataFormula.Create(248f, 248f, 255f);

        public static readonly DataFormula Gold = DataFormula.Create(255f, 215f, 0f);

        public static readonly DataFormula Goldenrod = DataFormula.Create(218f, 165f, 32f);

        /// <summary>
        /// 128 on every channel, the midpoint of 0 to 255 (127.5) rounded up.
        /// </summary>
        public static readonly DataFormula Gray = DataFormula.Create(128f, 128f, 128f);

        /// <summary>
        /// Reaches only 128 on its own channel. Lime further down is the entry with the full 255,
        /// so the name Green does not mean a maximal green component.
        /// </summary>
        public static readonly DataFormula Green = DataFormula.Create(0f, 128f, 0f);

        public static readonly DataFormula GreenYellow = DataFormula.Create(173f, 255f, 47f);

        /// <summary>
        /// Copy of Gray at 128, 128, 128. A lookup that returns the first match by components will
        /// find Gray, never this field.
        /// </summary>
        public static readonly DataFormula GrayAlt = DataFormula.Create(128f, 128f, 128f);

        public static readonly DataFormula Honeydew = DataFormula.Create(240f, 255f, 240f);

        public static readonly DataFormula HotPink = DataFormula.Create(255f, 105f, 180f);

        public static readonly DataFormula IndianRed = DataFormula.Create(205f, 92f, 92f);

        public static readonly DataFormula Indigo = DataFormula.Create(75f, 0f, 130f);

        public static readonly DataFormula Ivory = DataFormula.Create(255f, 255f, 240f);

        public static readonly DataFormula Khaki = DataFormula.Create(240f, 230f, 140f);

        public static readonly DataFormula Lavender = DataFormula.Create(230f, 230f, 250f);

        public static readonly DataFormula LavenderBlush = DataFormula.Create(255f, 240f, 245f);

        public static readonly DataFormula LawnGreen = DataFormula.Create(124f, 252f, 0f);

        public static readonly DataFormula LemonChiffon = DataFormula.Create(255f, 250f, 205f);

        public static readonly DataFormula LightBlue = DataFormula.Create(173f, 216f, 230f);

        public static readonly DataFormula LightCoral = DataFormula.Create(240f, 128f, 128f);

        public static readonly DataFormula LightCyan = DataFormula.Create(224f, 255f, 255f);

        /// <summary>
        /// One of the longest names. Its components 250, 250, 210 are close to Ivory's 255, 255,
        /// 240, but the two are set independently.
        /// </summary>
        public static readonly DataFormula LightGoldenrodYellow = DataFormula.Create(250f, 250f, 210f);

        public static readonly DataFormula LightGray = DataFormula.Create(211f, 211f, 211f);

        public static readonly DataFormula LightGreen = DataFormula.Create(144f, 238f, 144f);

        /// <summary>
        /// Copy of LightGray at 211, 211, 211.
        /// </summary>
        public static readonly DataFormula LightGrayAlt = DataFormula.Create(211f, 211f, 211f);

        public static readonly DataFormula LightPink = DataFormula.Create(255f, 182f, 193f);

        public static readonly DataFormula LightSalmon = DataFormula.Create(255f, 160f, 122f);

        public static readonly DataFormula LightSeaGreen = DataFormula.Create(32f, 178f, 170f);

        public static readonly DataFormula LightSkyBlue = DataFormula.Create(135f, 206f, 250f);

        /// <summary>
        /// Components 119, 136 and 153 rise by 17 from channel to channel: 119 + 17 = 136, 136 + 17
        /// = 153. LightSlateGrayAlt below repeats them exactly.
        /// </summary>
        public static readonly DataFormula LightSlateGray = DataFormula.Create(119f, 136f, 153f);

        public static readonly DataFormula LightSlateGrayAlt = DataFormula.Create(119f, 136f, 153f);

        public static readonly DataFormula LightSteelBlue = DataFormula.Create(176f, 196f, 222f);

        public static readonly DataFormula LightYellow = DataFormula.Create(255f, 255f, 224f);

        /// <summary>
        /// Only the second component is 255 and the others are zero, which fixes the middle
        /// position as green.
        /// </summary>
        public static readonly DataFormula Lime = DataFormula.Create(0f, 255f, 0f);

        public static readonly DataFormula LimeGreen = DataFormula.Create(50f, 205f, 50f);

        public static readonly DataFormula Linen = DataFormula.Create(250f, 240f, 230f);

        /// <summary>
        /// Duplicates Fuchsia's components.
        /// </summary>
        public static readonly DataFormula Magenta = DataFormula.Create(255f, 0f, 255f);

        /// <summary>
        /// Red component 128 with the others zero, half of Red's 255 after rounding up, the same
        /// way Gray relates to White.
        /// </summary>
        public static readonly DataFormula Maroon = DataFormula.Create(128f, 0f, 0f);

        public static readonly DataFormula MediumAquamarine = DataFormula.Create(102f, 205f, 170f);

        public static readonly DataFormula MediumBlue = DataFormula.Create(0f, 0f, 205f);

        public static readonly DataFormula MediumOrchid = DataFormula.Create(186f, 85f, 211f);

        public static readonly DataFormula MediumPurple = DataFormula.Create(147f, 112f, 219f);

        public static readonly DataFormula MediumSeaGreen = DataFormula.Create(60f, 179f, 113f);

        public static readonly DataFormula MediumSlateBlue = DataFormula.Create(123f, 104f, 238f);

        public static readonly DataFormula MediumSpringGreen = DataFormula.Create(0f, 250f, 154f);

        public static readonly DataFormula MediumTurquoise = DataFormula.Create(72f, 209f, 204f);

        public static readonly DataFormula MediumVioletRed = DataFormula.Create(199f, 21f, 133f);

        public static readonly DataFormula MidnightBlue = DataFormula.Create(25f, 25f, 112f);

        public static readonly DataFormula MintCream = DataFormula.Create(245f, 255f, 250f);

        public static readonly DataFormula MistyRose = DataFormula.Create(255f, 228f, 225f);

        public static readonly DataFormula Moccasin = DataFormula.Create(255f, 228f, 181f);

        public static readonly DataFormula NavajoWhite = DataFormula.Create(255f, 222f, 173f);

        /// <summary>
        /// Blue component 128 with the others zero. It mirrors Maroon's red-only 128 on the third
        /// channel.
        /// </summary>
        public static readonly DataFormula Navy = DataFormula.Create(0f, 0f, 128f);

        public static readonly DataFormula OldLace = DataFormula.Create(253f, 245f, 230f);

        public static readonly DataFormula Olive = DataFormula.Create(128f, 128f, 0f);

        public static readonly DataFormula OliveDrab = DataFormula.Create(107f, 142f, 35f);

        public static readonly DataFormula Orange = DataFormula.Create(255f, 165f, 0f);

        public static readonly DataFormula OrangeRed = DataFormula.Create(255f, 69f, 0f);

        public static readonly DataFormula Orchid = DataFormula.Create(218f, 112f, 214f);

        public static readonly DataFormula PaleGoldenrod = DataFormula.Create(238f, 232f, 170f);

        public static readonly DataFormula PaleGreen = DataFormula.Create(152f, 251f, 152f);

        public static readonly DataFormula PaleTurquoise = DataFormula.Create(175f, 238f, 238f);

        public static readonly DataFormula PaleVioletRed = DataFormula.Create(219f, 112f, 147f);

        public static readonly DataFormula PapayaWhip = DataFormula.Create(255f, 239f, 213f);

        public static readonly DataFormula PeachPuff = DataFormula.Create(255f, 218f, 185f);

        public static readonly DataFormula Peru = DataFormula.Create(205f, 133f, 63f);

        public static readonly DataFormula Pink = DataFormula.Create(255f, 192f, 203f);

        public static readonly DataFormula Plum = DataFormula.Create(221f, 160f, 221f);

        public static readonly DataFormula PowderBlue = DataFormula.Create(176f, 224f, 230f);

        public static readonly DataFormula Purple = DataFormula.Create(128f, 0f, 128f);

        /// <summary>
        /// Only the first component is 255 and the others are zero, which fixes the first position
        /// as red.
        /// </summary>
        public static readonly DataFormula Red = DataFormula.Create(255f, 0f, 0f);

        public static readonly DataFormula RosyBrown = DataFormula.Create(188f, 143f, 143f);

        public static readonly DataFormula RoyalBlue = DataFormula.Create(65f, 105f, 225f);

        public static readonly DataFormula SaddleBrown = DataFormula.Create(139f, 69f, 19f);

        public static readonly DataFormula Salmon = DataFormula.Create(250f, 128f, 114f);

        public static readonly DataFormula SandyBrown = DataFormula.Create(244f, 164f, 96f);

        public static readonly DataFormula SeaGreen = DataFormula.Create(46f, 139f, 87f);

        public static readonly DataFormula SeaShell = DataFormula.Create(255f, 245f, 238f);

        public static readonly DataFormula Sienna = DataFormula.Create(160f, 82f, 45f);

        /// <summary>
        /// 192 on every channel, between Gray's 128 and LightGray's 211.
        /// </summary>
        public static readonly DataFormula Silver = DataFormula.Create(192f, 192f, 192f);

        public static readonly DataFormula SkyBlue = DataFormula.Create(135f, 206f, 235f);

        public static readonly DataFormula SlateBlue = DataFormula.Create(106f, 90f, 205f);

        public static readonly DataFormula SlateGray = DataFormula.Create(112f, 128f, 144f);

        /// <summary>
        /// Copy of SlateGray at 112, 128, 144, the last Alt duplicate in the list.
        /// </summary>
        public static readonly DataFormula SlateGrayAlt = DataFormula.Create(112f, 128f, 144f);

        public static readonly DataFormula Snow = DataFormula.Create(255f, 250f, 250f);

        public static readonly DataFormula SpringGreen = DataFormula.Create(0f, 255f, 127f);

        public static readonly DataFormula SteelBlue = DataFormula.Create(70f, 130f, 180f);

        public static readonly DataFormula Tan = DataFormula.Create(210f, 180f, 140f);

        public static readonly DataFormula Teal = DataFormula.Create(0f, 128f, 128f);

        public static readonly DataFormula Thistle = DataFormula.Create(216f, 191f, 216f);

        public static readonly DataFormula Tomato = DataFormula.Create(255f, 99f, 71f);

        public static readonly DataFormula Turquoise = DataFormula.Create(64f, 224f, 208f);

        public static readonly DataFormula Violet = DataFormula.Create(238f, 130f, 238f);

        public static readonly DataFormula Wheat = DataFormula.Create(245f, 222f, 179f);

        /// <summary>
        /// 255 on every channel. ButtonHighlight, HighlightText, ThreeDLightShadow and Window
        /// repeat these components, each as its own instance.
        /// </summary>
        public static readonly DataFormula White = DataFormula.Create(255f, 255f, 255f);

        public static readonly DataFormula WhiteSmoke = DataFormula.Create(245f, 245f, 245f);

        public static readonly DataFormula Yellow = DataFormula.Create(255f, 255f, 0f);

        /// <summary>
        /// Last named colour, with components 154, 205, 50. The system colours follow.
        /// </summary>
        public static readonly DataFormula YellowGreen = DataFormula.Create(154f, 205f, 50f);

        /// <summary>
        /// System colour entries start here. They are fixed numbers written into the catalog, not
        /// read from the operating system. A theme or display setting change at run time leaves
        /// them unchanged.
        /// </summary>
        public static readonly DataFormula ActiveBorder = DataFormula.Create(180f, 180f, 180f);

        public static readonly DataFormula ActiveCaption = DataFormula.Create(153f, 180f, 209f);

        public static readonly DataFormula AppWorkspace = DataFormula.Create(171f, 171f, 171f);

        /// <summary>
        /// Same components as Black, 0, 0, 0, but a separate field. Changing Black does not affect
        /// it.
        /// </summary>
        public static readonly DataFormula Background = DataFormula.Create(0f, 0f, 0f);

        /// <summary>
        /// 240 on every channel. Menu and ThreeDFace carry the same components.
        /// </summary>
        public static readonly DataFormula ButtonFace = DataFormula.Create(240f, 240f, 240f);

        public static readonly DataFormula ButtonHighlight = DataFormula.Create(255f, 255f, 255f);

        /// <summary>
        /// 160 on every channel, matching ThreeDShadow.
        /// </summary>
        public static readonly DataFormula ButtonShadow = DataFormula.Create(160f, 160f, 160f);

        public static readonly DataFormula ButtonText = DataFormula.Create(0f, 0f, 0f);

        public static readonly DataFormula CaptionText = DataFormula.Create(0f, 0f, 0f);

        /// <summary>
        /// 109 on every channel, a grey value that no named colour above uses.
        /// </summary>
        public static readonly DataFormula GrayText = DataFormula.Create(109f, 109f, 109f);

        /// <summary>
        /// 51, 153, 255, one of the few system entries whose channels differ, with blue at the
        /// maximum.
        /// </summary>
        public static readonly DataFormula Highlight = DataFormula.Create(51f, 153f, 255f);

        public static readonly DataFormula HighlightText = DataFormula.Create(255f, 255f, 255f);

        /// <summary>
        /// 244, 247, 252: a near-white with the blue channel highest.
        /// </summary>
        public static readonly DataFormula InactiveBorder = DataFormula.Create(244f, 247f, 252f);

        public static readonly DataFormula InactiveCaption = DataFormula.Create(191f, 205f, 219f);

        public static readonly DataFormula InactiveCaptionText = DataFormula.Create(67f, 78f, 84f);

        /// <summary>
        /// 255, 255, 225. It differs from LightYellow's 255, 255, 224 only in the third component.
        /// </summary>
        public static readonly DataFormula InfoBackground = DataFormula.Create(255f, 255f, 225f);

        public static readonly DataFormula InfoText = DataFormula.Create(0f, 0f, 0f);

        public static readonly DataFormula Menu = DataFormula.Create(240f, 240f, 240f);

        public static readonly DataFormula MenuText = DataFormula.Create(0f, 0f, 0f);

        /// <summary>
        /// 200 on every channel, a value used by no other entry.
        /// </summary>
        public static readonly DataFormula Scrollbar = DataFormula.Create(200f, 200f, 200f);

        public static readonly DataFormula ThreeDDarkShadow = DataFormula.Create(105f, 105f, 105f);

        public static readonly DataFormula ThreeDFace = DataFormula.Create(240f, 240f, 240f);

        public static readonly DataFormula ThreeDHighlight = DataFormula.Create(227f, 227f, 227f);

        public static readonly DataFormula ThreeDLightShadow = DataFormula.Create(255f, 255f, 255f);

        public static readonly DataFormula ThreeDShadow = DataFormula.Create(160f, 160f, 160f);

        public static readonly DataFormula Window = DataFormula.Create(255f, 255f, 255f);

        /// <summary>
        /// 100 on every channel, matching no named grey.
        /// </summary>
        public static readonly DataFormula WindowFrame = DataFormula.Create(100f, 100f, 100f);

        public static readonly DataFormula WindowText = DataFormula.Create(0f, 0f, 0f);

        /// <summary>
        /// The only entry that uses a four-argument overload: the first argument is 0 and the other
        /// three are 255. Which position DataFormula.Create treats as opacity is settled inside
        /// that method. An edit here must follow its parameter order, not the three-argument
        /// pattern used above.
        /// </summary>
        public static readonly DataFormula Transparent = DataFormula.Create(0f, 255f, 255f, 255f);

        /// <summary>
        /// Declared after every colour, so it is the last field assigned. Code that reads this
        /// field while any colour is being created sees null. It uses the same CreateAlternate path
        /// as the other keywords and continues their numbering, even though it sits apart from
        /// them.
        /// </summary>
        public static readonly TextToken Keyword523 = TextToken.CreateAlternate(StringDecoder.DecodeString(312673417));
    }
}
