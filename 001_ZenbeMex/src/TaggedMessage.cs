/// <summary>
/// Holds a fixed set of 452 loosely typed values, one object field per integer key, plus a separate
/// Extensions table. ReadFields walks a DrawingDefaults source by index and copies each value into
/// the field whose number matches its key, silently skipping keys that have no field. ClearAll sets
/// every field, Extensions included, back to null, which is the same state the empty constructor
/// leaves. ReadFields only overwrites the keys it finds, so an instance reused for a new source
/// needs ClearAll first or values from the earlier source remain. Adding a key means keeping three
/// places in step: the field, its reset in ClearAll and its case in ReadFields.
/// </summary>
internal sealed class TaggedMessage
{
    /// <summary>
    /// Tag 4 is the only key below 118 that has a field, so ReadFields drops any source key from 0
    /// to 3 or from 5 to 117. Like every tag field here it is typed object, so readers must cast,
    /// and the runtime type stored depends only on what the source returned from ValueAt.
    /// </summary>
    internal object Tag4Value;

    /// <summary>
    /// Keys 118 through 142 form an unbroken run of 25 fields, each filled by its own case in
    /// ReadFields. A field that is null may never have been read, may have been cleared by
    /// ClearAll, or may have received a null value from the source; the class keeps no flag that
    /// tells these cases apart.
    /// </summary>
    internal object Tag118Value;

    internal object Tag119Value;

    internal object Tag120Value;

    internal object Tag121Value;

    internal object Tag122Value;

    internal object Tag123Value;

    internal object Tag124Value;

    internal object Tag125Value;

    internal object Tag126Value;

    internal object Tag127Value;

    internal object Tag128Value;

    internal object Tag129Value;

    internal object Tag130Value;

    internal object Tag131Value;

    internal object Tag132Value;

    internal object Tag133Value;

    internal object Tag134Value;

    internal object Tag135Value;

    internal object Tag136Value;

    internal object Tag137Value;

    internal object Tag138Value;

    internal object Tag139Value;

    internal object Tag140Value;

    internal object Tag141Value;

    internal object Tag142Value;

    /// <summary>
    /// Run of 12 fields for keys 187 to 198. Keys 143 to 186 have no field, so a source entry with
    /// key 150, for example, passes through ReadFields without changing anything.
    /// </summary>
    internal object Tag187Value;

    internal object Tag188Value;

    internal object Tag189Value;

    internal object Tag190Value;

    internal object Tag191Value;

    internal object Tag192Value;

    internal object Tag193Value;

    internal object Tag194Value;

    internal object Tag195Value;

    internal object Tag196Value;

    internal object Tag197Value;

    internal object Tag198Value;

    /// <summary>
    /// Run of 22 fields for keys 240 to 261. Key 262 has neither a field nor a case, so a source
    /// with keys 261, 262 and 263 sets Tag261Value and Tag263Value and discards the 262 entry.
    /// </summary>
    internal object Tag240Value;

    internal object Tag241Value;

    internal object Tag242Value;

    internal object Tag243Value;

    internal object Tag244Value;

    internal object Tag245Value;

    internal object Tag246Value;

    internal object Tag247Value;

    internal object Tag248Value;

    internal object Tag249Value;

    internal object Tag250Value;

    internal object Tag251Value;

    internal object Tag252Value;

    internal object Tag253Value;

    internal object Tag254Value;

    internal object Tag255Value;

    internal object Tag256Value;

    internal object Tag257Value;

    internal object Tag258Value;

    internal object Tag259Value;

    internal object Tag260Value;

    internal object Tag261Value;

    /// <summary>
    /// Run of 8 fields for keys 263 to 270, resuming right after the skipped key 262.
    /// </summary>
    internal object Tag263Value;

    internal object Tag264Value;

    internal object Tag265Value;

    internal object Tag266Value;

    internal object Tag267Value;

    internal object Tag268Value;

    internal object Tag269Value;

    internal object Tag270Value;

    /// <summary>
    /// Keys 277 and 279 stand alone; 271 to 276 and 278 have no field, so ReadFields keeps only
    /// these two keys in that stretch.
    /// </summary>
    internal object Tag277Value;

    internal object Tag279Value;

    /// <summary>
    /// Run of 6 fields for keys 282 to 287; keys 280 and 281 are not stored.
    /// </summary>
    internal object Tag282Value;

    internal object Tag283Value;

    internal object Tag284Value;

    internal object Tag285Value;

    internal object Tag286Value;

    internal object Tag287Value;

    /// <summary>
    /// Key 313 stands alone after a gap from 288 to 312, all of which ReadFields ignores.
    /// </summary>
    internal object Tag313Value;

    /// <summary>
    /// Run of 4 fields for keys 316 to 319; keys 314 and 315 are not stored.
    /// </summary>
    internal object Tag316Value;

    internal object Tag317Value;

    internal object Tag318Value;

    internal object Tag319Value;

    /// <summary>
    /// Run of 20 fields for keys 325 to 344, after a gap that covers 320 to 324.
    /// </summary>
    internal object Tag325Value;

    internal object Tag326Value;

    internal object Tag327Value;

    internal object Tag328Value;

    internal object Tag329Value;

    internal object Tag330Value;

    internal object Tag331Value;

    internal object Tag332Value;

    internal object Tag333Value;

    internal object Tag334Value;

    internal object Tag335Value;

    internal object Tag336Value;

    internal object Tag337Value;

    internal object Tag338Value;

    internal object Tag339Value;

    internal object Tag340Value;

    internal object Tag341Value;

    internal object Tag342Value;

    internal object Tag343Value;

    internal object Tag344Value;

    /// <summary>
    /// Run of 12 fields for keys 378 to 389, after a gap from 345 to 377.
    /// </summary>
    internal object Tag378Value;

    internal object Tag379Value;

    internal object Tag380Value;

    internal object Tag381Value;

    internal object Tag382Value;

    internal object Tag383Value;

    internal object Tag384Value;

    internal object Tag385Value;

    internal object Tag386Value;

    internal object Tag387Value;

    internal object Tag388Value;

    internal object Tag389Value;

    /// <summary>
    /// Run of 22 fields for keys 391 to 412. Key 390 has no field, so it is the one key between 378
    /// and 412 that ReadFields drops.
    /// </summary>
    internal object Tag391Value;

    internal object Tag392Value;

    internal object Tag393Value;

    internal object Tag394Value;

    internal object Tag395Value;

    internal object Tag396Value;

    internal object Tag397Value;

    internal object Tag398Value;

    internal object Tag399Value;

    internal object Tag400Value;

    internal object Tag401Value;

    internal object Tag402Value;

    internal object Tag403Value;

    internal object Tag404Value;

    internal object Tag405Value;

    internal object Tag406Value;

    internal object Tag407Value;

    internal object Tag408Value;

    internal object Tag409Value;

    internal object Tag410Value;

    internal object Tag411Value;

    internal object Tag412Value;

    /// <summary>
    /// Run of 10 fields for keys 414 to 423. Key 413 is skipped, and so is everything from 424 to
    /// 440.
    /// </summary>
    internal object Tag414Value;

    internal object Tag415Value;

    internal object Tag416Value;

    internal object Tag417Value;

    internal object Tag418Value;

    internal object Tag419Value;

    internal object Tag420Value;

    internal object Tag421Value;

    internal object Tag422Value;

    internal object Tag423Value;

    /// <summary>
    /// Run of 12 fields for keys 441 to 452; key 453 has no field.
    /// </summary>
    internal object Tag441Value;

    internal object Tag442Value;

    internal object Tag443Value;

    internal object Tag444Value;

    internal object Tag445Value;

    internal object Tag446Value;

    internal object Tag447Value;

    internal object Tag448Value;

    internal object Tag449Value;

    internal object Tag450Value;

    internal object Tag451Value;

    internal object Tag452Value;

    /// <summary>
    /// Run of 18 fields for keys 454 to 471; key 472 has no field.
    /// </summary>
    internal object Tag454Value;

    internal object Tag455Value;

    internal object Tag456Value;

    internal object Tag457Value;

    internal object Tag458Value;

    internal object Tag459Value;

    internal object Tag460Value;

    internal object Tag461Value;

    internal object Tag462Value;

    internal object Tag463Value;

    internal object Tag464Value;

    internal object Tag465Value;

    internal object Tag466Value;

    internal object Tag467Value;

    internal object Tag468Value;

    internal object Tag469Value;

    internal object Tag470Value;

    internal object Tag471Value;

