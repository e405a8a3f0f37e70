internal sealed partial class ColorCodec
{
    /// <summary>
    /// Maps a stored text code to a ValueKind2 member by exact match against ten pooled codes, one
    /// per member Kind0 through Kind9. FormatAmv does the reverse with the same pool ids, so the
    /// two methods must be edited as a pair. For example, FormatAmv(ValueKind2.Kind3) returns the
    /// string from pool id -188077384, and passing that string back here returns Kind3.
    /// </summary>
    internal static ValueKind2 ParseAmv(string a)
    {
        // The argument is copied into a local and then compared against each pooled code in turn.
        // The first match decides the result, so if two pool ids ever resolved to equal text, the
        // earlier test would win.
        string text = a;
        // String equality here is the ordinal, case-sensitive == operator, so a code that differs
        // only in letter case or has extra whitespace matches nothing. Such a code falls through
        // to the Kind0 fallback at the end. A null argument is unequal to any non-null pooled code
        // and ends there too.
        if (text == StringPool.Lookup(-187703450))
        {
            // Kind0 is reached two ways: by its own pooled code here, or by the fallback at the
            // end of the method. Callers therefore cannot tell an explicit Kind0 code from
            // unrecognised input.
            return ValueKind2.Kind0;
        }
        if (text == StringPool.Lookup(-187909204))
        {
            return ValueKind2.Kind1;
        }
        if (text == StringPool.Lookup(-187909238))
        {
            return ValueKind2.Kind2;
        }
        if (text == StringPool.Lookup(-188077384))
        {
            return ValueKind2.Kind3;
        }
        if (text == StringPool.Lookup(-187711328))
        {
            return ValueKind2.Kind4;
        }
        if (text == StringPool.Lookup(-187711318))
        {
            return ValueKind2.Kind5;
        }
        if (text == StringPool.Lookup(-187909248))
        {
            return ValueKind2.Kind6;
        }
        if (text == StringPool.Lookup(-187982241))
        {
            return ValueKind2.Kind7;
        }
        if (text == StringPool.Lookup(-187745620))
        {
            return ValueKind2.Kind8;
        }
        if (text == StringPool.Lookup(-187747819))
        {
            return ValueKind2.Kind9;
        }
        // Unknown input does not throw. It quietly becomes Kind0, which is also the member
        // FormatAmv writes for any value outside the named cases. Unrecognised or out-of-range
        // data thus settles on the same default whichever direction it travels.
        return ValueKind2.Kind0;
    }

    /// <summary>
    /// Turns a ValueKind2 member into its stored code using the same ten pool ids that ParseAmv
    /// tests. Every named member round-trips: formatting it and parsing the text back returns the
    /// original member.
    /// </summary>
    internal static string FormatAmv(ValueKind2 a)
    {
        string result;
        // Each case assigns result and breaks, and the single return after the switch hands the
        // value back. No path leaves result unassigned, because the default branch also sets it.
        switch (a)
        {
            // The default branch catches any integer cast to ValueKind2 that is not one of Kind0
            // to Kind9. It writes the Kind0 code, so such a value becomes Kind0 after a later
            // ParseAmv.
            default:
                result = StringPool.Lookup(-187703450);
                break;
            // This case duplicates the default branch on purpose, because both yield pool id
            // -187703450. Removing it would not change the output, but it keeps one explicit case
            // per member, in line with ParseAmv.
            case ValueKind2.Kind0:
                result = StringPool.Lookup(-187703450);
                break;
            case ValueKind2.Kind1:
                result = StringPool.Lookup(-187909204);
                break;
            case ValueKind2.Kind2:
                result = StringPool.Lookup(-187909238);
                break;
            case ValueKind2.Kind3:
                result = StringPool.Lookup(-188077384);
                break;
            case ValueKind2.Kind4:
                result = StringPool.Lookup(-187711328);
                break;
            case ValueKind2.Kind5:
                result = StringPool.Lookup(-187711318);
                break;
            case ValueKind2.Kind6:
                result = StringPool.Lookup(-187909248);
                break;
            case ValueKind2.Kind7:
                result = StringPool.Lookup(-187982241);
                break;
            case ValueKind2.Kind8:
                result = StringPool.Lookup(-187745620);
                break;
            case ValueKind2.Kind9:
                result = StringPool.Lookup(-187747819);
                break;
        }
        // The returned string comes from StringPool.Lookup and is not checked or changed here.
        // Whatever the pool yields for the id is what gets stored.
        return result;
    }

    /// <summary>
    /// Maps a stored code to CellKind5 by testing only two pooled codes: one gives Kind3 and the
    /// other gives Kind2. Any other text gives Kind0. The members Kind1 and Kind4 and any others
    /// are never produced by this method.
    /// </summary>
    internal static CellKind5 ParseFhe(string a)
    {
        string text = a;
        // Matching is exact and ordinal, in the same way as in ParseAmv. The two checks are
        // disjoint, so their order only matters if the two pool ids resolved to the same text.
        if (text == StringPool.Lookup(-188002576))
        {
            return CellKind5.Kind3;
        }
        if (text == StringPool.Lookup(-187701707))
        {
            return CellKind5.Kind2;
        }
        // This fallback covers every other code, including the text that FormatFhe writes for its
        // default branch (pool id -187843298). That text is not tested above, so it lands here.
        // Round trips therefore hold for Kind0, Kind2 and Kind3, while Kind1 or any other member
        // formats to the default text and comes back as Kind0.
        return CellKind5.Kind0;
    }

    /// <summary>
    /// Writes the stored code for a CellKind5 value. Only Kind3 and Kind2 get their own codes, and
    /// each matches the text ParseFhe checks for that member.
    /// </summary>
    internal static string FormatFhe(CellKind5 a)
    {
        string result;
        switch (a)
        {
            // Every member other than Kind3 and Kind2 lands here, Kind0 included, and shares one
            // pooled code. Formatting is therefore lossy: Kind0 and Kind1, for example, produce
            // identical output.
            default:
                // Pool id -187843298 is the only one in this pair that ParseFhe does not compare
                // against. Parsing it relies on the fallback, which returns Kind0.
                result = StringPool.Lookup(-187843298);
                break;
            // This pool id must stay in step with the first test in ParseFhe. Otherwise Kind3
            // would no longer survive a write and re-read.
            case CellKind5.Kind3:
                result = StringPool.Lookup(-188002576);
                break;
            case CellKind5.Kind2:
                result = StringPool.Lookup(-187701707);
                break;
        }
        return result;
    }

    /// <summary>
    /// Maps a stored code to one of twenty-eight Context3 members, Value0 through Value27, using
    /// one pooled code per member. Unlike the other parsers in this class, it has no fallback value
    /// and throws on anything unrecognised. FormatCco holds the matching table, so the two lists
    /// must keep the same id for each member.
    /// </summary>
    internal static Context3 ParseCco(string a)
    {
        string text = a;
        // Comparisons run from Value0 upward and stop at the first exact, ordinal match. A null or
        // mismatched code reaches the throw at the end after all twenty-eight tests fail.
        if (text == StringPool.Lookup(-188080109))
        {
            return Context3.Value0;
        }
        if (text == StringPool.Lookup(-188079768))
        {
            return Context3.Value1;
        }
        if (text == StringPool.Lookup(-188079802))
        {
            return Context3.Value2;
        }
        if (text == StringPool.Lookup(-188076310))
        {
            return Context3.Value3;
        }
        if (text == StringPool.Lookup(-188079678))
        {
            return Context3.Value4;
        }
        if (text == StringPool.Lookup(-188079830))
        {
            return Context3.Value5;
        }
        if (text == StringPool.Lookup(-188079780))
        {
            return Context3.Value6;
        }
        if (text == StringPool.Lookup(-188080128))
        {
            return Context3.Value7;
        }
        if (text == StringPool.Lookup(-188076520))
        {
            return Context3.Value8;
        }
        if (text == StringPool.Lookup(-188080080))
        {
            return Context3.Value9;
        }
        if (text == StringPool.Lookup(-188076533))
        {
            return Context3.Value10;
        }
        if (text == StringPool.Lookup(-188076398))
        {
            return Context3.Value11;
        }
        if (text == StringPool.Lookup(-188079844))
        {
            return Context3.Value12;
        }
        if (text == StringPool.Lookup(-188079871))
        {
            return Context3.Value13;
        }
        if (text == StringPool.Lookup(-188079902))
        {
            return Context3.Value14;
        }
        if (text == StringPool.Lookup(-188079684))
        {
            return Context3.Value15;
        }
        if (text == StringPool.Lookup(-188079907))
        {
            return Context3.Value16;
        }
        if (text == StringPool.Lookup(-188080024))
        {
            return Context3.Value17;
        }
        if (text == StringPool.Lookup(-188076486))
        {
            return Context3.Value18;
        }
        if (text == StringPool.Lookup(-188080062))
        {
            return Context3.Value19;
        }
        if (text == StringPool.Lookup(-188076350))
        {
            return Context3.Value20;
        }
        if (text == StringPool.Lookup(-188080037))
        {
            return Context3.Value21;
        }
        if (text == StringPool.Lookup(-188076326))
        {
            return Context3.Value22;
        }
        if (text == StringPool.Lookup(-188079874))
        {
            return Context3.Value23;
        }
        if (text == StringPool.Lookup(-188076354))
        {
            return Context3.Value24;
        }
        if (text == StringPool.Lookup(-188079637))
        {
            return Context3.Value25;
        }
        if (text == StringPool.Lookup(-188079722))
        {
            return Context3.Value26;
        }
        if (text == StringPool.Lookup(-188079707))
        {
            return Context3.Value27;
        }
        // Unrecognised text raises FormulaException with ErrorKind.InvalidData and a pooled
        // message instead of returning a default. Any caller reading this setting must be ready
        // for that exception, since there is no silent recovery as in ParseAmv or ParseDtg.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187910766));
    }

    /// <summary>
    /// Writes the stored code for a Context3 member using the same twenty-eight pool ids as
    /// ParseCco. Each named member round-trips exactly, because every case here has a matching test
    /// in the parser.
    /// </summary>
    internal static string FormatCco(Context3 a)
    {
        string result;
        switch (a)
        {
            // The default branch throws rather than choosing a code. So an integer cast to
            // Context3 outside Value0 to Value27 fails when written, just as an unknown code fails
            // when read.
            default:
                // The same error kind and pooled message as in ParseCco are used here. Read and
                // write failures on this setting therefore surface identically to callers.
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187910766));
            case Context3.Value0:
                result = StringPool.Lookup(-188080109);
                break;
            case Context3.Value1:
                result = StringPool.Lookup(-188079768);
                break;
            case Context3.Value2:
                result = StringPool.Lookup(-188079802);
                break;
            case Context3.Value3:
                result = StringPool.Lookup(-188076310);
                break;
            case Context3.Value4:
                result = StringPool.Lookup(-188079678);
                break;
            case Context3.Value5:
                result = StringPool.Lookup(-188079830);
                break;
            case Context3.Value6:
                result = StringPool.Lookup(-188079780);
                break;
            case Context3.Value7:
                result = StringPool.Lookup(-188080128);
                break;
            case Context3.Value8:
                result = StringPool.Lookup(-188076520);
                break;
            case Context3.Value9:
                result = StringPool.Lookup(-188080080);
                break;
            case Context3.Value10:
                result = StringPool.Lookup(-188076533);
                break;
            case Context3.Value11:
                result = StringPool.Lookup(-188076398);
                break;
            case Context3.Value12:
                result = StringPool.Lookup(-188079844);
                break;
            case Context3.Value13:
                result = StringPool.Lookup(-188079871);
                break;
            case Context3.Value14:
                result = StringPool.Lookup(-188079902);
                break;
            case Context3.Value15:
                result = StringPool.Lookup(-188079684);
                break;
            case Context3.Value16:
                result = StringPool.Lookup(-188079907);
                break;
            case Context3.Value17:
                result = StringPool.Lookup(-188080024);
                break;
            case Context3.Value18:
                result = StringPool.Lookup(-188076486);
                break;
            case Context3.Value19:
                result = StringPool.Lookup(-188080062);
                break;
            case Context3.Value20:
                result = StringPool.Lookup(-188076350);
                break;
            case Context3.Value21:
                result = StringPool.Lookup(-188080037);
                break;
            case Context3.Value22:
                result = StringPool.Lookup(-188076326);
                break;
            case Context3.Value23:
                result = StringPool.Lookup(-188079874);
                break;
            case Context3.Value24:
                result = StringPool.Lookup(-188076354);
                break;
            case Context3.Value25:
                result = StringPool.Lookup(-188079637);
                break;
            case Context3.Value26:
                result = StringPool.Lookup(-188079722);
                break;
            case Context3.Value27:
                result = StringPool.Lookup(-188079707);
                break;
        }
        return result;
    }

    /// <summary>
    /// Maps a stored code to one of sixty-two KeyAlgorithm members, Algorithm0 through Algorithm61,
    /// by sequential exact matching. Unknown text does not throw and defaults to Algorithm46.
    /// FormatDtg uses the same table in reverse, and its default branch also writes Algorithm46's
    /// code.
    /// </summary>
    internal static KeyAlgorithm ParseDtg(string a)
    {
        string text = a;
        // Up to sixty-two ordinal string comparisons run before the fallback is reached. A match
        // on a later member, such as Algorithm61, costs every earlier test first. Order only
        // affects the result if two pool ids resolved to equal text.
        if (text == StringPool.Lookup(-188078658))
        {
            return KeyAlgorithm.Algorithm0;
        }
        if (text == StringPool.Lookup(-188079368))
        {
            return KeyAlgorithm.Algorithm1;
        }
        if (text == StringPool.Lookup(-188079408))
        {
            return KeyAlgorithm.Algorithm2;
        }
        if (text == StringPool.Lookup(-188078082))
        {
            return KeyAlgorithm.Algorithm3;
        }
        if (text == StringPool.Lookup(-188079208))
        {
            return KeyAlgorithm.Algorithm4;
        }
        if (text == StringPool.Lookup(-188079052))
        {
            return KeyAlgorithm.Algorithm5;
        }
        if (text == StringPool.Lookup(-188079989))
        {
            return KeyAlgorithm.Algorithm6;
        }
        if (text == StringPool.Lookup(-188079492))
        {
            return KeyAlgorithm.Algorithm7;
        }
        if (text == StringPool.Lookup(-188079093))
        {
            return KeyAlgorithm.Algorithm8;
        }
        if (text == StringPool.Lookup(-188079252))
        {
            return KeyAlgorithm.Algorithm9;
        }
        if (text == StringPool.Lookup(-188078624))
        {
            return KeyAlgorithm.Algorithm10;
        }
        if (text == StringPool.Lookup(-188079536))
        {
            return KeyAlgorithm.Algorithm11;
        }
        if (text == StringPool.Lookup(-188078866))
        {
            return KeyAlgorithm.Algorithm12;
        }
        if (text == StringPool.Lookup(-188078650))
        {
            return KeyAlgorithm.Algorithm13;
        }
        if (text == StringPool.Lookup(-188079564))
        {
            return KeyAlgorithm.Algorithm14;
        }
        if (text == StringPool.Lookup(-188078899))
        {
            return KeyAlgorithm.Algorithm15;
        }
        if (text == StringPool.Lookup(-188079461))
        {
            return KeyAlgorithm.Algorithm16;
        }
        if (text == StringPool.Lookup(-188079305))
        {
            return KeyAlgorithm.Algorithm17;
        }
        if (text == StringPool.Lookup(-188079266))
        {
            return KeyAlgorithm.Algorithm18;
        }
        if (text == StringPool.Lookup(-188078316))
        {
            return KeyAlgorithm.Algorithm19;
        }
        if (text == StringPool.Lookup(-188078684))
        {
            return KeyAlgorithm.Algorithm20;
        }
        if (text == StringPool.Lookup(-188078804))
        {
            return KeyAlgorithm.Algorithm21;
        }
        if (text == StringPool.Lookup(-188078704))
        {
            return KeyAlgorithm.Algorithm22;
        }
        if (text == StringPool.Lookup(-188079488))
        {
            return KeyAlgorithm.Algorithm23;
        }
        if (text == StringPool.Lookup(-188079608))
        {
            return KeyAlgorithm.Algorithm24;
        }
        if (text == StringPool.Lookup(-187997588))
        {
            return KeyAlgorithm.Algorithm25;
        }
        if (text == StringPool.Lookup(-188079295))
        {
            return KeyAlgorithm.Algorithm26;
        }
        if (text == StringPool.Lookup(-187997468))
        {
            return KeyAlgorithm.Algorithm27;
        }
        if (text == StringPool.Lookup(-188079200))
        {
            return KeyAlgorithm.Algorithm28;
        }
        if (text == StringPool.Lookup(-188078846))
        {
            return KeyAlgorithm.Algorithm29;
        }
        if (text == StringPool.Lookup(-188078944))
        {
            return KeyAlgorithm.Algorithm30;
        }
        if (text == StringPool.Lookup(-187997625))
        {
            return KeyAlgorithm.Algorithm31;
        }
        if (text == StringPool.Lookup(-187997664))
        {
            return KeyAlgorithm.Algorithm32;
        }
        if (text == StringPool.Lookup(-188079228))
        {
            return KeyAlgorithm.Algorithm33;
        }
        if (text == StringPool.Lookup(-188079023))
        {
            return KeyAlgorithm.Algorithm34;
        }
        if (text == StringPool.Lookup(-188079946))
        {
            return KeyAlgorithm.Algorithm35;
        }
        if (text == StringPool.Lookup(-187997689))
        {
            return KeyAlgorithm.Algorithm36;
        }
        if (text == StringPool.Lookup(-188078991))
        {
            return KeyAlgorithm.Algorithm37;
        }
        if (text == StringPool.Lookup(-188078474))
        {
            return KeyAlgorithm.Algorithm38;
        }
        if (text == StringPool.Lookup(-188079448))
        {
            return KeyAlgorithm.Algorithm39;
        }
        if (text == StringPool.Lookup(-188078734))
        {
            return KeyAlgorithm.Algorithm40;
        }
        if (text == StringPool.Lookup(-188078197))
        {
            return KeyAlgorithm.Algorithm41;
        }
        if (text == StringPool.Lookup(-188078491))
        {
            return KeyAlgorithm.Algorithm42;
        }
        if (text == StringPool.Lookup(-188078152))
        {
            return KeyAlgorithm.Algorithm43;
        }
        if (text == StringPool.Lookup(-188078109))
        {
            return KeyAlgorithm.Algorithm44;
        }
        if (text == StringPool.Lookup(-188078124))
        {
            return KeyAlgorithm.Algorithm45;
        }
        if (text == StringPool.Lookup(-188079392))
        {
            return KeyAlgorithm.Algorithm46;
        }
        if (text == StringPool.Lookup(-188079118))
        {
            return KeyAlgorithm.Algorithm47;
        }
        if (text == StringPool.Lookup(-188078526))
        {
            return KeyAlgorithm.Algorithm48;
        }
        if (text == StringPool.Lookup(-188078974))
        {
            return KeyAlgorithm.Algorithm49;
        }
        if (text == StringPool.Lookup(-188079157))
        {
            return KeyAlgorithm.Algorithm50;
        }
        if (text == StringPool.Lookup(-188078547))
        {
            return KeyAlgorithm.Algorithm51;
        }
        if (text == StringPool.Lookup(-188078582))
        {
            return KeyAlgorithm.Algorithm52;
        }
        if (text == StringPool.Lookup(-188079348))
        {
            return KeyAlgorithm.Algorithm53;
        }
        if (text == StringPool.Lookup(-188078350))
        {
            return KeyAlgorithm.Algorithm54;
        }
        if (text == StringPool.Lookup(-188078427))
        {
            return KeyAlgorithm.Algorithm55;
        }
        if (text == StringPool.Lookup(-188078228))
        {
            return KeyAlgorithm.Algorithm56;
        }
        if (text == StringPool.Lookup(-188078258))
        {
            return KeyAlgorithm.Algorithm57;
        }
        if (text == StringPool.Lookup(-188078174))
        {
            return KeyAlgorithm.Algorithm58;
        }
        if (text == StringPool.Lookup(-188078763))
        {
            return KeyAlgorithm.Algorithm59;
        }
        if (text == StringPool.Lookup(-188078293))
        {
            return KeyAlgorithm.Algorithm60;
        }
        if (text == StringPool.Lookup(-188079131))
        {
            return KeyAlgorithm.Algorithm61;
        }
        // The fallback is Algorithm46, not Algorithm0, and it pairs with the default branch in
        // FormatDtg, which writes the Algorithm46 code (pool id -188079392). For example, an
        // unrecognised code becomes Algorithm46, and formatting that gives -188079392's text.
        // Re-parsing that text then matches the explicit Algorithm46 test, so the default is
        // stable over repeated round trips.
        return KeyAlgorithm.Algorithm46;
    }

    /// <summary>
    /// Writes the stored code for a KeyAlgorithm member, with one case per member from Algorithm0
    /// to Algorithm61. Each case's pool id equals the one ParseDtg tests for the same member, so
    /// every named member survives a write and re-read unchanged.
    /// </summary>
    internal static string FormatDtg(KeyAlgorithm a)
    {
        string result;
        switch (a)
        {
            // Values outside the sixty-two named members, such as an integer cast to KeyAlgorithm,
            // do not throw here. They are written as the Algorithm46 code instead.
            default:
                // This id is intentionally the same as the Algorithm46 case below. If one of the
                // two is changed, the other must be changed too, along with the fallback in
                // ParseDtg; otherwise defaulted values would no longer read back as Algorithm46.
                result = StringPool.Lookup(-188079392);
                break;
            case KeyAlgorithm.Algorithm0:
                result = StringPool.Lookup(-188078658);
                break;
            case KeyAlgorithm.Algorithm1:
                result = StringPool.Lookup(-188079368);
                break;
            case KeyAlgorithm.Algorithm2:
                result = StringPool.Lookup(-188079408);
                break;
            case KeyAlgorithm.Algorithm3:
                result = StringPool.Lookup(-188078082);
                break;
            case KeyAlgorithm.Algorithm4:
                result = StringPool.Lookup(-188079208);
                break;
            case KeyAlgorithm.Algorithm5:
                result = StringPool.Lookup(-188079052);
                break;
            case KeyAlgorithm.Algorithm6:
                result = StringPool.Lookup(-188079989);
                break;
            case KeyAlgorithm.Algorithm7:
                result = StringPool.Lookup(-188079492);
                break;
            case KeyAlgorithm.Algorithm8:
                result = StringPool.Lookup(-188079093);
                break;
            case KeyAlgorithm.Algorithm9:
                result = StringPool.Lookup(-188079252);
                break;
            case KeyAlgorithm.Algorithm10:
                result = StringPool.Lookup(-188078624);
                break;
            case KeyAlgorithm.Algorithm11:
                result = StringPool.Lookup(-188079536);
                break;
            case KeyAlgorithm.Algorithm12:
                result = StringPool.Lookup(-188078866);
                break;
            case KeyAlgorithm.Algorithm13:
                result = StringPool.Lookup(-188078650);
                break;
            case KeyAlgorithm.Algorithm14:
                result = StringPool.Lookup(-188079564);
                break;
            case KeyAlgorithm.Algorithm15:
                result = StringPool.Lookup(-188078899);
                break;
            case KeyAlgorithm.Algorithm16:
                result = StringPool.Lookup(-188079461);
                break;
            case KeyAlgorithm.Algorithm17:
                result = StringPool.Lookup(-188079305);
                break;
            case KeyAlgorithm.Algorithm18:
                result = StringPool.Lookup(-188079266);
                break;
            case KeyAlgorithm.Algorithm19:
                result = StringPool.Lookup(-188078316);
                break;
            case KeyAlgorithm.Algorithm20:
                result = StringPool.Lookup(-188078684);
                break;
            case KeyAlgorithm.Algorithm21:
                result = StringPool.Lookup(-188078804);
                break;
            case KeyAlgorithm.Algorithm22:
                result = StringPool.Lookup(-188078704);
                break;
            case KeyAlgorithm.Algorithm23:
                result = StringPool.Lookup(-188079488);
                break;
            case KeyAlgorithm.Algorithm24:
                result = StringPool.Lookup(-188079608);
                break;
            case KeyAlgorithm.Algorithm25:
                result = StringPool.Lookup(-187997588);
                break;
            case KeyAlgorithm.Algorithm26:
                result = StringPool.Lookup(-188079295);
                break;
            case KeyAlgorithm.Algorithm27:
                result = StringPool.Lookup(-187997468);
                break;
            case KeyAlgorithm.Algorithm28:
                result = StringPool.Lookup(-188079200);
                break;
            case KeyAlgorithm.Algorithm29:
                result = StringPool.Lookup(-188078846);
                break;
            case KeyAlgorithm.Algorithm30:
                result = StringPool.Lookup(-188078944);
                break;
            case KeyAlgorithm.Algorithm31:
                result = StringPool.Lookup(-187997625);
                break;
            case KeyAlgorithm.Algorithm32:
                result = StringPool.Lookup(-187997664);
                break;
            case KeyAlgorithm.Algorithm33:
                result = StringPool.Lookup(-188079228);
                break;
            case KeyAlgorithm.Algorithm34:
                result = StringPool.Lookup(-188079023);
                break;
            case KeyAlgorithm.Algorithm35:
                result = StringPool.Lookup(-188079946);
                break;
            case KeyAlgorithm.Algorithm36:
                result = StringPool.Lookup(-187997689);
                break;
            case KeyAlgorithm.Algorithm37:
                result = StringPool.Lookup(-188078991);
                break;
            case KeyAlgorithm.Algorithm38:
                result = StringPool.Lookup(-188078474);
                break;
            case KeyAlgorithm.Algorithm39:
                result = StringPool.Lookup(-188079448);
                break;
            case KeyAlgorithm.Algorithm40:
                result = StringPool.Lookup(-188078734);
                break;
            case KeyAlgorithm.Algorithm41:
                result = StringPool.Lookup(-188078197);
                break;
            case KeyAlgorithm.Algorithm42:
                result = StringPool.Lookup(-188078491);
                break;
            case KeyAlgorithm.Algorithm43:
                result = StringPool.Lookup(-188078152);
                break;
            case KeyAlgorithm.Algorithm44:
                result = StringPool.Lookup(-188078109);
                break;
            case KeyAlgorithm.Algorithm45:
                result = StringPool.Lookup(-188078124);
                break;
            // This is the default member's own case, and it shares pool id -188079392 with the
            // default branch above and with the fallback in ParseDtg.
            case KeyAlgorithm.Algorithm46:
                result = StringPool.Lookup(-188079392);
                break;
            case KeyAlgorithm.Algorithm47:
                result = StringPool.Lookup(-188079118);
                break;
            case KeyAlgorithm.Algorithm48:
                result = StringPool.Lookup(-188078526);
                break;
            case KeyAlgorithm.Algorithm49:
                result = StringPool.Lookup(-188078974);
                break;
            case KeyAlgorithm.Algorithm50:
                result = StringPool.Lookup(-188079157);
                break;
            case KeyAlgorithm.Algorithm51:
                result = StringPool.Lookup(-188078547);
                break;
            case KeyAlgorithm.Algorithm52:
                result = StringPool.Lookup(-188078582);
                break;
            case KeyAlgorithm.Algorithm53:
                result = StringPool.Lookup(-188079348);
                break;
            case KeyAlgorithm.Algorithm54:
                result = StringPool.Lookup(-188078350);
                break;
            case KeyAlgorithm.Algorithm55:
                result = StringPool.Lookup(-188078427);
                break;
            case KeyAlgorithm.Algorithm56:
                result = StringPool.Lookup(-188078228);
                break;
            case KeyAlgorithm.Algorithm57:
                result = StringPool.Lookup(-188078258);
                break;
            case KeyAlgorithm.Algorithm58:
                result = StringPool.Lookup(-188078174);
                break;
            case KeyAlgorithm.Algorithm59:
                result = StringPool.Lookup(-188078763);
                break;
            case KeyAlgorithm.Algorithm60:
                result = StringPool.Lookup(-188078293);
                break;
            case KeyAlgorithm.Algorithm61:
                result = StringPool.Lookup(-188079131);
                break;
        }
        // As in the other formatters, the returned text is exactly what StringPool.Lookup yields
        // for the chosen id, with no further processing.
        return result;
    }
}
