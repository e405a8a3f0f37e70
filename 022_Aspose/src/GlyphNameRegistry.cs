/*
 * Gathers several independent internal helpers: two 256-slot name tables registered when their
 * type is first initialized, a font name table with its sorted record list and identifier enums,
 * an operating-system probe, a base loader that reads raw TIFF tiles and converts them to a target
 * pixel format before passing them on, an editable text model for a PSD text layer, a
 * color-matching rasterizer filter with per-channel tolerance, an HMAC-SHA512 token helper, and a
 * writer that carries a miter limit from a document into a stroke style. None of these types
 * references another here, and each keeps its own fields. The order constraints are local to each
 * type. The TIFF loader fixes its per-pixel byte count at construction. The text model pushes its
 * edits to the layer in UpdateLayerData. The stroke writer needs WriteDocument to run before
 * WriteLayer for the read limit to be applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Ai;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.Text;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed partial class GlyphNameRegistry {
    /// <summary>
    /// ThreadStatic gives every thread its own copy of this flag, and every thread's copy starts as
    /// false, because field initializers do not run per thread.
    /// </summary>
    [ThreadStatic]
    private static bool threadInitialized;
    /// <summary>
    /// Created once in the static constructor and shared by all threads.
    /// </summary>
    private static GlyphNameRegistry instance;
    private static fln threadInstances;
    private string currentName;
    private ErrorMode errorMode = ErrorMode.Off;
    /// <summary>
    /// Each new instance gets its own list of these five fixed strings from StringTable.
    /// </summary>
    private List<string> names = new List<string> {
        StringTable.DecodeString(2109480172), StringTable.DecodeString(2109479965), StringTable.DecodeString(2109479984),
        StringTable.DecodeString(2109479975), StringTable.DecodeString(2109480018)
    };

    /// <summary>
    /// Runs once, before the type is first used. It creates the shared instance and the
    /// threadInstances object, then passes both name tables to atnf().atni().ahkx, each paired with
    /// its own key string. Because this happens in the type initializer, registration happens once
    /// per application domain. An exception thrown here makes every later use of the type fail with
    /// TypeInitializationException.
    /// </summary>
    static GlyphNameRegistry() {
        instance = new GlyphNameRegistry();
        threadInstances = new fln();
        atnf().atni().ahkx(StringTable.DecodeString(2109480004), GlyphNameTables.PrimaryEncodingNames);
        atnf().atni().ahkx(StringTable.DecodeString(2109480049), GlyphNameTables.SecondaryEncodingNames);
    }

    internal GlyphNameRegistry() {
    }

    /// <summary>
    /// Holds two arrays with the same layout, which the static constructor hands over for
    /// registration.
    /// </summary>
    internal sealed class GlyphNameTables {
        /// <summary>
        /// Has exactly 256 slots, so any code from 0 to 255 can index it directly. Slots 0–31,
        /// 127–160, 240 and 255 are null. The other 190 slots each hold a string from StringTable,
        /// so callers must expect null for codes that have no name.
        /// </summary>
        public static readonly string[] PrimaryEncodingNames = {
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            StringTable.DecodeString(2109496564), StringTable.DecodeString(2109496544), StringTable.DecodeString(2109476056), StringTable.DecodeString(2109496348), StringTable.DecodeString(2109476040),
            StringTable.DecodeString(2109496382), StringTable.DecodeString(2109496360), StringTable.DecodeString(2109476094), StringTable.DecodeString(2109496393), StringTable.DecodeString(2109496441),
            StringTable.DecodeString(2109476073), StringTable.DecodeString(2109494169), StringTable.DecodeString(2109494148), StringTable.DecodeString(2109494739), StringTable.DecodeString(2109494205),
            StringTable.DecodeString(2109494190), StringTable.DecodeString(2109494234), StringTable.DecodeString(2109494209), StringTable.DecodeString(2109494223), StringTable.DecodeString(2109494261),
            StringTable.DecodeString(2109494241), StringTable.DecodeString(2109494252), StringTable.DecodeString(2109494043), StringTable.DecodeString(2109494017), StringTable.DecodeString(2109494029),
            StringTable.DecodeString(2109494073), StringTable.DecodeString(2109494052), StringTable.DecodeString(2109494096), StringTable.DecodeString(2109494080), StringTable.DecodeString(2109494095),
            StringTable.DecodeString(2109494139), StringTable.DecodeString(2109494117), StringTable.DecodeString(2109475868), StringTable.DecodeString(2109475852), StringTable.DecodeString(2109475896),
            StringTable.DecodeString(2109475879), StringTable.DecodeString(2109475885), StringTable.DecodeString(2109475929), StringTable.DecodeString(2109475915), StringTable.DecodeString(2109475953),
            StringTable.DecodeString(2109475965), StringTable.DecodeString(2109475947), StringTable.DecodeString(2109473686), StringTable.DecodeString(2109473667), StringTable.DecodeString(2109473679),
            StringTable.DecodeString(2109473720), StringTable.DecodeString(2109473697), StringTable.DecodeString(2109473710), StringTable.DecodeString(2109473752), StringTable.DecodeString(2109473729),
            StringTable.DecodeString(2109473741), StringTable.DecodeString(2109473787), StringTable.DecodeString(2109473767), StringTable.DecodeString(2109473773), StringTable.DecodeString(2109473567),
            StringTable.DecodeString(2109473544), StringTable.DecodeString(2109473588), StringTable.DecodeString(2109473597), StringTable.DecodeString(2109473579), StringTable.DecodeString(2109493973),
            StringTable.DecodeString(2109473622), StringTable.DecodeString(2109494011), StringTable.DecodeString(2109473606), StringTable.DecodeString(2109493788), StringTable.DecodeString(2109473658),
            StringTable.DecodeString(2109473642), StringTable.DecodeString(2109473430), StringTable.DecodeString(2109473437), StringTable.DecodeString(2109473419), StringTable.DecodeString(2109473463),
            StringTable.DecodeString(2109473441), StringTable.DecodeString(2109473455), StringTable.DecodeString(2109473499), StringTable.DecodeString(2109473473), StringTable.DecodeString(2109473484),
            StringTable.DecodeString(2109473531), StringTable.DecodeString(2109473511), StringTable.DecodeString(2109495015), StringTable.DecodeString(2109473296), StringTable.DecodeString(2109473305),
            StringTable.DecodeString(2109473291), StringTable.DecodeString(2109473328), StringTable.DecodeString(2109473340), StringTable.DecodeString(2109473322), StringTable.DecodeString(2109473366),
            StringTable.DecodeString(2109473372), StringTable.DecodeString(2109473358), StringTable.DecodeString(2109473403), StringTable.DecodeString(2109473383), StringTable.DecodeString(2109473388),
            StringTable.DecodeString(2109473178), StringTable.DecodeString(2109493861), StringTable.DecodeString(2109493653), StringTable.DecodeString(2109493635), StringTable.DecodeString(2109473153),
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null,
            StringTable.DecodeString(2109473203), StringTable.DecodeString(2109473186), StringTable.DecodeString(2109473199), StringTable.DecodeString(2109493708), StringTable.DecodeString(2109473247),
            StringTable.DecodeString(2109493733), StringTable.DecodeString(2109473230), StringTable.DecodeString(2109473269), StringTable.DecodeString(2109473255), StringTable.DecodeString(2109473043),
            StringTable.DecodeString(2109473055), StringTable.DecodeString(2109473039), StringTable.DecodeString(2109473087), StringTable.DecodeString(2109473065), StringTable.DecodeString(2109473118),
            StringTable.DecodeString(2109494883), StringTable.DecodeString(2109473102), StringTable.DecodeString(2109473150), StringTable.DecodeString(2109473131), StringTable.DecodeString(2109494725),
            StringTable.DecodeString(2109472926), StringTable.DecodeString(2109472909), StringTable.DecodeString(2109493494), StringTable.DecodeString(2109494854), StringTable.DecodeString(2109472931),
            StringTable.DecodeString(2109472978), StringTable.DecodeString(2109472960), StringTable.DecodeString(2109493328), StringTable.DecodeString(2109473014), StringTable.DecodeString(2109472996),
            StringTable.DecodeString(2109472795), StringTable.DecodeString(2109472780), StringTable.DecodeString(2109472824), StringTable.DecodeString(2109472811), StringTable.DecodeString(2109472858),
            StringTable.DecodeString(2109472840), StringTable.DecodeString(2109472893), StringTable.DecodeString(2109474706), StringTable.DecodeString(2109474717), StringTable.DecodeString(2109474736),
            StringTable.DecodeString(2109474748), StringTable.DecodeString(2109474769), StringTable.DecodeString(2109474762), StringTable.DecodeString(2109474810), StringTable.DecodeString(2109474793),
            StringTable.DecodeString(2109474588), StringTable.DecodeString(2109474574), StringTable.DecodeString(2109474623), StringTable.DecodeString(2109474603), StringTable.DecodeString(2109474650),
            StringTable.DecodeString(2109474638), StringTable.DecodeString(2109474659), StringTable.DecodeString(2109474452), StringTable.DecodeString(2109474438), StringTable.DecodeString(2109474480),
            StringTable.DecodeString(2109495030), StringTable.DecodeString(2109474466), StringTable.DecodeString(2109474515), StringTable.DecodeString(2109474499), StringTable.DecodeString(2109474550),
            StringTable.DecodeString(2109474533), StringTable.DecodeString(2109474330), StringTable.DecodeString(2109474318), StringTable.DecodeString(2109474365), StringTable.DecodeString(2109474351),
            StringTable.DecodeString(2109474399), StringTable.DecodeString(2109474418), StringTable.DecodeString(2109474406), StringTable.DecodeString(2109474202), StringTable.DecodeString(2109474186),
            StringTable.DecodeString(2109474232), StringTable.DecodeString(2109474222), StringTable.DecodeString(2109474268), StringTable.DecodeString(2109474288), StringTable.DecodeString(2109474276),
            StringTable.DecodeString(2109474072), StringTable.DecodeString(2109474062), StringTable.DecodeString(2109474109), StringTable.DecodeString(2109474131), null,
            StringTable.DecodeString(2109474141), StringTable.DecodeString(2109474162), StringTable.DecodeString(2109474173), StringTable.DecodeString(2109473938), StringTable.DecodeString(2109473923),
            StringTable.DecodeString(2109473968), StringTable.DecodeString(2109473959), StringTable.DecodeString(2109474010), StringTable.DecodeString(2109473993), StringTable.DecodeString(2109474018),
            StringTable.DecodeString(2109473815), StringTable.DecodeString(2109473800), StringTable.DecodeString(2109473855), StringTable.DecodeString(2109473875), null
        };

        /// <summary>
        /// Uses the same 256-slot layout as PrimaryEncodingNames, with nulls at 0–31, 127–160, 240
        /// and 255. Slot 32 holds the same StringTable entry as the primary table, and every other
        /// non-null slot uses a different entry.
        /// </summary>
        public static readonly string[] SecondaryEncodingNames = {
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            StringTable.DecodeString(2109496564), StringTable.DecodeString(2109473862), StringTable.DecodeString(2109473871), StringTable.DecodeString(2109473908), StringTable.DecodeString(2109473891),
            StringTable.DecodeString(2109473896), StringTable.DecodeString(2109479825), StringTable.DecodeString(2109479838), StringTable.DecodeString(2109479813), StringTable.DecodeString(2109479856),
            StringTable.DecodeString(2109479871), StringTable.DecodeString(2109479845), StringTable.DecodeString(2109479891), StringTable.DecodeString(2109479897), StringTable.DecodeString(2109479879),
            StringTable.DecodeString(2109479885), StringTable.DecodeString(2109479931), StringTable.DecodeString(2109479910), StringTable.DecodeString(2109479916), StringTable.DecodeString(2109479706),
            StringTable.DecodeString(2109479680), StringTable.DecodeString(2109479694), StringTable.DecodeString(2109479732), StringTable.DecodeString(2109479714), StringTable.DecodeString(2109479720),
            StringTable.DecodeString(2109479766), StringTable.DecodeString(2109479772), StringTable.DecodeString(2109479754), StringTable.DecodeString(2109479792), StringTable.DecodeString(2109479806),
            StringTable.DecodeString(2109479783), StringTable.DecodeString(2109479788), StringTable.DecodeString(2109479573), StringTable.DecodeString(2109479554), StringTable.DecodeString(2109479560),
            StringTable.DecodeString(2109479606), StringTable.DecodeString(2109479612), StringTable.DecodeString(2109479594), StringTable.DecodeString(2109479632), StringTable.DecodeString(2109479646),
            StringTable.DecodeString(2109479620), StringTable.DecodeString(2109479666), StringTable.DecodeString(2109479672), StringTable.DecodeString(2109479654), StringTable.DecodeString(2109479660),
            StringTable.DecodeString(2109479450), StringTable.DecodeString(2109479424), StringTable.DecodeString(2109479438), StringTable.DecodeString(2109479476), StringTable.DecodeString(2109479458),
            StringTable.DecodeString(2109479464), StringTable.DecodeString(2109479510), StringTable.DecodeString(2109479516), StringTable.DecodeString(2109479498), StringTable.DecodeString(2109479536),
            StringTable.DecodeString(2109479550), StringTable.DecodeString(2109479524), StringTable.DecodeString(2109479314), StringTable.DecodeString(2109479320), StringTable.DecodeString(2109479302),
            StringTable.DecodeString(2109479308), StringTable.DecodeString(2109479354), StringTable.DecodeString(2109479328), StringTable.DecodeString(2109479342), StringTable.DecodeString(2109479380),
            StringTable.DecodeString(2109479362), StringTable.DecodeString(2109479368), StringTable.DecodeString(2109479414), StringTable.DecodeString(2109479420), StringTable.DecodeString(2109479402),
            StringTable.DecodeString(2109479184), StringTable.DecodeString(2109479198), StringTable.DecodeString(2109479172), StringTable.DecodeString(2109479218), StringTable.DecodeString(2109479224),
            StringTable.DecodeString(2109479206), StringTable.DecodeString(2109479212), StringTable.DecodeString(2109479258), StringTable.DecodeString(2109479232), StringTable.DecodeString(2109479246),
            StringTable.DecodeString(2109479284), StringTable.DecodeString(2109479267), StringTable.DecodeString(2109479273), StringTable.DecodeString(2109479060), StringTable.DecodeString(2109479042),
            StringTable.DecodeString(2109479048), StringTable.DecodeString(2109479094), StringTable.DecodeString(2109479100), StringTable.DecodeString(2109479082), StringTable.DecodeString(2109479120),
            StringTable.DecodeString(2109479134), StringTable.DecodeString(2109479108), StringTable.DecodeString(2109479154), StringTable.DecodeString(2109479160), StringTable.DecodeString(2109479142),
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null,
            StringTable.DecodeString(2109479149), StringTable.DecodeString(2109478936), StringTable.DecodeString(2109478919), StringTable.DecodeString(2109478962), StringTable.DecodeString(2109478969),
            StringTable.DecodeString(2109478948), StringTable.DecodeString(2109478995), StringTable.DecodeString(2109479006), StringTable.DecodeString(2109478981), StringTable.DecodeString(2109479024),
            StringTable.DecodeString(2109479039), StringTable.DecodeString(2109479018), StringTable.DecodeString(2109480849), StringTable.DecodeString(2109480860), StringTable.DecodeString(2109480843),
            StringTable.DecodeString(2109480886), StringTable.DecodeString(2109480893), StringTable.DecodeString(2109480872), StringTable.DecodeString(2109480919), StringTable.DecodeString(2109480898),
            StringTable.DecodeString(2109480905), StringTable.DecodeString(2109480948), StringTable.DecodeString(2109480931), StringTable.DecodeString(2109480942), StringTable.DecodeString(2109480725),
            StringTable.DecodeString(2109480704), StringTable.DecodeString(2109480719), StringTable.DecodeString(2109480762), StringTable.DecodeString(2109480737), StringTable.DecodeString(2109480748),
            StringTable.DecodeString(2109480795), StringTable.DecodeString(2109480774), StringTable.DecodeString(2109480781), StringTable.DecodeString(2109480824), StringTable.DecodeString(2109480807),
            StringTable.DecodeString(2109480594), StringTable.DecodeString(2109480601), StringTable.DecodeString(2109480580), StringTable.DecodeString(2109480627), StringTable.DecodeString(2109480638),
            StringTable.DecodeString(2109480613), StringTable.DecodeString(2109480656), StringTable.DecodeString(2109480671), StringTable.DecodeString(2109480650), StringTable.DecodeString(2109480689),
            StringTable.DecodeString(2109480700), StringTable.DecodeString(2109480683), StringTable.DecodeString(2109480470), StringTable.DecodeString(2109480477), StringTable.DecodeString(2109480456),
            StringTable.DecodeString(2109480503), StringTable.DecodeString(2109480482), StringTable.DecodeString(2109480489), StringTable.DecodeString(2109480532), StringTable.DecodeString(2109480515),
            StringTable.DecodeString(2109480526), StringTable.DecodeString(2109480565), StringTable.DecodeString(2109480544), StringTable.DecodeString(2109480559), StringTable.DecodeString(2109480346),
            StringTable.DecodeString(2109480321), StringTable.DecodeString(2109480332), StringTable.DecodeString(2109480379), StringTable.DecodeString(2109480358), StringTable.DecodeString(2109480365),
            StringTable.DecodeString(2109480408), StringTable.DecodeString(2109480391), StringTable.DecodeString(2109480434), StringTable.DecodeString(2109480441), StringTable.DecodeString(2109480420),
            StringTable.DecodeString(2109480211), StringTable.DecodeString(2109480222), StringTable.DecodeString(2109480197), StringTable.DecodeString(2109480240), StringTable.DecodeString(2109480255),
            StringTable.DecodeString(2109480234), StringTable.DecodeString(2109480273), StringTable.DecodeString(2109480284), StringTable.DecodeString(2109480267), null,
            StringTable.DecodeString(2109480310), StringTable.DecodeString(2109480317), StringTable.DecodeString(2109480296), StringTable.DecodeString(2109480087), StringTable.DecodeString(2109480066),
            StringTable.DecodeString(2109480073), StringTable.DecodeString(2109480116), StringTable.DecodeString(2109480099), StringTable.DecodeString(2109480110), StringTable.DecodeString(2109480149),
            StringTable.DecodeString(2109480128), StringTable.DecodeString(2109480143), StringTable.DecodeString(2109480186), StringTable.DecodeString(2109480161), null
        };
    }
}

internal sealed partial class NameTable : LazyBlock {
    /// <summary>
    /// Holds the subscribers that receive NameIdEventArgs, which carry the affected identifier.
    /// </summary>
    private EventHandler nameChanged;
    /// <summary>
    /// Keeps every record sorted by NameRecordComparer, so iteration order follows the four
    /// comparison keys and not insertion order.
    /// </summary>
    private NameRecordList records;
    /// <summary>
    /// Maps one identifier to a list, because the same identifier can occur in several records that
    /// differ in their other keys.
    /// </summary>
    private Dictionary<ushort, List<NameRecord>> recordsById;
    private bool isLoaded;

    /// <summary>
    /// Both constructors hand their arguments to LazyBlock and then call adxz(), so whatever adxz
    /// sets up happens on either construction path.
    /// </summary>
    internal NameTable(ProcessingContext sfnt, FontFile tag) : base(sfnt, tag) {
        adxz();
    }

    internal NameTable(CodestreamSource data, uint location, uint length, uint offset) : base(data, location, length, offset) {
        adxz();
    }

    /// <summary>
    /// Each record is used as its own key and its own value, so lookups find records by their
    /// comparison keys alone.
    /// </summary>
    internal sealed class NameRecordList : SortedList<NameRecord, NameRecord> {
        public NameRecordList()
            : base(new NameRecordComparer()) {
        }

        /// <summary>
        /// Uses SortedList.Add, which throws ArgumentException when the comparer reports 0 against
        /// a stored record. A second record with the same four keys is therefore rejected instead
        /// of replaced.
        /// </summary>
        public void AddRecord(NameRecord value) {
            Add(value, value);
        }

        /// <summary>
        /// Returns true when any stored record compares equal on all four keys, even if the two are
        /// different objects.
        /// </summary>
        public bool ContainsRecord(NameRecord key) {
            return ContainsKey(key);
        }
    }

    internal sealed class NameIdEventArgs : EventArgs {
        public NameId Id;

        public NameIdEventArgs(NameId nameId) {
            Id = nameId;
        }
    }

    public sealed partial class NameRecord {
        private ushort platformId;
        private ushort encodingId;
        private ushort languageId;
        private ushort nameId;
        private string value;
        private string cachedValue;

        public NameRecord() {
        }
    }

    private sealed class NameRecordComparer : IComparer<NameRecord> {
        public NameRecordComparer() {
        }

        /// <summary>
        /// Orders records lexicographically over adyi, adyj, adyk and then adyl. Each later key is
        /// consulted only when all earlier keys tie. For example, if the first keys differ by any
        /// amount, that difference alone decides the order. If the first three keys match and the
        /// fourth keys are 3 and 7, the result is negative.
        /// </summary>
        public int Compare(NameRecord x, NameRecord y) {
            int result = x.adyi().CompareTo(y.adyi());
            if (result == 0) {
                result = x.adyj().CompareTo(y.adyj());
                if (result == 0) {
                    result = x.adyk().CompareTo(y.adyk());
                    if (result == 0) {
                        result = x.adyl().CompareTo(y.adyl());
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// The values are stored as ushort and run from 0 to 25, with no member for 15. Casting 15
    /// therefore yields an unnamed NameId value that matches no case here.
    /// </summary>
    public enum NameId : ushort {
        /// <summary>
        /// Copyright notice.
        /// </summary>
        CopyrightNotice = 0,

        /// <summary>
        /// Font Family name.
        /// </summary>
        FontFamily = 1,

        /// <summary>
        /// Font Subfamily name.
        /// </summary>
        FontSubfamily = 2,

        /// <summary>
        /// Unique font identifier.
        /// </summary>
        UniqueFontId = 3,

        /// <summary>
        /// Full font name that reflects all family and relevant subfamily descriptors.
        /// </summary>
        FullName = 4,

        /// <summary>
        /// Version string.
        /// </summary>
        Version = 5,

        /// <summary>
        /// PostScript name for the font.
        /// </summary>
        PostScriptName = 6,

        /// <summary>
        /// Trademark.
        /// </summary>
        TrademarkNotice = 7,

        /// <summary>
        /// Manufacturer name.
        /// </summary>
        ManufacturerName = 8,

        /// <summary>
        /// Designer.
        /// </summary>
        DesignerName = 9,

        /// <summary>
        /// Description.
        /// </summary>
        Description = 10,

        /// <summary>
        /// URL of font vendor (with protocol, e.g., http://, ftp://).
        /// </summary>
        UrlVendor = 11,

        /// <summary>
        /// URL of typeface designer (with protocol, e.g., http://, ftp://).
        /// </summary>
        UrlDesigner = 12,

        /// <summary>
        /// License description.
        /// </summary>
        LicenseDescription = 13,

        /// <summary>
        /// License information URL.
        /// </summary>
        LicenseInfoUrl = 14,

        /// <summary>
        /// Typographic Family name.
        /// </summary>
        PreferredFamily = 16,

        /// <summary>
        /// Typographic Subfamily name.
        /// </summary>
        PreferredSubfamily = 17,

        /// <summary>
        /// Compatible Full name (Macintosh only).
        /// </summary>
        CompatibleFull = 18,

        /// <summary>
        /// Sample text.
        /// </summary>
        SampleText = 19,

        /// <summary>
        /// PostScript CID findfont name.
        /// </summary>
        PostScriptCID = 20,

        /// <summary>
        /// WWS Family Name.
        /// </summary>
        WwsFamilyName = 21,

        /// <summary>
        /// WWS Subfamily Name.
        /// </summary>
        WwsSubfamilyName = 22,

        /// <summary>
        /// Light Background Palette.
        /// </summary>
        LightBackground = 23,

        /// <summary>
        /// Dark Background Palette.
        /// </summary>
        DarkBackground = 24,

        /// <summary>
        /// Variations PostScript Name Prefix.
        /// </summary>
        VariationsPostScriptNamePrefix = 25
    }

    /// <summary>
    /// Backed by int, while NameRecord stores its platform field as ushort, so moving a value
    /// between them needs an explicit cast.
    /// </summary>
    public enum PlatformId : int {
        Unicode = 0,
        Macintosh = 1,
        ISO = 2,
        Microsoft = 3
    }
}

internal sealed partial class OffsetPair {
    private int width;
    private int height;
    private eoh colorType;

    /// <summary>
    /// Stores the three values as given, with no range check, so zero or negative sizes are
    /// accepted.
    /// </summary>
    public OffsetPair(int width, int height, eoh colorType) {
        this.width = width;
        this.height = height;
        this.colorType = colorType;
    }

}

internal static class OsCapabilities {
    private static readonly bool isModernWindows;
    private static readonly bool isSessionSafe;
    /// <summary>
    /// Computes both flags once, before first use, so later calls only read cached booleans.
    /// </summary>
    static OsCapabilities() {
        OperatingSystem osInfo = Environment.OSVersion;
        // NT 6.0 = Vista, NT 6.1 = Windows 7, NT 6.2 = Windows 8/Server 2012
        isModernWindows = osInfo.Platform == PlatformID.Win32NT && osInfo.Version >= Version.Parse("6.0");
        // The session check runs only on Windows NT 6.0 or newer. On any other system
        // isSessionSafe keeps its default of false.
        if (IsModernWindows()) {
            try {
                isSessionSafe = IsOutsideSystemSession(osInfo);
            } catch {
                // Any failure during the check is treated as unsafe instead of being allowed to
                // escape the type initializer, which would otherwise make the whole class
                // unusable.
                isSessionSafe = false;
            }
        }
    }

    public static bool IsModernWindows() {
        return isModernWindows;
    }

    public static bool IsSessionSafe() {
        return isSessionSafe;
    }

    /// <summary>
    /// NoInlining keeps the Process reference in a separate method, so any failure to load or call
    /// it happens at the call inside the static constructor's try block.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsOutsideSystemSession(OperatingSystem osInfo) {
        // Returns false only for NT systems older than version 6.2.9200 when the current process
        // runs in session 0. For example, version 6.1 in session 0 gives false, version 6.1 in
        // session 1 gives true, and 6.2.9200 or newer gives true whatever the session.
        if (osInfo.Platform == PlatformID.Win32NT && osInfo.Version < Version.Parse("6.2.9200") && Process.GetCurrentProcess().SessionId == 0) {
            // Services are being executed in the system's session
            return false;
        }

        return true;
    }
}

/// <summary>
/// Subclasses supply only ReadRawTile. This base class converts each tile's bytes when the target
/// format or palette differs from the source, then forwards the result to the partial loader.
/// </summary>
internal abstract class TiffRawDataLoaderBase : TiffRasterizer {
    protected readonly TiffStreamReader StreamReader;
    protected readonly RawDataSettings SourceSettings;
    protected readonly RawDataSettings TargetSettings;
    protected readonly IPartialRawDataLoader PartialLoader;
    protected readonly LoadOptions LoadOptions;

    /// <summary>
    /// Computed once in the constructor and returned by GetRequiredBytes. It is a per-pixel figure,
    /// not a total for a region.
    /// </summary>
    private readonly ulong bytesPerPixel;

    protected abstract byte[] ReadRawTile(Rectangle rectangle);

    protected TiffRawDataLoaderBase(TiffStreamReader stream, RawDataSettings format, IPartialRawDataLoader tileLoader, TiffLoaderBase options) : base(options.asny(), ((Image) options.zhr()).jli()) {
        StreamReader = stream;
        SourceSettings = options.GetRawDataSettings();
        TargetSettings = format;
        PartialLoader = tileLoader;
        LoadOptions = options.GetLoadOptions();

        // Uses integer division, so a source format below 8 bits per pixel adds 0 here. For
        // example, 24 bits gives 3 and 1 bit gives 0.
        bytesPerPixel = (ulong) ((SourceSettings.PixelDataFormat.BitsPerPixel / 8));
        // Probes with a 1×1 rectangle only to find out whether conversion is needed at all. When
        // it is, room for one target pixel is added: a 24-bit source with a 32-bit target gives 3
        // + 4 = 7.
        if (CreateConverter(new Rectangle(0, 0, 1, 1)) != null) {
            bytesPerPixel += (ulong) ((format.PixelDataFormat.BitsPerPixel / 8));
        }
    }

    /// <summary>
    /// Reads, converts and forwards the tile in that order. The loader receives the rectangle's
    /// top-left corner and its exclusive bottom-right corner, taken from Right and Bottom.
    /// </summary>
    public override void SetRegion(Rectangle rectangle) {
        var buffer = ReadRawTile(rectangle);
        buffer = ConvertRawData(buffer, rectangle);

        PartialLoader.Process(rectangle, buffer, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom), LoadOptions);
    }

    public override ulong GetRequiredBytes() {
        return bytesPerPixel;
    }

    /// <summary>
    /// Without a converter, the same array that was passed in is returned unchanged. Otherwise a
    /// new buffer of target row size × height is filled, and the source buffer is left as it was.
    /// </summary>
    protected byte[] ConvertRawData(byte[] data, Rectangle rectangle) {
        var converter = CreateConverter(rectangle);
        if (converter == null) {
            return data;
        }

        byte[] temp = new byte[GetTargetRowSize(rectangle) * rectangle.Height];
        converter.ReadPixels(rectangle, data, 0, temp, 0);
        return temp;
    }

    /// <summary>
    /// Returns the byte width of one target row for the rectangle's columns.
    /// </summary>
    private int GetTargetRowSize(Rectangle rectangle) {
        int left = rectangle.Left;
        int right = rectangle.Right;

        // When the rectangle starts at column 0 and its right edge equals GetTiffData().yxy, the
        // configured LineSize is used, so any padding it includes is kept.
        if (left == 0 && right == (long) GetTiffData().yxy) {
            return TargetSettings.LineSize;
        }

        // Otherwise it counts the bytes that touch the bit span from left*bpp to right*bpp. For
        // example, with bpp 4, left 5 and right 10: the start is 20/8 = 2, the end is (40+7)/8 =
        // 5, so the result is 3 bytes.
        int bpp = TargetSettings.PixelDataFormat.BitsPerPixel;
        int width = bpp * left / 8;
        int widthWithTail = (bpp * right + 7) / 8;

        return widthWithTail - width;
    }

    /// <summary>
    /// Returns null, meaning "no conversion", when no target settings exist, or when the pixel
    /// format and the palette both match the source according to ==.
    /// </summary>
    private PixelConverterBase CreateConverter(Rectangle rectangle) {

        if (TargetSettings == null) {
            return null;
        }

        if (SourceSettings.PixelDataFormat == TargetSettings.PixelDataFormat && SourceSettings.ColorPalette == TargetSettings.ColorPalette) {
            return null;
        }

        object progress = null;
        if (LoadOptions != null) {
            progress = LoadOptions.avoa();
        }


        // The source stride is rounded up to whole bytes. For example, 12 bits per pixel over 3
        // pixels gives (36+7)/8 = 5 bytes. The target stride comes from GetTargetRowSize, so
        // partial-width tiles get tight rows.
        return PixelConverterFactory.ConvertPixels(rectangle.Width, rectangle.Height, (SourceSettings.PixelDataFormat.BitsPerPixel * rectangle.Width + 7) / 8, SourceSettings.ColorPalette, SourceSettings.PixelDataFormat, rectangle, TargetSettings.ColorPalette, TargetSettings.PixelDataFormat, GetTargetRowSize(rectangle), TargetSettings.DitheringMethod, TargetSettings.IndexedColorConverter, TargetSettings.CustomColorConverter, TargetSettings.FallbackIndex, progress);
    }
}

internal sealed partial class PsdTextContent : IText {
    /// <summary>
    /// Holds the editable pieces of text. Edits change only this list until UpdateLayerData writes
    /// it back to the layer.
    /// </summary>
    private readonly List<ITextPortion> portions;
    private readonly TextLayer textLayer;

    private float xOrigin;

    private float yOrigin;

    private float xScale;

    private float yScale;

    private float spacing;
    private TextOrientation textOrientation;

    /// <summary>
    /// The five fixed defaults are used when there is no layer, or when the layer's adapter is not
    /// a TextLayerAdapter. Otherwise the values read from the adapter's engine data replace them.
    /// </summary>
    public PsdTextContent(TextLayer textLayer) {
        SetXOrigin(0.583f);
        SetYOrigin(0.333f);
        SetXScale(0.583f);
        SetYScale(0.333f);
        SetSpacing(0.7f);
        if (textLayer != null) {
            this.textLayer = textLayer;

            adzl(this.textLayer.avle() as TextLayerAdapter);
            adzm(this.textLayer.avle() as TextLayerAdapter);
            portions = new List<ITextPortion>(PortionSplitter.alps(this.textLayer.avla()));

            // Reads the orientation through the layer's resource chain and casts the number
            // straight to TextOrientation, without checking that it names a defined member.
            TextOrientation = (TextOrientation)this.textLayer.avla().aari().apok().apik().scp();

            var innerText = this.textLayer.avle() as TextLayerAdapter;
            if (innerText != null) {
                var fontScripts = innerText.EngineData();
                SetXOrigin((float)fontScripts.ResolutionX());
                SetYOrigin((float)fontScripts.ResolutionY());
                SetXScale((float)fontScripts.OriginX());
                SetYScale((float)fontScripts.OriginY());
                SetSpacing((float)fontScripts.Opacity());
            }
        }
        else {
            // With no layer the content starts empty and can still be edited, but UpdateLayerData
            // will throw.
            this.portions = new List<ITextPortion>();
        }
    }

    internal float GetXOrigin() {
        return xOrigin;
    }

    private void SetXOrigin(float value) {
        xOrigin = value;
    }

    internal float GetYOrigin() {
        return yOrigin;
    }

    private void SetYOrigin(float value) {
        yOrigin = value;
    }

    internal float GetXScale() {
        return xScale;
    }

    private void SetXScale(float value) {
        xScale = value;
    }

    internal float GetYScale() {
        return yScale;
    }

    private void SetYScale(float value) {
        yScale = value;
    }

    internal float GetSpacing() {
        return spacing;
    }

    private void SetSpacing(float value) {
        spacing = value;
    }

    /// <summary>
    /// Returns a new array on each call, so changing the array does not add or remove stored
    /// portions. The portion objects themselves are shared.
    /// </summary>
    public ITextPortion[] Items {
        get { return portions.ToArray(); }
    }

    /// <summary>
    /// Builds the text from a snapshot of the portions through PortionSplitter.alps.
    /// </summary>
    public string Text {
        get { return PortionSplitter.alps(portions.ToArray()); }
    }

    public TextOrientation TextOrientation {
        get { return textOrientation; }
        set { textOrientation = value; }
    }

    public ITextPortion ProducePortion() {
        return new flk();
    }

    /// <summary>
    /// When no style or paragraph is given, one fresh default of each is created. The same style
    /// and paragraph objects are then passed to every portion built in this call. A null
    /// textStrings makes the foreach throw NullReferenceException.
    /// </summary>
    public ITextPortion[] ProducePortions(string[] textStrings, ITextStyle textStyle, ITextParagraph paragraphStyle) {
        if (textStyle == null) {
            textStyle = new TextStyle2();
        }
        if (paragraphStyle == null) {
            paragraphStyle = new ParagraphFormat();
        }
        var item = new List<ITextPortion>();
        foreach (var textString in textStrings) {
            ITextPortion portion = new flk(textString, textStyle, paragraphStyle);
            item.Add(portion);
        }
        return item.ToArray();
    }

    /// <summary>
    /// Requires a layer and a passing license check. Then it ensures the last portion ends with the
    /// fixed suffix, writes the portions into the layer's resource, hands that resource to the
    /// adapter, sets the joined text on the layer, commits the adapter and calls anpr(true). This
    /// order means the resource is filled before the adapter stores it and commits.
    /// </summary>
    public void UpdateLayerData() {
        ExportScopeFactory.adox(141967);
        if (textLayer == null) {
            throw new PsdImageException(StringTable.DecodeString(2109645986));
        }
        LicenseState regStatusFlags = LicenseChecker.aqbe(this.textLayer);
        // The check passes when the state is valid, or when ExportScopeFactory.atki() is true, or
        // when the state is None and the settings equal LicenseLevel.Application. In every other
        // case LicenseException is thrown before anything is changed.
        if ((regStatusFlags != LicenseState.None || AssemblyResourceLoader.GetSettings() != LicenseLevel.Application) &&
             regStatusFlags != LicenseState.valid && !ExportScopeFactory.atki()) {
            throw new LicenseException(typeof(TextLayerAdapter), this, StringTable.DecodeString(2109646045));
        }

        EnsureTrailingNewLine();

        var texts = portions.ToArray();
        PortionSplitter.alps(this.textLayer.avla(), texts, TextOrientation);

        ((TextLayerAdapter)this.textLayer.avle()).SetResourceData(this.textLayer.avla());
        this.textLayer.anpq(PortionSplitter.alps(texts));
        ((TextLayerAdapter)this.textLayer.avle()).CommitChanges();
        this.textLayer.anpr(true);
    }

    /// <summary>
    /// Changes the stored list directly. An empty list gains one new portion, and the last
    /// portion's Text is extended in place when it lacks the suffix. Calling it repeatedly adds the
    /// suffix only once.
    /// </summary>
    private void EnsureTrailingNewLine() {
        if (portions.Count == 0) {
            portions.Add(new flk());
        }
        var last = portions[portions.Count - 1];
        if (!last.Text.EndsWith(StringTable.DecodeString(2109502555))) {
            last.Text += StringTable.DecodeString(2109502555);
        }
    }

    public void AddPortion(ITextPortion portion) {
        var items = this.SplitPortion(portion);
        foreach (var item in items) {
            portions.Add(item);
        }
    }

    /// <summary>
    /// The local list named portions hides the field, so splitting never touches the stored
    /// portions. Each character that trims to empty with ede.aclw() closes a piece and stays at
    /// that piece's end. For example, if space is in that set, "ab cd" becomes "ab " and "cd".
    /// </summary>
    private List<ITextPortion> SplitPortion(ITextPortion portion) {
        var portions = new List<ITextPortion>();
        string str = string.Empty;
        for (int i = 0; i < portion.Text.Length; i++) {
            string tmp = portion.Text[i].ToString();
            str += tmp;
            if (tmp.Trim(ede.aclw()) == string.Empty) {
                var newPortion = new flk(portion, str);
                portions.Add(newPortion);
                str = string.Empty;
            }
        }
        // Keeps any leftover text as a final piece. It also adds one empty piece for an empty
        // input, so a portion never vanishes. Text that ends exactly on a separator, such as "ab
        // ", gives just one piece.
        if (!string.IsNullOrEmpty(str) || string.IsNullOrEmpty(portion.Text)) {
            var oldPortion = new flk(portion, str);
            portions.Add(oldPortion);
        }

        return portions;
    }

    /// <summary>
    /// Inserts the pieces at index, index+1 and onward, so they keep their order. The index must
    /// lie between 0 and Count, or List.Insert throws ArgumentOutOfRangeException.
    /// </summary>
    public void InsertPortion(ITextPortion portion, int index) {
        var items = this.SplitPortion(portion);
        var count = items.Count;

        for (int i = 0; i < count; i++) {
            portions.Insert(index + i, items[i]);
        }
    }

    /// <summary>
    /// Indexes pieces, not added portions. A portion passed to AddPortion or InsertPortion may
    /// occupy several indices after splitting.
    /// </summary>
    public void RemovePortion(int portionIndex) {
        portions.RemoveAt(portionIndex);
    }
}

/// <summary>
/// Matches pixels whose RGB channels each fall within the given fuzziness of a reference color.
/// Alpha plays no part in the match.
/// </summary>
internal sealed class ColorToleranceFilter : PaletteTransparencyRasterizer {
    private readonly byte red;
    private readonly byte redMin;
    private readonly byte redMax;
    private readonly byte green;
    private readonly byte greenMin;
    private readonly byte greenMax;
    private readonly byte blue;
    private readonly byte blueMin;
    private readonly byte blueMax;
    private readonly byte fuzziness;

    internal ColorToleranceFilter(int color, byte fuzziness, int x, RasterImage image, bool tiled)
        : base(x, image, tiled) {
        this.fuzziness = fuzziness;

        // The reference is read as ARGB: bits 16–23 are red, 8–15 green and 0–7 blue, and the top
        // byte is ignored.
        red = (byte)(color >> 16);
        green = (byte)(color >> 0x8);
        blue = (byte)(color >> 0x0);

        // Each channel's bounds are clamped to the range 0–255. For example, red 250 with
        // fuzziness 10 gives 240–255, and red 5 gives 0–15. The subtraction is done in int, so it
        // cannot wrap before Math.Max applies.
        if (fuzziness != 0) {
            redMin = (byte)Math.Max(0, red - this.fuzziness);
            redMax = (byte)Math.Min(255, red + this.fuzziness);

            greenMin = (byte)Math.Max(0, green - this.fuzziness);
            greenMax = (byte)Math.Min(255, green + this.fuzziness);

            blueMin = (byte)Math.Max(0, blue - this.fuzziness);
            blueMax = (byte)Math.Min(255, blue + this.fuzziness);
        }
        else {
            redMin = red;
            redMax = red;

            greenMin = green;
            greenMax = green;

            blueMin = blue;
            blueMax = blue;
        }
    }

    /// <summary>
    /// Matching uses RGB values directly instead of palette entries.
    /// </summary>
    protected override bool UsesPalette() {
        return false;
    }

    /// <summary>
    /// Always sets opacity to the pixel's alpha byte, whether or not the colors match. The result
    /// is true only when all three channels fall inside their bounds, and any channel that fails
    /// stops the check at once. With fuzziness 0, any difference from the reference fails at once.
    /// </summary>
    protected sealed override bool TryGetPaletteIndex(int argbPixel, out byte opacity) {
        opacity = (byte)(argbPixel >> 24);

        byte red = (byte)(argbPixel >> 16);
        if (red != this.red) {
            if (fuzziness == 0) {
                return false;
            }
            if (red < redMin || red > redMax) {
                return false;
            }
        }

        byte green = (byte)(argbPixel >> 8);
        if (green != this.green) {
            if (fuzziness == 0) {
                return false;
            }
            if (green < greenMin || green > greenMax) {
                return false;
            }
        }

        byte blue = (byte)argbPixel;
        if (blue != this.blue) {
            if (fuzziness == 0) {
                return false;
            }
            if (blue < blueMin || blue > blueMax) {
                return false;
            }
        }
        return true;
    }
}

internal sealed class HmacTokenGenerator {
    public HmacTokenGenerator() {

    }

    /// <summary>
    /// Hashes the message with HMAC-SHA512 under the given key and returns the 64-byte result as
    /// URL-safe Base64. The finally block disposes the hasher even if hashing throws.
    /// </summary>
    internal static string ComputeHmacSha512Token(byte[] key, byte[] message) {
        var hash = new HMACSHA512(key);

        try {
            var hashMessage = hash.ComputeHash(message);
            return ToBase64Url(hashMessage);
        }
        finally {
            hash.Dispose();
        }
    }

    /// <summary>
    /// Replaces "+" with "-" and "/" with "_", then strips the padding. For example, 64 bytes
    /// encode to 88 characters ending in "==", which leaves 86 characters.
    /// </summary>
    private static string ToBase64Url(byte[] input) {
        string toBase64String = Convert.ToBase64String(input)
                                        .Replace("+", "-")
                                        .Replace("/", "_");

        return toBase64String.TrimEnd(new[] { '=' });
    }
}

internal sealed class StrokeWidthHandler : IAiDocumentWriter {
    /// <summary>
    /// Set by WriteDocument and used by WriteLayer, so it keeps its last value across calls and is
    /// 0 before any document has been written.
    /// </summary>
    private float miterLimit;

    public StrokeWidthHandler() {
    }

    /// <summary>
    /// Reads only the first element returned by data.wlr(1). The miter limit is taken from GetIndex
    /// for a GradientScalarAdapter or from NumericValue for a NumericValueProperty. Any other
    /// element type leaves the previous limit in place.
    /// </summary>
    public void WriteDocument(AiDocument data, AiDocumentContext strokeParams, string kind, AiFormatVersion formatVersion, ValueConverter dictionary) {
        var pathCommands = data.wlr(1);
        if (pathCommands[0] is GradientScalarAdapter operationStrokeAdjust) {
            miterLimit = operationStrokeAdjust.GetIndex();
        }

        if (pathCommands[0] is NumericValueProperty operationStrokeColorSetCmyk) {
            miterLimit = operationStrokeColorSetCmyk.NumericValue();
        }
    }

    public void WriteStyle(IAttributeSetter markPath) {
        // no need
    }

    /// <summary>
    /// Works on a clone of the current brush, so the style object returned by GetBrush is not
    /// changed in place. When there is no brush, it starts from a stroke style built from
    /// RgbColor(0). The result, with the stored miter limit applied, replaces the context's brush.
    /// </summary>
    public void WriteLayer(CanvasContext pathConsumer, IGraphicsState pathToPathIterator) {
        var gsPaintType = pathConsumer.GetBrush();
        StrokeStyle adjustedStyle;
        if (gsPaintType == null) {
            adjustedStyle = new StrokeStyle(new RgbColor(0));
        } else {
            adjustedStyle = gsPaintType.Clone();
        }

        adjustedStyle.MiterLimit(miterLimit);

        pathConsumer.SetBrush(adjustedStyle);
    }
}