    /// <summary>
    /// Run of 10 fields for keys 473 to 482, followed by a gap from 483 to 502.
    /// </summary>
    internal object Tag473Value;

    internal object Tag474Value;

    internal object Tag475Value;

    internal object Tag476Value;

    internal object Tag477Value;

    internal object Tag478Value;

    internal object Tag479Value;

    internal object Tag480Value;

    internal object Tag481Value;

    internal object Tag482Value;

    /// <summary>
    /// Run of 37 fields for keys 503 to 539, the longest unbroken run in the class.
    /// </summary>
    internal object Tag503Value;

    internal object Tag504Value;

    internal object Tag505Value;

    internal object Tag506Value;

    internal object Tag507Value;

    internal object Tag508Value;

    internal object Tag509Value;

    internal object Tag510Value;

    internal object Tag511Value;

    internal object Tag512Value;

    internal object Tag513Value;

    internal object Tag514Value;

    internal object Tag515Value;

    internal object Tag516Value;

    internal object Tag517Value;

    internal object Tag518Value;

    internal object Tag519Value;

    internal object Tag520Value;

    internal object Tag521Value;

    internal object Tag522Value;

    internal object Tag523Value;

    internal object Tag524Value;

    internal object Tag525Value;

    internal object Tag526Value;

    internal object Tag527Value;

    internal object Tag528Value;

    internal object Tag529Value;

    internal object Tag530Value;

    internal object Tag531Value;

    internal object Tag532Value;

    internal object Tag533Value;

    internal object Tag534Value;

    internal object Tag535Value;

    internal object Tag536Value;

    internal object Tag537Value;

    internal object Tag538Value;

    internal object Tag539Value;

    /// <summary>
    /// Run of 14 fields for keys 574 to 587, after a gap from 540 to 573.
    /// </summary>
    internal object Tag574Value;

    internal object Tag575Value;

    internal object Tag576Value;

    internal object Tag577Value;

    internal object Tag578Value;

    internal object Tag579Value;

    internal object Tag580Value;

    internal object Tag581Value;

    internal object Tag582Value;

    internal object Tag583Value;

    internal object Tag584Value;

    internal object Tag585Value;

    internal object Tag586Value;

    internal object Tag587Value;

    /// <summary>
    /// Run of 15 fields for keys 639 to 653, after a gap from 588 to 638.
    /// </summary>
    internal object Tag639Value;

    internal object Tag640Value;

    internal object Tag641Value;

    internal object Tag642Value;

    internal object Tag643Value;

    internal object Tag644Value;

    internal object Tag645Value;

    internal object Tag646Value;

    internal object Tag647Value;

    internal object Tag648Value;

    internal object Tag649Value;

    internal object Tag650Value;

    internal object Tag651Value;

    internal object Tag652Value;

    internal object Tag653Value;

    /// <summary>
    /// Keys 663 and 666 stand alone. Keys 654 to 662, 664, 665 and 667 to 699 have no field.
    /// </summary>
    internal object Tag663Value;

    internal object Tag666Value;

    /// <summary>
    /// Run of 31 fields for keys 700 to 730.
    /// </summary>
    internal object Tag700Value;

    internal object Tag701Value;

    internal object Tag702Value;

    internal object Tag703Value;

    internal object Tag704Value;

    internal object Tag705Value;

    internal object Tag706Value;

    internal object Tag707Value;

    internal object Tag708Value;

    internal object Tag709Value;

    internal object Tag710Value;

    internal object Tag711Value;

    internal object Tag712Value;

    internal object Tag713Value;

    internal object Tag714Value;

    internal object Tag715Value;

    internal object Tag716Value;

    internal object Tag717Value;

    internal object Tag718Value;

    internal object Tag719Value;

    internal object Tag720Value;

    internal object Tag721Value;

    internal object Tag722Value;

    internal object Tag723Value;

    internal object Tag724Value;

    internal object Tag725Value;

    internal object Tag726Value;

    internal object Tag727Value;

    internal object Tag728Value;

    internal object Tag729Value;

    internal object Tag730Value;

    /// <summary>
    /// Run of 5 fields for keys 763 to 767, after a gap from 731 to 762.
    /// </summary>
    internal object Tag763Value;

    internal object Tag764Value;

    internal object Tag765Value;

    internal object Tag766Value;

    internal object Tag767Value;

    /// <summary>
    /// Run of 4 fields for keys 771 to 774; keys 768 to 770 are not stored.
    /// </summary>
    internal object Tag771Value;

    internal object Tag772Value;

    internal object Tag773Value;

    internal object Tag774Value;

    /// <summary>
    /// Run of 4 fields for keys 777 to 780; keys 775 and 776 are not stored.
    /// </summary>
    internal object Tag777Value;

    internal object Tag778Value;

    internal object Tag779Value;

    internal object Tag780Value;

    /// <summary>
    /// Run of 9 fields for keys 822 to 830, after a gap from 781 to 821.
    /// </summary>
    internal object Tag822Value;

    internal object Tag823Value;

    internal object Tag824Value;

    internal object Tag825Value;

    internal object Tag826Value;

    internal object Tag827Value;

    internal object Tag828Value;

    internal object Tag829Value;

    internal object Tag830Value;

    /// <summary>
    /// Run of 6 fields for keys 832 to 837; key 831 has no field.
    /// </summary>
    internal object Tag832Value;

    internal object Tag833Value;

    internal object Tag834Value;

    internal object Tag835Value;

    internal object Tag836Value;

    internal object Tag837Value;

    /// <summary>
    /// Run of 9 fields for keys 889 to 897, after a gap from 838 to 888.
    /// </summary>
    internal object Tag889Value;

    internal object Tag890Value;

    internal object Tag891Value;

    internal object Tag892Value;

    internal object Tag893Value;

    internal object Tag894Value;

    internal object Tag895Value;

    internal object Tag896Value;

    internal object Tag897Value;

    /// <summary>
    /// Tag4157Value is declared here, between 897 and 898, and ClearAll resets it at the matching
    /// position, while its case in ReadFields comes last, after 4155. Position has no effect on
    /// behaviour, so search for the key by number, not by place, to find all three spots that
    /// handle 4157.
    /// </summary>
    internal object Tag4157Value;

    /// <summary>
    /// Run of 7 fields for keys 898 to 904, continuing the 889 run after the out-of-place 4157
    /// field.
    /// </summary>
    internal object Tag898Value;

    internal object Tag899Value;

    internal object Tag900Value;

    internal object Tag901Value;

    internal object Tag902Value;

    internal object Tag903Value;

    internal object Tag904Value;

    /// <summary>
    /// Run of 18 fields for keys 909 to 926; keys 905 to 908 are not stored.
    /// </summary>
    internal object Tag909Value;

    internal object Tag910Value;

    internal object Tag911Value;

    internal object Tag912Value;

    internal object Tag913Value;

    internal object Tag914Value;

    internal object Tag915Value;

    internal object Tag916Value;

    internal object Tag917Value;

    internal object Tag918Value;

    internal object Tag919Value;

    internal object Tag920Value;

    internal object Tag921Value;

    internal object Tag922Value;

    internal object Tag923Value;

    internal object Tag924Value;

    internal object Tag925Value;

    internal object Tag926Value;

    /// <summary>
    /// Keys 937 and 938 form a pair after a gap from 927 to 936.
    /// </summary>
    internal object Tag937Value;

    internal object Tag938Value;

    /// <summary>
    /// Run of 16 fields for keys 944 to 959; keys 939 to 943 are not stored.
    /// </summary>
    internal object Tag944Value;

    internal object Tag945Value;

    internal object Tag946Value;

    internal object Tag947Value;

    internal object Tag948Value;

    internal object Tag949Value;

    internal object Tag950Value;

    internal object Tag951Value;

    internal object Tag952Value;

    internal object Tag953Value;

    internal object Tag954Value;

    internal object Tag955Value;

    internal object Tag956Value;

    internal object Tag957Value;

    internal object Tag958Value;

    internal object Tag959Value;

    /// <summary>
    /// Key 1087 stands alone between 960 and 1279; ReadFields ignores every other key in that
    /// range.
    /// </summary>
    internal object Tag1087Value;

    /// <summary>
    /// Run of 10 fields for keys 1280 to 1289.
    /// </summary>
    internal object Tag1280Value;

    internal object Tag1281Value;

    internal object Tag1282Value;

    internal object Tag1283Value;

    internal object Tag1284Value;

    internal object Tag1285Value;

    internal object Tag1286Value;

    internal object Tag1287Value;

    internal object Tag1288Value;

