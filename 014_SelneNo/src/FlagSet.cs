/// <summary>
/// Holds one shared table that pairs names with integer codes and answers lookups in both
/// directions. The private constructor fills the table once through AddEntry. The public methods
/// wrap the inherited FindName, FindNames, FindCode and FindCodes, converting between the uint
/// codes used by IEncodingTable and the int codes stored here. GetCodeIndex and GetIndex return the
/// length of a lookup array, and GetSymbolAt and GetCodeAt read one element of that same array. A
/// caller therefore asks for the count first and then indexes below it.
/// </summary>
internal sealed class FlagSet : EncodingTableBase, IEncodingTable
{
    /// <summary>
    /// The single table. Every caller of GetInstance gets this same object, so the entries below
    /// are added only once.
    /// </summary>
    private static FlagSet instance;

    /// <summary>
    /// The runtime runs a static constructor once, before the type's static members are first used,
    /// so instance is already assigned when GetInstance reads it.
    /// </summary>
    static FlagSet()
    {
        instance = new FlagSet();
    }

    /// <summary>
    /// Private, so no second table can be built. Entries are added in the order listed, and that
    /// order is not sorted by code.
    /// </summary>
    private FlagSet()
    {
        // The same name is added twice, once with code 32 and once with 160. A name can therefore
        // carry more than one code, and GetIndex for it can be greater than 1.
        AddEntry(StringTable.GetString(1522927368), new int[]{32});
        AddEntry(StringTable.GetString(1522927368), new int[]{160});
        // From here the codes mostly rise by one from 9985, each with its own name. At a few
        // positions the next number is absent and a smaller code appears instead: after 9988 comes
        // 9742, and then the run resumes at 9990, so 9989 is never added.
        AddEntry(StringTable.GetString(1522801835), new int[]{9985});
        AddEntry(StringTable.GetString(1522801810), new int[]{9986});
        AddEntry(StringTable.GetString(1522801797), new int[]{9987});
        AddEntry(StringTable.GetString(1522938904), new int[]{9988});
        AddEntry(StringTable.GetString(1522938926), new int[]{9742});
        AddEntry(StringTable.GetString(1522938940), new int[]{9990});
        AddEntry(StringTable.GetString(1522801806), new int[]{9991});
        AddEntry(StringTable.GetString(1522802547), new int[]{9992});
        AddEntry(StringTable.GetString(1522802532), new int[]{9993});
        // Codes 9755 and 9758 take the positions where 9994 and 9995 would fall in the run, and
        // the run continues at 9996.
        AddEntry(StringTable.GetString(1522802537), new int[]{9755});
        AddEntry(StringTable.GetString(1522802515), new int[]{9758});
        AddEntry(StringTable.GetString(1522802501), new int[]{9996});
        AddEntry(StringTable.GetString(1522802511), new int[]{9997});
        AddEntry(StringTable.GetString(1522802481), new int[]{9998});
        AddEntry(StringTable.GetString(1522802491), new int[]{9999});
        AddEntry(StringTable.GetString(1522802477), new int[]{10000});
        AddEntry(StringTable.GetString(1522802454), new int[]{10001});
        AddEntry(StringTable.GetString(1522802456), new int[]{10002});
        AddEntry(StringTable.GetString(1522802434), new int[]{10003});
        AddEntry(StringTable.GetString(1522802676), new int[]{10004});
        AddEntry(StringTable.GetString(1522802686), new int[]{10005});
        AddEntry(StringTable.GetString(1522802656), new int[]{10006});
        AddEntry(StringTable.GetString(1522802666), new int[]{10007});
        AddEntry(StringTable.GetString(1522802652), new int[]{10008});
        AddEntry(StringTable.GetString(1522802630), new int[]{10009});
        AddEntry(StringTable.GetString(1522802632), new int[]{10010});
        AddEntry(StringTable.GetString(1522802610), new int[]{10011});
        AddEntry(StringTable.GetString(1522802596), new int[]{10012});
        AddEntry(StringTable.GetString(1522802606), new int[]{10013});
        AddEntry(StringTable.GetString(1522802577), new int[]{10014});
        AddEntry(StringTable.GetString(1522802584), new int[]{10015});
        AddEntry(StringTable.GetString(1522802563), new int[]{10016});
        AddEntry(StringTable.GetString(1522802570), new int[]{10017});
        AddEntry(StringTable.GetString(1522802300), new int[]{10018});
        AddEntry(StringTable.GetString(1522802278), new int[]{10019});
        AddEntry(StringTable.GetString(1522802280), new int[]{10020});
        AddEntry(StringTable.GetString(1522802258), new int[]{10021});
        AddEntry(StringTable.GetString(1522802244), new int[]{10022});
        AddEntry(StringTable.GetString(1522802254), new int[]{10023});
        // Code 9733 takes the position of 10024, and the run picks up again at 10025.
        AddEntry(StringTable.GetString(1522802224), new int[]{9733});
        AddEntry(StringTable.GetString(1522802234), new int[]{10025});
        AddEntry(StringTable.GetString(1522802220), new int[]{10026});
        AddEntry(StringTable.GetString(1522802198), new int[]{10027});
        AddEntry(StringTable.GetString(1522802200), new int[]{10028});
        AddEntry(StringTable.GetString(1522802178), new int[]{10029});
        AddEntry(StringTable.GetString(1522802420), new int[]{10030});
        AddEntry(StringTable.GetString(1522802430), new int[]{10031});
        AddEntry(StringTable.GetString(1522802400), new int[]{10032});
        AddEntry(StringTable.GetString(1522802410), new int[]{10033});
        AddEntry(StringTable.GetString(1522802396), new int[]{10034});
        AddEntry(StringTable.GetString(1522802374), new int[]{10035});
        AddEntry(StringTable.GetString(1522802376), new int[]{10036});
        AddEntry(StringTable.GetString(1522802354), new int[]{10037});
        AddEntry(StringTable.GetString(1522802340), new int[]{10038});
        AddEntry(StringTable.GetString(1522802350), new int[]{10039});
        AddEntry(StringTable.GetString(1522802320), new int[]{10040});
        AddEntry(StringTable.GetString(1522802330), new int[]{10041});
        AddEntry(StringTable.GetString(1522802316), new int[]{10042});
        AddEntry(StringTable.GetString(1522801014), new int[]{10043});
        AddEntry(StringTable.GetString(1522801016), new int[]{10044});
        AddEntry(StringTable.GetString(1522800994), new int[]{10045});
        AddEntry(StringTable.GetString(1522800980), new int[]{10046});
        AddEntry(StringTable.GetString(1522800990), new int[]{10047});
        AddEntry(StringTable.GetString(1522800960), new int[]{10048});
        AddEntry(StringTable.GetString(1522800970), new int[]{10049});
        AddEntry(StringTable.GetString(1522800956), new int[]{10050});
        AddEntry(StringTable.GetString(1522800934), new int[]{10051});
        AddEntry(StringTable.GetString(1522800936), new int[]{10052});
        AddEntry(StringTable.GetString(1522800914), new int[]{10053});
        AddEntry(StringTable.GetString(1522800900), new int[]{10054});
        AddEntry(StringTable.GetString(1522800910), new int[]{10055});
        AddEntry(StringTable.GetString(1522801136), new int[]{10056});
        AddEntry(StringTable.GetString(1522801146), new int[]{10057});
        AddEntry(StringTable.GetString(1522801132), new int[]{10058});
        AddEntry(StringTable.GetString(1522801110), new int[]{10059});
        // Code 9679 appears between 10059 and 10061, so 10060 is not added.
        AddEntry(StringTable.GetString(1522801112), new int[]{9679});
        AddEntry(StringTable.GetString(1522801090), new int[]{10061});
        // Code 9632 falls between 10061 and 10063, in place of 10062.
        AddEntry(StringTable.GetString(1522801076), new int[]{9632});
        AddEntry(StringTable.GetString(1522801086), new int[]{10063});
        AddEntry(StringTable.GetString(1522801056), new int[]{10064});
        AddEntry(StringTable.GetString(1522801045), new int[]{10065});
        AddEntry(StringTable.GetString(1522801055), new int[]{10066});
        // Codes 9650, 9660 and 9670 occupy the slots of 10067 through 10069, and 10070 follows.
        AddEntry(StringTable.GetString(1522801024), new int[]{9650});
        AddEntry(StringTable.GetString(1522801034), new int[]{9660});
        AddEntry(StringTable.GetString(1522800764), new int[]{9670});
        AddEntry(StringTable.GetString(1522800742), new int[]{10070});
        // Code 9687 falls between 10070 and 10072, so 10071 is absent.
        AddEntry(StringTable.GetString(1522800744), new int[]{9687});
        AddEntry(StringTable.GetString(1522800722), new int[]{10072});
        AddEntry(StringTable.GetString(1522800708), new int[]{10073});
        AddEntry(StringTable.GetString(1522800718), new int[]{10074});
        AddEntry(StringTable.GetString(1522800688), new int[]{10075});
        AddEntry(StringTable.GetString(1522800698), new int[]{10076});
        AddEntry(StringTable.GetString(1522800684), new int[]{10077});
        AddEntry(StringTable.GetString(1522800662), new int[]{10078});
        // The rising run stopped at 10078. The block 10088 to 10101 is added next, before 10081 to
        // 10087, and 10079 and 10080 are never added.
        AddEntry(StringTable.GetString(1522890909), new int[]{10088});
        AddEntry(StringTable.GetString(1522890887), new int[]{10089});
        AddEntry(StringTable.GetString(1522890889), new int[]{10090});
        AddEntry(StringTable.GetString(1522891635), new int[]{10091});
        AddEntry(StringTable.GetString(1522891621), new int[]{10092});
        AddEntry(StringTable.GetString(1522891631), new int[]{10093});
        AddEntry(StringTable.GetString(1522891601), new int[]{10094});
        AddEntry(StringTable.GetString(1522891610), new int[]{10095});
        AddEntry(StringTable.GetString(1522891596), new int[]{10096});
        AddEntry(StringTable.GetString(1522891569), new int[]{10097});
        AddEntry(StringTable.GetString(1522891579), new int[]{10098});
        AddEntry(StringTable.GetString(1522891565), new int[]{10099});
        AddEntry(StringTable.GetString(1522891543), new int[]{10100});
        AddEntry(StringTable.GetString(1522891545), new int[]{10101});
        // These seven codes, 10081 to 10087, come after the higher block above, so the insertion
        // order here is out of numeric order.
        AddEntry(StringTable.GetString(1522800667), new int[]{10081});
        AddEntry(StringTable.GetString(1522800652), new int[]{10082});
        AddEntry(StringTable.GetString(1522800881), new int[]{10083});
        AddEntry(StringTable.GetString(1522800890), new int[]{10084});
        AddEntry(StringTable.GetString(1522800879), new int[]{10085});
        AddEntry(StringTable.GetString(1522800848), new int[]{10086});
        AddEntry(StringTable.GetString(1522800837), new int[]{10087});
        // Four codes in the 9800s are added in the order 9827, 9830, 9829, 9824, which is not
        // ascending.
        AddEntry(StringTable.GetString(1522800846), new int[]{9827});
        AddEntry(StringTable.GetString(1522800819), new int[]{9830});
        AddEntry(StringTable.GetString(1522800804), new int[]{9829});
        AddEntry(StringTable.GetString(1522800809), new int[]{9824});
        // Ten consecutive codes, 9312 to 9321, each with its own name.
        AddEntry(StringTable.GetString(1522800786), new int[]{9312});
        AddEntry(StringTable.GetString(1522800775), new int[]{9313});
        AddEntry(StringTable.GetString(1522800776), new int[]{9314});
        AddEntry(StringTable.GetString(1522801533), new int[]{9315});
        AddEntry(StringTable.GetString(1522801510), new int[]{9316});
        AddEntry(StringTable.GetString(1522801515), new int[]{9317});
        AddEntry(StringTable.GetString(1522801500), new int[]{9318});
        AddEntry(StringTable.GetString(1522801473), new int[]{9319});
        AddEntry(StringTable.GetString(1522801482), new int[]{9320});
        AddEntry(StringTable.GetString(1522801471), new int[]{9321});
        // The run resumes at 10102 and rises by one through 10132.
        AddEntry(StringTable.GetString(1522801440), new int[]{10102});
        AddEntry(StringTable.GetString(1522801429), new int[]{10103});
        AddEntry(StringTable.GetString(1522801438), new int[]{10104});
        AddEntry(StringTable.GetString(1522801411), new int[]{10105});
        AddEntry(StringTable.GetString(1522801652), new int[]{10106});
        AddEntry(StringTable.GetString(1522801657), new int[]{10107});
        AddEntry(StringTable.GetString(1522801634), new int[]{10108});
        AddEntry(StringTable.GetString(1522801623), new int[]{10109});
        AddEntry(StringTable.GetString(1522801624), new int[]{10110});
        AddEntry(StringTable.GetString(1522801613), new int[]{10111});
        AddEntry(StringTable.GetString(1522801590), new int[]{10112});
        AddEntry(StringTable.GetString(1522801595), new int[]{10113});
        AddEntry(StringTable.GetString(1522801580), new int[]{10114});
        AddEntry(StringTable.GetString(1522801553), new int[]{10115});
        AddEntry(StringTable.GetString(1522801562), new int[]{10116});
        AddEntry(StringTable.GetString(1522801551), new int[]{10117});
        AddEntry(StringTable.GetString(1522801264), new int[]{10118});
        AddEntry(StringTable.GetString(1522801253), new int[]{10119});
        AddEntry(StringTable.GetString(1522801262), new int[]{10120});
        AddEntry(StringTable.GetString(1522801235), new int[]{10121});
        AddEntry(StringTable.GetString(1522801220), new int[]{10122});
        AddEntry(StringTable.GetString(1522801225), new int[]{10123});
        AddEntry(StringTable.GetString(1522801202), new int[]{10124});
        AddEntry(StringTable.GetString(1522801191), new int[]{10125});
        AddEntry(StringTable.GetString(1522801192), new int[]{10126});
        AddEntry(StringTable.GetString(1522801181), new int[]{10127});
        AddEntry(StringTable.GetString(1522801158), new int[]{10128});
        AddEntry(StringTable.GetString(1522801163), new int[]{10129});
        AddEntry(StringTable.GetString(1522801404), new int[]{10130});
        AddEntry(StringTable.GetString(1522801377), new int[]{10131});
        AddEntry(StringTable.GetString(1522801386), new int[]{10132});
        // Codes 8594, 8596 and 8597 take the slots of 10133 to 10135, and 8595 is not added.
        AddEntry(StringTable.GetString(1522801375), new int[]{8594});
        AddEntry(StringTable.GetString(1522801344), new int[]{8596});
        AddEntry(StringTable.GetString(1522801333), new int[]{8597});
        // Codes 10136 to 10159 follow in steps of one.
        AddEntry(StringTable.GetString(1522801342), new int[]{10136});
        AddEntry(StringTable.GetString(1522801315), new int[]{10137});
        AddEntry(StringTable.GetString(1522801300), new int[]{10138});
        AddEntry(StringTable.GetString(1522801305), new int[]{10139});
        AddEntry(StringTable.GetString(1522801282), new int[]{10140});
        AddEntry(StringTable.GetString(1522799991), new int[]{10141});
        AddEntry(StringTable.GetString(1522799992), new int[]{10142});
        AddEntry(StringTable.GetString(1522799981), new int[]{10143});
        AddEntry(StringTable.GetString(1522799958), new int[]{10144});
        AddEntry(StringTable.GetString(1522799963), new int[]{10145});
        AddEntry(StringTable.GetString(1522799948), new int[]{10146});
        AddEntry(StringTable.GetString(1522799921), new int[]{10147});
        AddEntry(StringTable.GetString(1522799930), new int[]{10148});
        AddEntry(StringTable.GetString(1522799919), new int[]{10149});
        AddEntry(StringTable.GetString(1522799888), new int[]{10150});
        AddEntry(StringTable.GetString(1522799877), new int[]{10151});
        AddEntry(StringTable.GetString(1522799886), new int[]{10152});
        AddEntry(StringTable.GetString(1522800115), new int[]{10153});
        AddEntry(StringTable.GetString(1522800100), new int[]{10154});
        AddEntry(StringTable.GetString(1522800105), new int[]{10155});
        AddEntry(StringTable.GetString(1522800082), new int[]{10156});
        AddEntry(StringTable.GetString(1522800071), new int[]{10157});
        AddEntry(StringTable.GetString(1522800072), new int[]{10158});
        AddEntry(StringTable.GetString(1522800061), new int[]{10159});
        // Code 10160 is skipped. The table ends with 10161 to 10174, the last entry added.
        AddEntry(StringTable.GetString(1522800038), new int[]{10161});
        AddEntry(StringTable.GetString(1522800043), new int[]{10162});
        AddEntry(StringTable.GetString(1522800028), new int[]{10163});
        AddEntry(StringTable.GetString(1522800001), new int[]{10164});
        AddEntry(StringTable.GetString(1522800010), new int[]{10165});
        AddEntry(StringTable.GetString(1522799743), new int[]{10166});
        AddEntry(StringTable.GetString(1522799712), new int[]{10167});
        AddEntry(StringTable.GetString(1522799701), new int[]{10168});
        AddEntry(StringTable.GetString(1522799710), new int[]{10169});
        AddEntry(StringTable.GetString(1522799683), new int[]{10170});
        AddEntry(StringTable.GetString(1522799668), new int[]{10171});
        AddEntry(StringTable.GetString(1522799673), new int[]{10172});
        AddEntry(StringTable.GetString(1522799650), new int[]{10173});
        AddEntry(StringTable.GetString(1522799639), new int[]{10174});
    }

