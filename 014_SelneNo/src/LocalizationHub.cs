internal sealed partial class LocalizationHub
{
    /// <summary>
    /// The one instance that Current() returns. The static constructor assigns it before anything
    /// reads it, so once the type is initialized Current() does not return null. The instance
    /// constructor is internal, so code in the assembly can still create other instances. Those
    /// instances are separate objects and are not what Current() hands out.
    /// </summary>
    private static LocalizationHub instance;
    /// <summary>
    /// This field is static, so every LocalizationHub shares it. That includes both the instance
    /// from Current() and any instance built with the internal constructor. GetTableRegistry on any
    /// of them returns this same TableRegistry, so a table registered through one instance can be
    /// seen through all of them.
    /// </summary>
    private static TableRegistry registry;
    /// <summary>
    /// Unlike the registry, this field belongs to each instance. Setting it on one LocalizationHub
    /// leaves the others as they were. It holds Locale.English until SetLocale stores something
    /// else.
    /// </summary>
    private Locale locale = Locale.English;

    /// <summary>
    /// Does no work of its own. The field initializer has already given locale its English default.
    /// The registry is shared static state that the static constructor fills, not anything set up
    /// here.
    /// </summary>
    internal LocalizationHub()
    {
    }

    /// <summary>
    /// The runtime runs this once, before the type is first used. The two string tables are
    /// therefore registered before any caller can reach the registry through Current(). If any step
    /// here throws, the runtime treats LocalizationHub as failed. Every later use of the type then
    /// throws TypeInitializationException instead of retrying.
    /// </summary>
    static LocalizationHub()
    {
        // Both assignments must happen before the RegisterTable calls below. Those calls reach the
        // registry through Current() and GetTableRegistry(), which just return these two fields.
        // If the calls ran first, they would dereference null inside the type initializer.
        instance = new LocalizationHub();
        // The registry is created once here and shared by the whole process, since the field is
        // static. Nothing else in this class assigns it again.
        registry = new TableRegistry();
        // Registers FirstStrings under the key that StringTable.GetString returns for this
        // argument. Reading StringTables.FirstStrings makes the runtime initialize the nested
        // StringTables class first. So every GetString call in both array initializers runs at
        // this point, during LocalizationHub's own initialization, and not at a later lookup. An
        // exception from any of those calls escapes this constructor.
        Current().GetTableRegistry().RegisterTable(StringTable.GetString(1522799640), StringTables.FirstStrings);
        // Registers SecondStrings the same way, under the key from a different GetString argument.
        // StringTables is already initialized by the previous line, so this only reads the field
        // that was filled there. The two arrays have the same length and the same empty positions,
        // so an index that is filled in one table is filled in the other.
        Current().GetTableRegistry().RegisterTable(StringTable.GetString(1522799631), StringTables.SecondStrings);
    }

    /// <summary>
    /// Returns the field with no lazy creation and no locking. The static constructor has already
    /// done both the construction and the table registration before this method can run.
    /// </summary>
    public static LocalizationHub Current()
    {
        return instance;
    }

    /// <summary>
    /// Returns the fixed value 3. It does not depend on the locale, on the registry, or on which
    /// instance is asked.
    /// </summary>
    public int GetVersion()
    {
        return 3;
    }

    /// <summary>
    /// Returns what SetLocale last stored on this same instance. If SetLocale was never called, it
    /// returns Locale.English. Other instances, including the one from Current(), keep their own
    /// values.
    /// </summary>
    public Locale GetLocale()
    {
        return locale;
    }

    /// <summary>
    /// Stores the value as given, with no checks. The registry and its tables are not touched, so
    /// the registered arrays stay the same whatever locale is set. Only later GetLocale calls on
    /// this instance see the change.
    /// </summary>
    public void SetLocale(Locale value)
    {
        locale = value;
    }

    /// <summary>
    /// This is an instance method, but it returns the static registry. The result is the same
    /// object whichever instance is asked and whatever locale that instance holds.
    /// </summary>
    public TableRegistry GetTableRegistry()
    {
        return registry;
    }

    /// <summary>
    /// Holds the two arrays that the static constructor registers. The fields are static readonly,
    /// which fixes which array each field refers to but not the elements inside it. Every element
    /// is computed once, when this class is initialized. Each slot therefore keeps the string that
    /// GetString returned at that moment.
    /// </summary>
    internal sealed class StringTables
    {
        /// <summary>
        /// Has 256 entries, so valid indexes run from 0 to 255, and any other index throws
        /// IndexOutOfRangeException. Indexes 0 to 31 are null, and 32 to 126 are filled (95
        /// entries). Indexes 127 to 160 are null (34 slots), 161 to 239 are filled (79 entries),
        /// and 240 is null. Indexes 241 to 254 are filled (14 entries), and the last slot, 255, is
        /// null. For example, index 32 holds StringTable.GetString(1522927368), index 240 gives
        /// null rather than a string, and index 256 throws.
        /// </summary>
        public static readonly string[] FirstStrings = new string[]
        {
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null,
            StringTable.GetString(1522927368),
            StringTable.GetString(1523046827),
            StringTable.GetString(1523049499),
            StringTable.GetString(1523046799),
            StringTable.GetString(1523049483),
            StringTable.GetString(1523046509),
            StringTable.GetString(1523046483),
            StringTable.GetString(1523049701),
            StringTable.GetString(1523046450),
            StringTable.GetString(1523046434),
            StringTable.GetString(1523049706),
            StringTable.GetString(1523046402),
            StringTable.GetString(1523046647),
            StringTable.GetString(1523044672),
            StringTable.GetString(1523046638),
            StringTable.GetString(1523046621),
            StringTable.GetString(1523046593),
            StringTable.GetString(1523046602),
            StringTable.GetString(1523046588),
            StringTable.GetString(1523046566),
            StringTable.GetString(1523046570),
            StringTable.GetString(1523046559),
            StringTable.GetString(1523046528),
            StringTable.GetString(1523046538),
            StringTable.GetString(1523047294),
            StringTable.GetString(1523047266),
            StringTable.GetString(1523047255),
            StringTable.GetString(1523047259),
            StringTable.GetString(1523047243),
            StringTable.GetString(1523047228),
            StringTable.GetString(1523047200),
            StringTable.GetString(1523047190),
            StringTable.GetString(1523049671),
            StringTable.GetString(1523049655),
            StringTable.GetString(1523049659),
            StringTable.GetString(1523049644),
            StringTable.GetString(1523049622),
            StringTable.GetString(1523049626),
            StringTable.GetString(1523049608),
            StringTable.GetString(1523050354),
            StringTable.GetString(1523050342),
            StringTable.GetString(1523050344),
            StringTable.GetString(1523050333),
            StringTable.GetString(1523050304),
            StringTable.GetString(1523050292),
            StringTable.GetString(1523050299),
            StringTable.GetString(1523050274),
            StringTable.GetString(1523050261),
            StringTable.GetString(1523050267),
            StringTable.GetString(1523050242),
            StringTable.GetString(1523050486),
            StringTable.GetString(1523050488),
            StringTable.GetString(1523050476),
            StringTable.GetString(1523050454),
            StringTable.GetString(1523050436),
            StringTable.GetString(1523050443),
            StringTable.GetString(1523050431),
            StringTable.GetString(1523050406),
            StringTable.GetString(1523050408),
            StringTable.GetString(1523047342),
            StringTable.GetString(1523050397),
            StringTable.GetString(1523047304),
            StringTable.GetString(1523050381),
            StringTable.GetString(1523046999),
            StringTable.GetString(1523050105),
            StringTable.GetString(1522938243),
            StringTable.GetString(1523050089),
            StringTable.GetString(1523050066),
            StringTable.GetString(1523050052),
            StringTable.GetString(1523050056),
            StringTable.GetString(1523050046),
            StringTable.GetString(1523050016),
            StringTable.GetString(1523050004),
            StringTable.GetString(1523050014),
            StringTable.GetString(1523049987),
            StringTable.GetString(1523050228),
            StringTable.GetString(1523050232),
            StringTable.GetString(1523045916),
            StringTable.GetString(1523050223),
            StringTable.GetString(1523050198),
            StringTable.GetString(1523050180),
            StringTable.GetString(1523050191),
            StringTable.GetString(1523050163),
            StringTable.GetString(1523050149),
            StringTable.GetString(1523050153),
            StringTable.GetString(1523050131),
            StringTable.GetString(1523050113),
            StringTable.GetString(1523048820),
            StringTable.GetString(1523048824),
            StringTable.GetString(1523048803),
            StringTable.GetString(1523048789),
            StringTable.GetString(1523045750),
            StringTable.GetString(1523045734),
            StringTable.GetString(1523045736),
            StringTable.GetString(1523048798),
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null,
            StringTable.GetString(1523048780),
            StringTable.GetString(1523048765),
            StringTable.GetString(1523048736),
            StringTable.GetString(1523045663),
            StringTable.GetString(1523048720),
            StringTable.GetString(1523045878),
            StringTable.GetString(1523048705),
            StringTable.GetString(1522986616),
            StringTable.GetString(1523048714),
            StringTable.GetString(1523048958),
            StringTable.GetString(1523048930),
            StringTable.GetString(1523048914),
            StringTable.GetString(1523048898),
            StringTable.GetString(1523048880),
            StringTable.GetString(1523048867),
            StringTable.GetString(1523046032),
            StringTable.GetString(1523048851),
            StringTable.GetString(1523048835),
            StringTable.GetString(1523048566),
            StringTable.GetString(1523044670),
            StringTable.GetString(1523048547),
            StringTable.GetString(1523048540),
            StringTable.GetString(1523045381),
            StringTable.GetString(1523046077),
            StringTable.GetString(1523048526),
            StringTable.GetString(1523048511),
            StringTable.GetString(1523048489),
            StringTable.GetString(1522999643),
            StringTable.GetString(1523048475),
            StringTable.GetString(1523048693),
            StringTable.GetString(1523048678),
            StringTable.GetString(1523048669),
            StringTable.GetString(1523048641),
            StringTable.GetString(1523048630),
            StringTable.GetString(1523048615),
            StringTable.GetString(1523048593),
            StringTable.GetString(1523048588),
            StringTable.GetString(1523049343),
            StringTable.GetString(1523049324),
            StringTable.GetString(1523049305),
            StringTable.GetString(1523049293),
            StringTable.GetString(1523049272),
            StringTable.GetString(1523049239),
            StringTable.GetString(1523049223),
            StringTable.GetString(1523049456),
            StringTable.GetString(1523049453),
            StringTable.GetString(1523049427),
            StringTable.GetString(1523049410),
            StringTable.GetString(1523049398),
            StringTable.GetString(1523049383),
            StringTable.GetString(1523049363),
            StringTable.GetString(1523049358),
            StringTable.GetString(1523049061),
            StringTable.GetString(1523049067),
            StringTable.GetString(1523049049),
            StringTable.GetString(1523045933),
            StringTable.GetString(1523049039),
            StringTable.GetString(1523049022),
            StringTable.GetString(1523049006),
            StringTable.GetString(1523048987),
            StringTable.GetString(1523049204),
            StringTable.GetString(1523049191),
            StringTable.GetString(1523049171),
            StringTable.GetString(1523049164),
            StringTable.GetString(1523049138),
            StringTable.GetString(1523049122),
            StringTable.GetString(1523049119),
            StringTable.GetString(1523049099),
            StringTable.GetString(1522802023),
            StringTable.GetString(1522802007),
            StringTable.GetString(1522801985),
            StringTable.GetString(1522801971),
            StringTable.GetString(1522801965),
            StringTable.GetString(1522801945),
            StringTable.GetString(1522802165),
            StringTable.GetString(1522802145),
            StringTable.GetString(1522802131),
            StringTable.GetString(1522802124),
            StringTable.GetString(1522802110),
            null,
            StringTable.GetString(1522802092),
            StringTable.GetString(1522802079),
            StringTable.GetString(1522802060),
            StringTable.GetString(1522801791),
            StringTable.GetString(1522801774),
            StringTable.GetString(1522801753),
            StringTable.GetString(1522801738),
            StringTable.GetString(1522801703),
            StringTable.GetString(1522801680),
            StringTable.GetString(1522801679),
            StringTable.GetString(1522801914),
            StringTable.GetString(1522801873),
            StringTable.GetString(1522801858),
            StringTable.GetString(1522801854),
            null
        };

        /// <summary>
        /// Follows the same 256-entry layout as FirstStrings, with null at 0 to 31, 127 to 160, 240
        /// and 255, and filled entries everywhere else. So any index that gives a string in one
        /// table gives a string in the other. Index 32 uses the same GetString(1522927368) call in
        /// both arrays. As in FirstStrings, each element is computed once, when StringTables is
        /// initialized.
        /// </summary>
        public static readonly string[] SecondStrings = new string[]
        {
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null,
            StringTable.GetString(1522927368),
            StringTable.GetString(1522801835),
            StringTable.GetString(1522801810),
            StringTable.GetString(1522801797),
            StringTable.GetString(1522938904),
            StringTable.GetString(1522938926),
            StringTable.GetString(1522938940),
            StringTable.GetString(1522801806),
            StringTable.GetString(1522802547),
            StringTable.GetString(1522802532),
            StringTable.GetString(1522802537),
            StringTable.GetString(1522802515),
            StringTable.GetString(1522802501),
            StringTable.GetString(1522802511),
            StringTable.GetString(1522802481),
            StringTable.GetString(1522802491),
            StringTable.GetString(1522802477),
            StringTable.GetString(1522802454),
            StringTable.GetString(1522802456),
            StringTable.GetString(1522802434),
            StringTable.GetString(1522802676),
            StringTable.GetString(1522802686),
            StringTable.GetString(1522802656),
            StringTable.GetString(1522802666),
            StringTable.GetString(1522802652),
            StringTable.GetString(1522802630),
            StringTable.GetString(1522802632),
            StringTable.GetString(1522802610),
            StringTable.GetString(1522802596),
            StringTable.GetString(1522802606),
            StringTable.GetString(1522802577),
            StringTable.GetString(1522802584),
            StringTable.GetString(1522802563),
            StringTable.GetString(1522802570),
            StringTable.GetString(1522802300),
            StringTable.GetString(1522802278),
            StringTable.GetString(1522802280),
            StringTable.GetString(1522802258),
            StringTable.GetString(1522802244),
            StringTable.GetString(1522802254),
            StringTable.GetString(1522802224),
            StringTable.GetString(1522802234),
            StringTable.GetString(1522802220),
            StringTable.GetString(1522802198),
            StringTable.GetString(1522802200),
            StringTable.GetString(1522802178),
            StringTable.GetString(1522802420),
            StringTable.GetString(1522802430),
            StringTable.GetString(1522802400),
            StringTable.GetString(1522802410),
            StringTable.GetString(1522802396),
            StringTable.GetString(1522802374),
            StringTable.GetString(1522802376),
            StringTable.GetString(1522802354),
            StringTable.GetString(1522802340),
            StringTable.GetString(1522802350),
            StringTable.GetString(1522802320),
            StringTable.GetString(1522802330),
            StringTable.GetString(1522802316),
            StringTable.GetString(1522801014),
            StringTable.GetString(1522801016),
            StringTable.GetString(1522800994),
            StringTable.GetString(1522800980),
            StringTable.GetString(1522800990),
            StringTable.GetString(1522800960),
            StringTable.GetString(1522800970),
            StringTable.GetString(1522800956),
            StringTable.GetString(1522800934),
            StringTable.GetString(1522800936),
            StringTable.GetString(1522800914),
            StringTable.GetString(1522800900),
            StringTable.GetString(1522800910),
            StringTable.GetString(1522801136),
            StringTable.GetString(1522801146),
            StringTable.GetString(1522801132),
            StringTable.GetString(1522801110),
            StringTable.GetString(1522801112),
            StringTable.GetString(1522801090),
            StringTable.GetString(1522801076),
            StringTable.GetString(1522801086),
            StringTable.GetString(1522801056),
            StringTable.GetString(1522801045),
            StringTable.GetString(1522801055),
            StringTable.GetString(1522801024),
            StringTable.GetString(1522801034),
            StringTable.GetString(1522800764),
            StringTable.GetString(1522800742),
            StringTable.GetString(1522800744),
            StringTable.GetString(1522800722),
            StringTable.GetString(1522800708),
            StringTable.GetString(1522800718),
            StringTable.GetString(1522800688),
            StringTable.GetString(1522800698),
            StringTable.GetString(1522800684),
            StringTable.GetString(1522800662),
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null,
            StringTable.GetString(1522800667),
            StringTable.GetString(1522800652),
            StringTable.GetString(1522800881),
            StringTable.GetString(1522800890),
            StringTable.GetString(1522800879),
            StringTable.GetString(1522800848),
            StringTable.GetString(1522800837),
            StringTable.GetString(1522800846),
            StringTable.GetString(1522800819),
            StringTable.GetString(1522800804),
            StringTable.GetString(1522800809),
            StringTable.GetString(1522800786),
            StringTable.GetString(1522800775),
            StringTable.GetString(1522800776),
            StringTable.GetString(1522801533),
            StringTable.GetString(1522801510),
            StringTable.GetString(1522801515),
            StringTable.GetString(1522801500),
            StringTable.GetString(1522801473),
            StringTable.GetString(1522801482),
            StringTable.GetString(1522801471),
            StringTable.GetString(1522801440),
            StringTable.GetString(1522801429),
            StringTable.GetString(1522801438),
            StringTable.GetString(1522801411),
            StringTable.GetString(1522801652),
            StringTable.GetString(1522801657),
            StringTable.GetString(1522801634),
            StringTable.GetString(1522801623),
            StringTable.GetString(1522801624),
            StringTable.GetString(1522801613),
            StringTable.GetString(1522801590),
            StringTable.GetString(1522801595),
            StringTable.GetString(1522801580),
            StringTable.GetString(1522801553),
            StringTable.GetString(1522801562),
            StringTable.GetString(1522801551),
            StringTable.GetString(1522801264),
            StringTable.GetString(1522801253),
            StringTable.GetString(1522801262),
            StringTable.GetString(1522801235),
            StringTable.GetString(1522801220),
            StringTable.GetString(1522801225),
            StringTable.GetString(1522801202),
            StringTable.GetString(1522801191),
            StringTable.GetString(1522801192),
            StringTable.GetString(1522801181),
            StringTable.GetString(1522801158),
            StringTable.GetString(1522801163),
            StringTable.GetString(1522801404),
            StringTable.GetString(1522801377),
            StringTable.GetString(1522801386),
            StringTable.GetString(1522801375),
            StringTable.GetString(1522801344),
            StringTable.GetString(1522801333),
            StringTable.GetString(1522801342),
            StringTable.GetString(1522801315),
            StringTable.GetString(1522801300),
            StringTable.GetString(1522801305),
            StringTable.GetString(1522801282),
            StringTable.GetString(1522799991),
            StringTable.GetString(1522799992),
            StringTable.GetString(1522799981),
            StringTable.GetString(1522799958),
            StringTable.GetString(1522799963),
            StringTable.GetString(1522799948),
            StringTable.GetString(1522799921),
            StringTable.GetString(1522799930),
            StringTable.GetString(1522799919),
            StringTable.GetString(1522799888),
            StringTable.GetString(1522799877),
            StringTable.GetString(1522799886),
            StringTable.GetString(1522800115),
            StringTable.GetString(1522800100),
            StringTable.GetString(1522800105),
            StringTable.GetString(1522800082),
            StringTable.GetString(1522800071),
            StringTable.GetString(1522800072),
            StringTable.GetString(1522800061),
            null,
            StringTable.GetString(1522800038),
            StringTable.GetString(1522800043),
            StringTable.GetString(1522800028),
            StringTable.GetString(1522800001),
            StringTable.GetString(1522800010),
            StringTable.GetString(1522799743),
            StringTable.GetString(1522799712),
            StringTable.GetString(1522799701),
            StringTable.GetString(1522799710),
            StringTable.GetString(1522799683),
            StringTable.GetString(1522799668),
            StringTable.GetString(1522799673),
            StringTable.GetString(1522799650),
            StringTable.GetString(1522799639),
            null
        };
    }
}