    internal object Tag1289Value;

    /// <summary>
    /// Run of 4 fields for keys 1340 to 1343.
    /// </summary>
    internal object Tag1340Value;

    internal object Tag1341Value;

    internal object Tag1342Value;

    internal object Tag1343Value;

    /// <summary>
    /// Run of 3 fields for keys 1728 to 1730.
    /// </summary>
    internal object Tag1728Value;

    internal object Tag1729Value;

    internal object Tag1730Value;

    /// <summary>
    /// Run of 3 fields for keys 1790 to 1792.
    /// </summary>
    internal object Tag1790Value;

    internal object Tag1791Value;

    internal object Tag1792Value;

    /// <summary>
    /// Key 1855 stands alone between 1793 and 1920.
    /// </summary>
    internal object Tag1855Value;

    /// <summary>
    /// Run of 8 fields for keys 1921 to 1928.
    /// </summary>
    internal object Tag1921Value;

    internal object Tag1922Value;

    internal object Tag1923Value;

    internal object Tag1924Value;

    internal object Tag1925Value;

    internal object Tag1926Value;

    internal object Tag1927Value;

    internal object Tag1928Value;

    /// <summary>
    /// Keys 1980 to 1991 all have fields. They are declared as 1980 to 1983, then 1986 and 1987,
    /// then 1984 and 1985, then 1988 to 1991. ClearAll and the switch in ReadFields follow the same
    /// order, which changes nothing because each key maps to its own field.
    /// </summary>
    internal object Tag1980Value;

    internal object Tag1981Value;

    internal object Tag1982Value;

    internal object Tag1983Value;

    /// <summary>
    /// Keys 1986 and 1987 come before 1984 and 1985 only in the text. When adding a key near here,
    /// check the whole 1980 to 1991 block rather than assuming numeric order.
    /// </summary>
    internal object Tag1986Value;

    internal object Tag1987Value;

    /// <summary>
    /// Keys 1984 and 1985 complete the 1980 to 1991 block, out of numeric order.
    /// </summary>
    internal object Tag1984Value;

    internal object Tag1985Value;

    /// <summary>
    /// Run of 4 fields for keys 1988 to 1991, the last keys below 4096.
    /// </summary>
    internal object Tag1988Value;

    internal object Tag1989Value;

    internal object Tag1990Value;

    internal object Tag1991Value;

    /// <summary>
    /// Run of 4 fields for keys 4096 to 4099; keys 1992 to 4095 have no field.
    /// </summary>
    internal object Tag4096Value;

    internal object Tag4097Value;

    internal object Tag4098Value;

    internal object Tag4099Value;

    /// <summary>
    /// Run of 3 fields for keys 4102 to 4104; keys 4100 and 4101 are not stored.
    /// </summary>
    internal object Tag4102Value;

    internal object Tag4103Value;

    internal object Tag4104Value;

    /// <summary>
    /// Run of 4 fields for keys 4106 to 4109; key 4105 is not stored.
    /// </summary>
    internal object Tag4106Value;

    internal object Tag4107Value;

    internal object Tag4108Value;

    internal object Tag4109Value;

    /// <summary>
    /// Tag4111Value is declared before Tag4110Value, and ClearAll follows that order, while the
    /// switch handles 4110 first. Either order gives the same result, since each key writes only
    /// its own field.
    /// </summary>
    internal object Tag4111Value;

    internal object Tag4110Value;

    /// <summary>
    /// Run of 11 fields for keys 4112 to 4122; key 4123 is not stored.
    /// </summary>
    internal object Tag4112Value;

    internal object Tag4113Value;

    internal object Tag4114Value;

    internal object Tag4115Value;

    internal object Tag4116Value;

    internal object Tag4117Value;

    internal object Tag4118Value;

    internal object Tag4119Value;

    internal object Tag4120Value;

    internal object Tag4121Value;

    internal object Tag4122Value;

    /// <summary>
    /// Run of 9 fields for keys 4124 to 4132.
    /// </summary>
    internal object Tag4124Value;

    internal object Tag4125Value;

    internal object Tag4126Value;

    internal object Tag4127Value;

    internal object Tag4128Value;

    internal object Tag4129Value;

    internal object Tag4130Value;

    internal object Tag4131Value;

    internal object Tag4132Value;

    /// <summary>
    /// Run of 10 fields for keys 4140 to 4149; keys 4133 to 4139 are not stored.
    /// </summary>
    internal object Tag4140Value;

    internal object Tag4141Value;

    internal object Tag4142Value;

    internal object Tag4143Value;

    internal object Tag4144Value;

    internal object Tag4145Value;

    internal object Tag4146Value;

    internal object Tag4147Value;

    internal object Tag4148Value;

    internal object Tag4149Value;

    /// <summary>
    /// Keys 4154 and 4155 are the last declared pair. With 4157 declared earlier, the stored keys
    /// stop at 4157, so ReadFields drops 4150 to 4153, 4156 and anything above 4157.
    /// </summary>
    internal object Tag4154Value;

    internal object Tag4155Value;

    /// <summary>
    /// Extensions is kept apart from the tag fields. ReadFields never writes it, so whatever is
    /// assigned there stays across reads until ClearAll sets it back to null.
    /// </summary>
    internal LookupTable2<Extension> Extensions;

    /// <summary>
    /// The constructor does no work. Every tag field and Extensions start at null, the same state
    /// ClearAll leaves, so a new instance and a cleared one behave alike.
    /// </summary>
    public TaggedMessage()
    {

    }