    /// <summary>
    /// Returns the one shared table. It is never null, because the static constructor assigns it
    /// before this method can run.
    /// </summary>
    public static FlagSet GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Returns how many names are registered for the code, as the length of the FindNames array. In
    /// the default unchecked context the uint-to-int cast wraps values above int.MaxValue, so
    /// 4294967295 becomes -1, which matches none of the positive codes added above.
    /// </summary>
    public int GetCodeIndex(uint a)
    {
        return FindNames((int) a).Length;
    }

    /// <summary>
    /// b must lie between 0 and GetCodeIndex(a) minus 1. Any other index makes the array access
    /// throw IndexOutOfRangeException. Each call repeats the FindNames lookup.
    /// </summary>
    public string GetSymbolAt(uint a, int b)
    {
        return FindNames((int) a)[b];
    }

    /// <summary>
    /// Looks up a single name for the code through FindName, using the same wrapping cast as
    /// GetCodeIndex. Codes 32 and 160 both lead back to the same name.
    /// </summary>
    public string GetSymbol(uint a)
    {
        return FindName((int) a);
    }

    /// <summary>
    /// The reverse of GetSymbolAt: it reads the b-th entry of the name's code array. For the name
    /// added with 32 and 160, valid b values are 0 and 1, and an index past the end throws. Every
    /// code added is positive, so the cast to uint keeps its value.
    /// </summary>
    public uint GetCodeAt(string a, int b)
    {
        return (uint) FindCodes(a)[b];
    }

    /// <summary>
    /// Returns the length of the name's code array. For the name added with both 32 and 160 this
    /// counts both entries, so it is the bound to check before calling GetCodeAt.
    /// </summary>
    public int GetIndex(string a)
    {
        return FindCodes(a).Length;
    }

    /// <summary>
    /// Looks up a single code for the name through FindCode and casts it to uint. Because the codes
    /// added are positive, the result equals the stored int.
    /// </summary>
    public uint GetCode(string a)
    {
        return (uint) FindCode(a);
    }
}