    /// <summary>
    /// ClearAll sets all 452 tag fields and Extensions to null, dropping every reference the
    /// instance held. Call it before ReadFields when an instance is reused for a different source,
    /// because ReadFields writes only the keys it finds and would leave earlier values mixed with
    /// new ones. A field added to the class without a matching line here would keep its value
    /// across reuse.
    /// </summary>
    internal void ClearAll()
    {
        // Assignments run in declaration order. No step depends on another, so reordering them has
        // no effect.
        Tag4Value = null;
        Tag118Value = null;
        Tag119Value = null;
        Tag120Value = null;
        Tag121Value = null;
        Tag122Value = null;
        Tag123Value = null;
        Tag124Value = null;
        Tag125Value = null;
        Tag126Value = null;
        Tag127Value = null;
        Tag128Value = null;
        Tag129Value = null;
        Tag130Value = null;
        Tag131Value = null;
        Tag132Value = null;
        Tag133Value = null;
        Tag134Value = null;
        Tag135Value = null;
        Tag136Value = null;
        Tag137Value = null;
        Tag138Value = null;
        Tag139Value = null;
        Tag140Value = null;
        Tag141Value = null;
        Tag142Value = null;
        Tag187Value = null;
        Tag188Value = null;
        Tag189Value = null;
        Tag190Value = null;
        Tag191Value = null;
        Tag192Value = null;
        Tag193Value = null;
        Tag194Value = null;
        Tag195Value = null;
        Tag196Value = null;
        Tag197Value = null;
        Tag198Value = null;
        Tag240Value = null;
        Tag241Value = null;
        Tag242Value = null;
        Tag243Value = null;
        Tag244Value = null;
        Tag245Value = null;
        Tag246Value = null;
        Tag247Value = null;
        Tag248Value = null;
        Tag249Value = null;
        Tag250Value = null;
        Tag251Value = null;
        Tag252Value = null;
        Tag253Value = null;
        Tag254Value = null;
        Tag255Value = null;
        Tag256Value = null;
        Tag257Value = null;
        Tag258Value = null;
        Tag259Value = null;
        Tag260Value = null;
        Tag261Value = null;
        Tag263Value = null;
        Tag264Value = null;
        Tag265Value = null;
        Tag266Value = null;
        Tag267Value = null;
        Tag268Value = null;
        Tag269Value = null;
        Tag270Value = null;
        Tag277Value = null;
        Tag279Value = null;
        Tag282Value = null;
        Tag283Value = null;
        Tag284Value = null;
        Tag285Value = null;
        Tag286Value = null;
        Tag287Value = null;
        Tag313Value = null;
        Tag316Value = null;
        Tag317Value = null;
        Tag318Value = null;
        Tag319Value = null;
        Tag325Value = null;
        Tag326Value = null;
        Tag327Value = null;
        Tag328Value = null;
        Tag329Value = null;
        Tag330Value = null;
        Tag331Value = null;
        Tag332Value = null;
        Tag333Value = null;
        Tag334Value = null;
        Tag335Value = null;
        Tag336Value = null;
        Tag337Value = null;
        Tag338Value = null;
        Tag339Value = null;
        Tag340Value = null;
        Tag341Value = null;
        Tag342Value = null;
        Tag343Value = null;
        Tag344Value = null;
        Tag378Value = null;
        Tag379Value = null;
        Tag380Value = null;
        Tag381Value = null;
        Tag382Value = null;
        Tag383Value = null;
        Tag384Value = null;
        Tag385Value = null;
        Tag386Value = null;
        Tag387Value = null;
        Tag388Value = null;
        Tag389Value = null;
        Tag391Value = null;
        Tag392Value = null;
        Tag393Value = null;
        Tag394Value = null;
        Tag395Value = null;
        Tag396Value = null;
        Tag397Value = null;
        Tag398Value = null;
        Tag399Value = null;
        Tag400Value = null;
        Tag401Value = null;
        Tag402Value = null;
        Tag403Value = null;
        Tag404Value = null;
        Tag405Value = null;
        Tag406Value = null;
        Tag407Value = null;
        Tag408Value = null;
        Tag409Value = null;
        Tag410Value = null;
        Tag411Value = null;
        Tag412Value = null;
        Tag414Value = null;
        Tag415Value = null;
        Tag416Value = null;
        Tag417Value = null;
        Tag418Value = null;
        Tag419Value = null;
        Tag420Value = null;
        Tag421Value = null;
        Tag422Value = null;
        Tag423Value = null;
        Tag441Value = null;
        Tag442Value = null;
        Tag443Value = null;
        Tag444Value = null;
        Tag445Value = null;
        Tag446Value = null;
        Tag447Value = null;
        Tag448Value = null;
        Tag449Value = null;
        Tag450Value = null;
        Tag451Value = null;
        Tag452Value = null;
        Tag454Value = null;
        Tag455Value = null;
        Tag456Value = null;
        Tag457Value = null;
        Tag458Value = null;
        Tag459Value = null;
        Tag460Value = null;
        Tag461Value = null;
        Tag462Value = null;
        Tag463Value = null;
        Tag464Value = null;
        Tag465Value = null;
        Tag466Value = null;
        Tag467Value = null;
        Tag468Value = null;
        Tag469Value = null;
        Tag470Value = null;
        Tag471Value = null;
        Tag473Value = null;
        Tag474Value = null;
        Tag475Value = null;
        Tag476Value = null;
        Tag477Value = null;
        Tag478Value = null;
        Tag479Value = null;
        Tag480Value = null;
        Tag481Value = null;
        Tag482Value = null;
        Tag503Value = null;
        Tag504Value = null;
        Tag505Value = null;
        Tag506Value = null;
        Tag507Value = null;
        Tag508Value = null;
        Tag509Value = null;
        Tag510Value = null;
        Tag511Value = null;
        Tag512Value = null;
        Tag513Value = null;
        Tag514Value = null;
        Tag515Value = null;
        Tag516Value = null;
        Tag517Value = null;
        Tag518Value = null;
        Tag519Value = null;
        Tag520Value = null;
        Tag521Value = null;
        Tag522Value = null;
        Tag523Value = null;
        Tag524Value = null;
        Tag525Value = null;
        Tag526Value = null;
        Tag527Value = null;
        Tag528Value = null;
        Tag529Value = null;
        Tag530Value = null;
        Tag531Value = null;
        Tag532Value = null;
        Tag533Value = null;
        Tag534Value = null;
        Tag535Value = null;
        Tag536Value = null;
        Tag537Value = null;
        Tag538Value = null;
        Tag539Value = null;
        Tag574Value = null;
        Tag575Value = null;
        Tag576Value = null;
        Tag577Value = null;
        Tag578Value = null;
        Tag579Value = null;
        Tag580Value = null;
        Tag581Value = null;
        Tag582Value = null;
        Tag583Value = null;
        Tag584Value = null;
        Tag585Value = null;
        Tag586Value = null;
        Tag587Value = null;
        Tag639Value = null;
        Tag640Value = null;
        Tag641Value = null;
        Tag642Value = null;
        Tag643Value = null;
        Tag644Value = null;
        Tag645Value = null;
        Tag646Value = null;
        Tag647Value = null;
        Tag648Value = null;
        Tag649Value = null;
        Tag650Value = null;
        Tag651Value = null;
        Tag652Value = null;
        Tag653Value = null;
        Tag663Value = null;
        Tag666Value = null;
        Tag700Value = null;
        Tag701Value = null;
        Tag702Value = null;
        Tag703Value = null;
        Tag704Value = null;
        Tag705Value = null;
        Tag706Value = null;
        Tag707Value = null;
        Tag708Value = null;
        Tag709Value = null;
        Tag710Value = null;
        Tag711Value = null;
        Tag712Value = null;
        Tag713Value = null;
        Tag714Value = null;
        Tag715Value = null;
        Tag716Value = null;
        Tag717Value = null;
        Tag718Value = null;
        Tag719Value = null;
        Tag720Value = null;
        Tag721Value = null;
        Tag722Value = null;
        Tag723Value = null;
        Tag724Value = null;
        Tag725Value = null;
        Tag726Value = null;
        Tag727Value = null;
        Tag728Value = null;
        Tag729Value = null;
        Tag730Value = null;
        Tag763Value = null;
        Tag764Value = null;
        Tag765Value = null;
        Tag766Value = null;
        Tag767Value = null;
        Tag771Value = null;
        Tag772Value = null;
        Tag773Value = null;
        Tag774Value = null;
        Tag777Value = null;
        Tag778Value = null;
        Tag779Value = null;
        Tag780Value = null;
        Tag822Value = null;
        Tag823Value = null;
        Tag824Value = null;
        Tag825Value = null;
        Tag826Value = null;
        Tag827Value = null;
        Tag828Value = null;
        Tag829Value = null;
        Tag830Value = null;
        Tag832Value = null;
        Tag833Value = null;
        Tag834Value = null;
        Tag835Value = null;
        Tag836Value = null;
        Tag837Value = null;
        Tag889Value = null;
        Tag890Value = null;
        Tag891Value = null;
        Tag892Value = null;
        Tag893Value = null;
        Tag894Value = null;
        Tag895Value = null;
        Tag896Value = null;
        Tag897Value = null;
        // Tag4157Value is reset here to mirror its declaration between 897 and 898, not its
        // numeric place.
        Tag4157Value = null;
        Tag898Value = null;
        Tag899Value = null;
        Tag900Value = null;
        Tag901Value = null;
        Tag902Value = null;
        Tag903Value = null;
        Tag904Value = null;
        Tag909Value = null;
        Tag910Value = null;
        Tag911Value = null;
        Tag912Value = null;
        Tag913Value = null;
        Tag914Value = null;
        Tag915Value = null;
        Tag916Value = null;
        Tag917Value = null;
        Tag918Value = null;
        Tag919Value = null;
        Tag920Value = null;
        Tag921Value = null;
        Tag922Value = null;
        Tag923Value = null;
        Tag924Value = null;
        Tag925Value = null;
        Tag926Value = null;
        Tag937Value = null;
        Tag938Value = null;
        Tag944Value = null;
        Tag945Value = null;
        Tag946Value = null;
        Tag947Value = null;
        Tag948Value = null;
        Tag949Value = null;
        Tag950Value = null;
        Tag951Value = null;
        Tag952Value = null;
        Tag953Value = null;
        Tag954Value = null;
        Tag955Value = null;
        Tag956Value = null;
        Tag957Value = null;
        Tag958Value = null;
        Tag959Value = null;
        Tag1087Value = null;
        Tag1280Value = null;
        Tag1281Value = null;
        Tag1282Value = null;
        Tag1283Value = null;
        Tag1284Value = null;
        Tag1285Value = null;
        Tag1286Value = null;
        Tag1287Value = null;
        Tag1288Value = null;
        Tag1289Value = null;
        Tag1340Value = null;
        Tag1341Value = null;
        Tag1342Value = null;
        Tag1343Value = null;
        Tag1728Value = null;
        Tag1729Value = null;
        Tag1730Value = null;
        Tag1790Value = null;
        Tag1791Value = null;
        Tag1792Value = null;
        Tag1855Value = null;
        Tag1921Value = null;
        Tag1922Value = null;
        Tag1923Value = null;
        Tag1924Value = null;
        Tag1925Value = null;
        Tag1926Value = null;
        Tag1927Value = null;
        Tag1928Value = null;
        Tag1980Value = null;
        Tag1981Value = null;
        Tag1982Value = null;
        Tag1983Value = null;
        // 1986 and 1987 are reset before 1984 and 1985, mirroring the declarations.
        Tag1986Value = null;
        Tag1987Value = null;
        Tag1984Value = null;
        Tag1985Value = null;
        Tag1988Value = null;
        Tag1989Value = null;
        Tag1990Value = null;
        Tag1991Value = null;
        Tag4096Value = null;
        Tag4097Value = null;
        Tag4098Value = null;
        Tag4099Value = null;
        Tag4102Value = null;
        Tag4103Value = null;
        Tag4104Value = null;
        Tag4106Value = null;
        Tag4107Value = null;
        Tag4108Value = null;
        Tag4109Value = null;
        // 4111 is reset before 4110, mirroring the declarations.
        Tag4111Value = null;
        Tag4110Value = null;
        Tag4112Value = null;
        Tag4113Value = null;
        Tag4114Value = null;
        Tag4115Value = null;
        Tag4116Value = null;
        Tag4117Value = null;
        Tag4118Value = null;
        Tag4119Value = null;
        Tag4120Value = null;
        Tag4121Value = null;
        Tag4122Value = null;
        Tag4124Value = null;
        Tag4125Value = null;
        Tag4126Value = null;
        Tag4127Value = null;
        Tag4128Value = null;
        Tag4129Value = null;
        Tag4130Value = null;
        Tag4131Value = null;
        Tag4132Value = null;
        Tag4140Value = null;
        Tag4141Value = null;
        Tag4142Value = null;
        Tag4143Value = null;
        Tag4144Value = null;
        Tag4145Value = null;
        Tag4146Value = null;
        Tag4147Value = null;
        Tag4148Value = null;
        Tag4149Value = null;
        Tag4154Value = null;
        Tag4155Value = null;
        // Extensions is reset last. This is the only place in the class that assigns it.
        Extensions = null;
    }

    /// <summary>
    /// ReadFields makes a single forward pass over source by index and copies each value into the
    /// field with the same number. It clears nothing first, so a field whose key is missing from
    /// source keeps what it held. A key with no matching case is ignored without error. When a key
    /// appears more than once, the entry with the higher index wins because it is assigned last. A
    /// null value is stored as null and so clears that field.
    /// </summary>
    internal void ReadFields(DrawingDefaults source)
    {
        // Count() is called once and kept in count, so the loop visits indexes 0 to count minus 1.
        // A count of 0 or less runs no iterations and leaves the instance unchanged. If source
        // grows while the loop runs, the extra indexes are not visited.
        for (
        int count = source.Count(), index = 0;
        index < count;
        index ++
        ) {
            // KeyAt and ValueAt use the same index, so each key and value are read as a pair from
            // one source position.
            int key = source.KeyAt(index);
            // The value is fetched before the switch, even when the key has no case, so every
            // entry costs one ValueAt call whether it is kept or not.
            object value = source.ValueAt(index);
            // The switch has 452 cases, one for each tag field, and each assigns value to the
            // field with the same number and then breaks. There is no default case, so an unknown
            // key such as 262 makes no assignment. For example, entries (4, a), (262, b), (4, c)
            // leave Tag4Value holding c: b is discarded and a is overwritten.
            switch (key) {
            // Key 4 is the only case below 118.
            case 4: //  option 4
                Tag4Value = value;

                break;

            case 118: //  option 118
                Tag118Value = value;

                break;

            case 119: //  option 119
                Tag119Value = value;

                break;

            case 120: //  option 120
                Tag120Value = value;

                break;

            case 121: //  option 121
                Tag121Value = value;

                break;

            case 122: //  option 122
                Tag122Value = value;

                break;

            case 123: //  option 123
                Tag123Value = value;

                break;

            case 124: //  option 124
                Tag124Value = value;

                break;

            case 125: //  option 125
                Tag125Value = value;

                break;

            case 126: //  option 126
                Tag126Value = value;

                break;

            case 127: //  option 127
                Tag127Value = value;

                break;

            case 128: //  option 128
                Tag128Value = value;

                break;

            case 129: //  option 129
                Tag129Value = value;

                break;

            case 130: //  option 130
                Tag130Value = value;

                break;

            case 131: //  option 131
                Tag131Value = value;

                break;

            case 132: //  option 132
                Tag132Value = value;

                break;

            case 133: //  option 133
                Tag133Value = value;

                break;

            case 134: //  option 134
                Tag134Value = value;

                break;

            case 135: //  option 135
                Tag135Value = value;

                break;

            case 136: //  option 136
                Tag136Value = value;

                break;

            case 137: //  option 137
                Tag137Value = value;

                break;

            case 138: //  option 138
                Tag138Value = value;

                break;

            case 139: //  option 139
                Tag139Value = value;

                break;

            case 140: //  option 140
                Tag140Value = value;

                break;

            case 141: //  option 141
                Tag141Value = value;

                break;

            case 142: //  option 142
                Tag142Value = value;

                break;

            // No case exists for keys 143 to 186; the cases resume at 187.
            case 187: //  option 187
                Tag187Value = value;

                break;

            case 188: //  option 188
                Tag188Value = value;

                break;

            case 189: //  option 189
                Tag189Value = value;

                break;

            case 190: //  option 190
                Tag190Value = value;

                break;

            case 191: //  option 191
                Tag191Value = value;

                break;

            case 192: //  option 192
                Tag192Value = value;

                break;

            case 193: //  option 193
                Tag193Value = value;

                break;

            case 194: //  option 194
                Tag194Value = value;

                break;

            case 195: //  option 195
                Tag195Value = value;

                break;

            case 196: //  option 196
                Tag196Value = value;

                break;

            case 197: //  option 197
                Tag197Value = value;

                break;

            case 198: //  option 198
                Tag198Value = value;

                break;

            case 240: //  option 240
                Tag240Value = value;

                break;

            case 241: //  option 241
                Tag241Value = value;

                break;

            case 242: //  option 242
                Tag242Value = value;

                break;

            case 243: //  option 243
                Tag243Value = value;

                break;

            case 244: //  option 244
                Tag244Value = value;

                break;

            case 245: //  option 245
                Tag245Value = value;

                break;

            case 246: //  option 246
                Tag246Value = value;

                break;

            case 247: //  option 247
                Tag247Value = value;

                break;

            case 248: //  option 248
                Tag248Value = value;

                break;

            case 249: //  option 249
                Tag249Value = value;

                break;

            case 250: //  option 250
                Tag250Value = value;

                break;

            case 251: //  option 251
                Tag251Value = value;

                break;

            case 252: //  option 252
                Tag252Value = value;

                break;

            case 253: //  option 253
                Tag253Value = value;

                break;

            case 254: //  option 254
                Tag254Value = value;

                break;

            case 255: //  option 255
                Tag255Value = value;

                break;

            case 256: //  option 256
                Tag256Value = value;

                break;

            case 257: //  option 257
                Tag257Value = value;

                break;

            case 258: //  option 258
                Tag258Value = value;

                break;

            case 259: //  option 259
                Tag259Value = value;

                break;

            case 260: //  option 260
                Tag260Value = value;

                break;

            case 261: //  option 261
                Tag261Value = value;

                break;

            // There is no case for 262, so an entry with that key goes straight on to the next
            // loop step.
            case 263: //  option 263
                Tag263Value = value;

                break;

            case 264: //  option 264
                Tag264Value = value;

                break;

            case 265: //  option 265
                Tag265Value = value;

                break;

            case 266: //  option 266
                Tag266Value = value;

                break;

            case 267: //  option 267
                Tag267Value = value;

                break;

            case 268: //  option 268
                Tag268Value = value;

                break;

            case 269: //  option 269
                Tag269Value = value;

                break;

            case 270: //  option 270
                Tag270Value = value;

                break;

            // 277 and 279 are the only cases between 271 and 281.
            case 277: //  option 277
                Tag277Value = value;

                break;

            case 279: //  option 279
                Tag279Value = value;

                break;

            case 282: //  option 282
                Tag282Value = value;

                break;

            case 283: //  option 283
                Tag283Value = value;

                break;

            case 284: //  option 284
                Tag284Value = value;

                break;

            case 285: //  option 285
                Tag285Value = value;

                break;

            case 286: //  option 286
                Tag286Value = value;

                break;

            case 287: //  option 287
                Tag287Value = value;

                break;

            // 313 is the only case between 288 and 315.
            case 313: //  option 313
                Tag313Value = value;

                break;

            case 316: //  option 316
                Tag316Value = value;

                break;

            case 317: //  option 317
                Tag317Value = value;

                break;

            case 318: //  option 318
                Tag318Value = value;

                break;

            case 319: //  option 319
                Tag319Value = value;

                break;

            case 325: //  option 325
                Tag325Value = value;

                break;

            case 326: //  option 326
                Tag326Value = value;

                break;

            case 327: //  option 327
                Tag327Value = value;

                break;

            case 328: //  option 328
                Tag328Value = value;

                break;

            case 329: //  option 329
                Tag329Value = value;

                break;

            case 330: //  option 330
                Tag330Value = value;

                break;

            case 331: //  option 331
                Tag331Value = value;

                break;

            case 332: //  option 332
                Tag332Value = value;

                break;

            case 333: //  option 333
                Tag333Value = value;

                break;

            case 334: //  option 334
                Tag334Value = value;

                break;

            case 335: //  option 335
                Tag335Value = value;

                break;

            case 336: //  option 336
                Tag336Value = value;

                break;

            case 337: //  option 337
                Tag337Value = value;

                break;

            case 338: //  option 338
                Tag338Value = value;

                break;

            case 339: //  option 339
                Tag339Value = value;

                break;

            case 340: //  option 340
                Tag340Value = value;

                break;

            case 341: //  option 341
                Tag341Value = value;

                break;

            case 342: //  option 342
                Tag342Value = value;

                break;

            case 343: //  option 343
                Tag343Value = value;

                break;

            case 344: //  option 344
                Tag344Value = value;

                break;

            case 378: //  option 378
                Tag378Value = value;

                break;

            case 379: //  option 379
                Tag379Value = value;

                break;

            case 380: //  option 380
                Tag380Value = value;

                break;

            case 381: //  option 381
                Tag381Value = value;

                break;

            case 382: //  option 382
                Tag382Value = value;

                break;

            case 383: //  option 383
                Tag383Value = value;

                break;

            case 384: //  option 384
                Tag384Value = value;

                break;

            case 385: //  option 385
                Tag385Value = value;

                break;

            case 386: //  option 386
                Tag386Value = value;

                break;

            case 387: //  option 387
                Tag387Value = value;

                break;

            case 388: //  option 388
                Tag388Value = value;

                break;

            case 389: //  option 389
                Tag389Value = value;

                break;

            // There is no case for key 390.
            case 391: //  option 391
                Tag391Value = value;

                break;

            case 392: //  option 392
                Tag392Value = value;

                break;

            case 393: //  option 393
                Tag393Value = value;

                break;

            case 394: //  option 394
                Tag394Value = value;

                break;

            case 395: //  option 395
                Tag395Value = value;

                break;

            case 396: //  option 396
                Tag396Value = value;

                break;

            case 397: //  option 397
                Tag397Value = value;

                break;

            case 398: //  option 398
                Tag398Value = value;

                break;

            case 399: //  option 399
                Tag399Value = value;

                break;

            case 400: //  option 400
                Tag400Value = value;

                break;

            case 401: //  option 401
                Tag401Value = value;

                break;

            case 402: //  option 402
                Tag402Value = value;

                break;

            case 403: //  option 403
                Tag403Value = value;

                break;

            case 404: //  option 404
                Tag404Value = value;

                break;

            case 405: //  option 405
                Tag405Value = value;

                break;

            case 406: //  option 406
                Tag406Value = value;

                break;

            case 407: //  option 407
                Tag407Value = value;

                break;

            case 408: //  option 408
                Tag408Value = value;

                break;

            case 409: //  option 409
                Tag409Value = value;

                break;

            case 410: //  option 410
                Tag410Value = value;

                break;

            case 411: //  option 411
                Tag411Value = value;

                break;

            case 412: //  option 412
                Tag412Value = value;

                break;

            // There is no case for key 413.
            case 414: //  option 414
                Tag414Value = value;

                break;

            case 415: //  option 415
                Tag415Value = value;

                break;

            case 416: //  option 416
                Tag416Value = value;

                break;

            case 417: //  option 417
                Tag417Value = value;

                break;

            case 418: //  option 418
                Tag418Value = value;

                break;

            case 419: //  option 419
                Tag419Value = value;

                break;

            case 420: //  option 420
                Tag420Value = value;

                break;

            case 421: //  option 421
                Tag421Value = value;

                break;

            case 422: //  option 422
                Tag422Value = value;

                break;

            case 423: //  option 423
                Tag423Value = value;

                break;

            case 441: //  option 441
                Tag441Value = value;

                break;

            case 442: //  option 442
                Tag442Value = value;

                break;

            case 443: //  option 443
                Tag443Value = value;

                break;

            case 444: //  option 444
                Tag444Value = value;

                break;

            case 445: //  option 445
                Tag445Value = value;

                break;

            case 446: //  option 446
                Tag446Value = value;

                break;

            case 447: //  option 447
                Tag447Value = value;

                break;

            case 448: //  option 448
                Tag448Value = value;

                break;

            case 449: //  option 449
                Tag449Value = value;

                break;

            case 450: //  option 450
                Tag450Value = value;

                break;

            case 451: //  option 451
                Tag451Value = value;

                break;

            case 452: //  option 452
                Tag452Value = value;

                break;

            // There is no case for key 453.
            case 454: //  option 454
                Tag454Value = value;

                break;

            case 455: //  option 455
                Tag455Value = value;

                break;

            case 456: //  option 456
                Tag456Value = value;

                break;

            case 457: //  option 457
                Tag457Value = value;

                break;

            case 458: //  option 458
                Tag458Value = value;

                break;

            case 459: //  option 459
                Tag459Value = value;

                break;

            case 460: //  option 460
                Tag460Value = value;

                break;

            case 461: //  option 461
                Tag461Value = value;

                break;

            case 462: //  option 462
                Tag462Value = value;

                break;

            case 463: //  option 463
                Tag463Value = value;

                break;

            case 464: //  option 464
                Tag464Value = value;

                break;

            case 465: //  option 465
                Tag465Value = value;

                break;

            case 466: //  option 466
                Tag466Value = value;

                break;

            case 467: //  option 467
                Tag467Value = value;

                break;

            case 468: //  option 468
                Tag468Value = value;

                break;

            case 469: //  option 469
                Tag469Value = value;

                break;

            case 470: //  option 470
                Tag470Value = value;

                break;

            case 471: //  option 471
                Tag471Value = value;

                break;

            // There is no case for key 472.
            case 473: //  option 473
                Tag473Value = value;

                break;

            case 474: //  option 474
                Tag474Value = value;

                break;

            case 475: //  option 475
                Tag475Value = value;

                break;

            case 476: //  option 476
                Tag476Value = value;

                break;

            case 477: //  option 477
                Tag477Value = value;

                break;

            case 478: //  option 478
                Tag478Value = value;

                break;

            case 479: //  option 479
                Tag479Value = value;

                break;

            case 480: //  option 480
                Tag480Value = value;

                break;

            case 481: //  option 481
                Tag481Value = value;

                break;

            case 482: //  option 482
                Tag482Value = value;

                break;

            // There are no cases for keys 483 to 502.
            case 503: //  option 503
                Tag503Value = value;

                break;

            case 504: //  option 504
                Tag504Value = value;

                break;

            case 505: //  option 505
                Tag505Value = value;

                break;

            case 506: //  option 506
                Tag506Value = value;

                break;

            case 507: //  option 507
                Tag507Value = value;

                break;

            case 508: //  option 508
                Tag508Value = value;

                break;

            case 509: //  option 509
                Tag509Value = value;

                break;

            case 510: //  option 510
                Tag510Value = value;

                break;

            case 511: //  option 511
                Tag511Value = value;

                break;

            case 512: //  option 512
                Tag512Value = value;

                break;

            case 513: //  option 513
                Tag513Value = value;

                break;

            case 514: //  option 514
                Tag514Value = value;

                break;

            case 515: //  option 515
                Tag515Value = value;

                break;

            case 516: //  option 516
                Tag516Value = value;

                break;

            case 517: //  option 517
                Tag517Value = value;

                break;

            case 518: //  option 518
                Tag518Value = value;

                break;

            case 519: //  option 519
                Tag519Value = value;

                break;

            case 520: //  option 520
                Tag520Value = value;

                break;

            case 521: //  option 521
                Tag521Value = value;

                break;

            case 522: //  option 522
                Tag522Value = value;

                break;

            case 523: //  option 523
                Tag523Value = value;

                break;

            case 524: //  option 524
                Tag524Value = value;

                break;

            case 525: //  option 525
                Tag525Value = value;

                break;

            case 526: //  option 526
                Tag526Value = value;

                break;

            case 527: //  option 527
                Tag527Value = value;

                break;

            case 528: //  option 528
                Tag528Value = value;

                break;

            case 529: //  option 529
                Tag529Value = value;

                break;

            case 530: //  option 530
                Tag530Value = value;

                break;

            case 531: //  option 531
                Tag531Value = value;

                break;

            case 532: //  option 532
                Tag532Value = value;

                break;

            case 533: //  option 533
                Tag533Value = value;

                break;

            case 534: //  option 534
                Tag534Value = value;

                break;

            case 535: //  option 535
                Tag535Value = value;

                break;

            case 536: //  option 536
                Tag536Value = value;

                break;

            case 537: //  option 537
                Tag537Value = value;

                break;

            case 538: //  option 538
                Tag538Value = value;

                break;

            case 539: //  option 539
                Tag539Value = value;

                break;

            case 574: //  option 574
                Tag574Value = value;

                break;

            case 575: //  option 575
                Tag575Value = value;

                break;

            case 576: //  option 576
                Tag576Value = value;

                break;

            case 577: //  option 577
                Tag577Value = value;

                break;

            case 578: //  option 578
                Tag578Value = value;

                break;

            case 579: //  option 579
                Tag579Value = value;

                break;

            case 580: //  option 580
                Tag580Value = value;

                break;

            case 581: //  option 581
                Tag581Value = value;

                break;

            case 582: //  option 582
                Tag582Value = value;

                break;

            case 583: //  option 583
                Tag583Value = value;

                break;

            case 584: //  option 584
                Tag584Value = value;

                break;

            case 585: //  option 585
                Tag585Value = value;

                break;

            case 586: //  option 586
                Tag586Value = value;

                break;

            case 587: //  option 587
                Tag587Value = value;

                break;

            case 639: //  option 639
                Tag639Value = value;

                break;

            case 640: //  option 640
                Tag640Value = value;

                break;

            case 641: //  option 641
                Tag641Value = value;

                break;

            case 642: //  option 642
                Tag642Value = value;

                break;

            case 643: //  option 643
                Tag643Value = value;

                break;

            case 644: //  option 644
                Tag644Value = value;

                break;

            case 645: //  option 645
                Tag645Value = value;

                break;

            case 646: //  option 646
                Tag646Value = value;

                break;

            case 647: //  option 647
                Tag647Value = value;

                break;

            case 648: //  option 648
                Tag648Value = value;

                break;

            case 649: //  option 649
                Tag649Value = value;

                break;

            case 650: //  option 650
                Tag650Value = value;

                break;

            case 651: //  option 651
                Tag651Value = value;

                break;

            case 652: //  option 652
                Tag652Value = value;

                break;

            case 653: //  option 653
                Tag653Value = value;

                break;

            // 663 and 666 are the only cases between 654 and 699.
            case 663: //  option 663
                Tag663Value = value;

                break;

            case 666: //  option 666
                Tag666Value = value;

                break;

            case 700: //  option 700
                Tag700Value = value;

                break;

            case 701: //  option 701
                Tag701Value = value;

                break;

            case 702: //  option 702
                Tag702Value = value;

                break;

            case 703: //  option 703
                Tag703Value = value;

                break;

            case 704: //  option 704
                Tag704Value = value;

                break;

            case 705: //  option 705
                Tag705Value = value;

                break;

            case 706: //  option 706
                Tag706Value = value;

                break;

            case 707: //  option 707
                Tag707Value = value;

                break;

            case 708: //  option 708
                Tag708Value = value;

                break;

            case 709: //  option 709
                Tag709Value = value;

                break;

            case 710: //  option 710
                Tag710Value = value;

                break;

            case 711: //  option 711
                Tag711Value = value;

                break;

            case 712: //  option 712
                Tag712Value = value;

                break;

            case 713: //  option 713
                Tag713Value = value;

                break;

            case 714: //  option 714
                Tag714Value = value;

                break;

            case 715: //  option 715
                Tag715Value = value;

                break;

            case 716: //  option 716
                Tag716Value = value;

                break;

            case 717: //  option 717
                Tag717Value = value;

                break;

            case 718: //  option 718
                Tag718Value = value;

                break;

            case 719: //  option 719
                Tag719Value = value;

                break;

            case 720: //  option 720
                Tag720Value = value;

                break;

            case 721: //  option 721
                Tag721Value = value;

                break;

            case 722: //  option 722
                Tag722Value = value;

                break;

            case 723: //  option 723
                Tag723Value = value;

                break;

            case 724: //  option 724
                Tag724Value = value;

                break;

            case 725: //  option 725
                Tag725Value = value;

                break;

            case 726: //  option 726
                Tag726Value = value;

                break;

            case 727: //  option 727
                Tag727Value = value;

                break;

            case 728: //  option 728
                Tag728Value = value;

                break;

            case 729: //  option 729
                Tag729Value = value;

                break;

            case 730: //  option 730
                Tag730Value = value;

                break;

            case 763: //  option 763
                Tag763Value = value;

                break;

            case 764: //  option 764
                Tag764Value = value;

                break;

            case 765: //  option 765
                Tag765Value = value;

                break;

            case 766: //  option 766
                Tag766Value = value;

                break;

            case 767: //  option 767
                Tag767Value = value;

                break;

            case 771: //  option 771
                Tag771Value = value;

                break;

            case 772: //  option 772
                Tag772Value = value;

                break;

            case 773: //  option 773
                Tag773Value = value;

                break;

            case 774: //  option 774
                Tag774Value = value;

                break;

            case 777: //  option 777
                Tag777Value = value;

                break;

            case 778: //  option 778
                Tag778Value = value;

                break;

            case 779: //  option 779
                Tag779Value = value;

                break;

            case 780: //  option 780
                Tag780Value = value;

                break;

            case 822: //  option 822
                Tag822Value = value;

                break;

            case 823: //  option 823
                Tag823Value = value;

                break;

            case 824: //  option 824
                Tag824Value = value;

                break;

            case 825: //  option 825
                Tag825Value = value;

                break;

            case 826: //  option 826
                Tag826Value = value;

                break;

            case 827: //  option 827
                Tag827Value = value;

                break;

            case 828: //  option 828
                Tag828Value = value;

                break;

            case 829: //  option 829
                Tag829Value = value;

                break;

            case 830: //  option 830
                Tag830Value = value;

                break;

            case 832: //  option 832
                Tag832Value = value;

                break;

            case 833: //  option 833
                Tag833Value = value;

                break;

            case 834: //  option 834
                Tag834Value = value;

                break;

            case 835: //  option 835
                Tag835Value = value;

                break;

            case 836: //  option 836
                Tag836Value = value;

                break;

            case 837: //  option 837
                Tag837Value = value;

                break;

            case 889: //  option 889
                Tag889Value = value;

                break;

            case 890: //  option 890
                Tag890Value = value;

                break;

            case 891: //  option 891
                Tag891Value = value;

                break;

            case 892: //  option 892
                Tag892Value = value;

                break;

            case 893: //  option 893
                Tag893Value = value;

                break;

            case 894: //  option 894
                Tag894Value = value;

                break;

            case 895: //  option 895
                Tag895Value = value;

                break;

            case 896: //  option 896
                Tag896Value = value;

                break;

            case 897: //  option 897
                Tag897Value = value;

                break;

            // In the switch, 898 follows 897 directly. The 4157 case, which sits between them
            // among the fields, is handled at the end.
            case 898: //  option 898
                Tag898Value = value;

                break;

            case 899: //  option 899
                Tag899Value = value;

                break;

            case 900: //  option 900
                Tag900Value = value;

                break;

            case 901: //  option 901
                Tag901Value = value;

                break;

            case 902: //  option 902
                Tag902Value = value;

                break;

            case 903: //  option 903
                Tag903Value = value;

                break;

            case 904: //  option 904
                Tag904Value = value;

                break;

            case 909: //  option 909
                Tag909Value = value;

                break;

            case 910: //  option 910
                Tag910Value = value;

                break;

            case 911: //  option 911
                Tag911Value = value;

                break;

            case 912: //  option 912
                Tag912Value = value;

                break;

            case 913: //  option 913
                Tag913Value = value;

                break;

            case 914: //  option 914
                Tag914Value = value;

                break;

            case 915: //  option 915
                Tag915Value = value;

                break;

            case 916: //  option 916
                Tag916Value = value;

                break;

            case 917: //  option 917
                Tag917Value = value;

                break;

            case 918: //  option 918
                Tag918Value = value;

                break;

            case 919: //  option 919
                Tag919Value = value;

                break;

            case 920: //  option 920
                Tag920Value = value;

                break;

            case 921: //  option 921
                Tag921Value = value;

                break;

            case 922: //  option 922
                Tag922Value = value;

                break;

            case 923: //  option 923
                Tag923Value = value;

                break;

            case 924: //  option 924
                Tag924Value = value;

                break;

            case 925: //  option 925
                Tag925Value = value;

                break;

            case 926: //  option 926
                Tag926Value = value;

                break;

            case 937: //  option 937
                Tag937Value = value;

                break;

            case 938: //  option 938
                Tag938Value = value;

                break;

            case 944: //  option 944
                Tag944Value = value;

                break;

            case 945: //  option 945
                Tag945Value = value;

                break;

            case 946: //  option 946
                Tag946Value = value;

                break;

            case 947: //  option 947
                Tag947Value = value;

                break;

            case 948: //  option 948
                Tag948Value = value;

                break;

            case 949: //  option 949
                Tag949Value = value;

                break;

            case 950: //  option 950
                Tag950Value = value;

                break;

            case 951: //  option 951
                Tag951Value = value;

                break;

            case 952: //  option 952
                Tag952Value = value;

                break;

            case 953: //  option 953
                Tag953Value = value;

                break;

            case 954: //  option 954
                Tag954Value = value;

                break;

            case 955: //  option 955
                Tag955Value = value;

                break;

            case 956: //  option 956
                Tag956Value = value;

                break;

            case 957: //  option 957
                Tag957Value = value;

                break;

            case 958: //  option 958
                Tag958Value = value;

                break;

            case 959: //  option 959
                Tag959Value = value;

                break;

            // 1087 is the only case between 960 and 1279.
            case 1087: //  option 1087
                Tag1087Value = value;

                break;

            case 1280: //  option 1280
                Tag1280Value = value;

                break;

            case 1281: //  option 1281
                Tag1281Value = value;

                break;

            case 1282: //  option 1282
                Tag1282Value = value;

                break;

            case 1283: //  option 1283
                Tag1283Value = value;

                break;

            case 1284: //  option 1284
                Tag1284Value = value;

                break;

            case 1285: //  option 1285
                Tag1285Value = value;

                break;

            case 1286: //  option 1286
                Tag1286Value = value;

                break;

            case 1287: //  option 1287
                Tag1287Value = value;

                break;

            case 1288: //  option 1288
                Tag1288Value = value;

                break;

            case 1289: //  option 1289
                Tag1289Value = value;

                break;

            case 1340: //  option 1340
                Tag1340Value = value;

                break;

            case 1341: //  option 1341
                Tag1341Value = value;

                break;

            case 1342: //  option 1342
                Tag1342Value = value;

                break;

            case 1343: //  option 1343
                Tag1343Value = value;

                break;

            case 1728: //  option 1728
                Tag1728Value = value;

                break;

            case 1729: //  option 1729
                Tag1729Value = value;

                break;

            case 1730: //  option 1730
                Tag1730Value = value;

                break;

            case 1790: //  option 1790
                Tag1790Value = value;

                break;

            case 1791: //  option 1791
                Tag1791Value = value;

                break;

            case 1792: //  option 1792
                Tag1792Value = value;

                break;

            // 1855 is the only case between 1793 and 1920.
            case 1855: //  option 1855
                Tag1855Value = value;

                break;

            case 1921: //  option 1921
                Tag1921Value = value;

                break;

            case 1922: //  option 1922
                Tag1922Value = value;

                break;

            case 1923: //  option 1923
                Tag1923Value = value;

                break;

            case 1924: //  option 1924
                Tag1924Value = value;

                break;

            case 1925: //  option 1925
                Tag1925Value = value;

                break;

            case 1926: //  option 1926
                Tag1926Value = value;

                break;

            case 1927: //  option 1927
                Tag1927Value = value;

                break;

            case 1928: //  option 1928
                Tag1928Value = value;

                break;

            case 1980: //  option 1980
                Tag1980Value = value;

                break;

            case 1981: //  option 1981
                Tag1981Value = value;

                break;

            case 1982: //  option 1982
                Tag1982Value = value;

                break;

            case 1983: //  option 1983
                Tag1983Value = value;

                break;

            // Cases 1986 and 1987 come before 1984 and 1985 here too. Case labels are matched by
            // value, not by position, so this order has no effect.
            case 1986: //  option 1986
                Tag1986Value = value;

                break;

            case 1987: //  option 1987
                Tag1987Value = value;

                break;

            case 1984: //  option 1984
                Tag1984Value = value;

                break;

            case 1985: //  option 1985
                Tag1985Value = value;

                break;

            case 1988: //  option 1988
                Tag1988Value = value;

                break;

            case 1989: //  option 1989
                Tag1989Value = value;

                break;

            case 1990: //  option 1990
                Tag1990Value = value;

                break;

            case 1991: //  option 1991
                Tag1991Value = value;

                break;

            // There are no cases for keys 1992 to 4095.
            case 4096: //  option 4096
                Tag4096Value = value;

                break;

            case 4097: //  option 4097
                Tag4097Value = value;

                break;

            case 4098: //  option 4098
                Tag4098Value = value;

                break;

            case 4099: //  option 4099
                Tag4099Value = value;

                break;

            case 4102: //  option 4102
                Tag4102Value = value;

                break;

            case 4103: //  option 4103
                Tag4103Value = value;

                break;

            case 4104: //  option 4104
                Tag4104Value = value;

                break;

            case 4106: //  option 4106
                Tag4106Value = value;

                break;

            case 4107: //  option 4107
                Tag4107Value = value;

                break;

            case 4108: //  option 4108
                Tag4108Value = value;

                break;

            case 4109: //  option 4109
                Tag4109Value = value;

                break;

            // Here 4110 comes before 4111, unlike the field declarations and ClearAll. The order
            // of case labels does not change which field receives a value.
            case 4110: //  option 4110
                Tag4110Value = value;

                break;

            case 4111: //  option 4111
                Tag4111Value = value;

                break;

            case 4112: //  option 4112
                Tag4112Value = value;

                break;

            case 4113: //  option 4113
                Tag4113Value = value;

                break;

            case 4114: //  option 4114
                Tag4114Value = value;

                break;

            case 4115: //  option 4115
                Tag4115Value = value;

                break;

            case 4116: //  option 4116
                Tag4116Value = value;

                break;

            case 4117: //  option 4117
                Tag4117Value = value;

                break;

            case 4118: //  option 4118
                Tag4118Value = value;

                break;

            case 4119: //  option 4119
                Tag4119Value = value;

                break;

            case 4120: //  option 4120
                Tag4120Value = value;

                break;

            case 4121: //  option 4121
                Tag4121Value = value;

                break;

            case 4122: //  option 4122
                Tag4122Value = value;

                break;

            case 4124: //  option 4124
                Tag4124Value = value;

                break;

            case 4125: //  option 4125
                Tag4125Value = value;

                break;

            case 4126: //  option 4126
                Tag4126Value = value;

                break;

            case 4127: //  option 4127
                Tag4127Value = value;

                break;

            case 4128: //  option 4128
                Tag4128Value = value;

                break;

            case 4129: //  option 4129
                Tag4129Value = value;

                break;

            case 4130: //  option 4130
                Tag4130Value = value;

                break;

            case 4131: //  option 4131
                Tag4131Value = value;

                break;

            case 4132: //  option 4132
                Tag4132Value = value;

                break;

            case 4140: //  option 4140
                Tag4140Value = value;

                break;

            case 4141: //  option 4141
                Tag4141Value = value;

                break;

            case 4142: //  option 4142
                Tag4142Value = value;

                break;

            case 4143: //  option 4143
                Tag4143Value = value;

                break;

            case 4144: //  option 4144
                Tag4144Value = value;

                break;

            case 4145: //  option 4145
                Tag4145Value = value;

                break;

            case 4146: //  option 4146
                Tag4146Value = value;

                break;

            case 4147: //  option 4147
                Tag4147Value = value;

                break;

            case 4148: //  option 4148
                Tag4148Value = value;

                break;

            case 4149: //  option 4149
                Tag4149Value = value;

                break;

            case 4154: //  option 4154
                Tag4154Value = value;

                break;

            case 4155: //  option 4155
                Tag4155Value = value;

                break;

            // Key 4157 is the highest key with a case. A higher key, like any other unlisted key,
            // leaves every field unchanged.
            case 4157: //  option 4157
                Tag4157Value = value;

                break;
            }
        }
    }
}
