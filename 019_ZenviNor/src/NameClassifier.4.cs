internal sealed partial class NameClassifier : ClassifierBase
{
    /// <summary>
    /// Returns 3 or 4 for a few table names, 2 for any other table name, 1 when a name missing from
    /// the table passes the fallback check, and 0 otherwise.
    /// </summary>
    public int Classify(string name)
    {
        // The hash only selects a candidate string. Two different names can share a hash, so the
        // exact comparison further down is what decides a match.
        uint hash = FnvHasher4.ComputeHash(name);
        // Null means the hash hit no case, and that sends the name straight to the fallback check.
        string expected = null;
        // Every table entry yields 2 unless its case sets another value. A new entry that needs a
        // different category must set result itself.
        int result = 2;
        // Each case holds one candidate, so if two table names ever shared a hash only one could
        // be listed. Adding a name means adding its hash as a case and its string as the expected
        // value, and the two must agree or the name never matches.
        switch (hash)
        {
            case 95688222u:
                expected = ResourceStrings2.GetString(-923650010);
                break;
            case 106115873u:
                expected = ResourceStrings2.GetString(-923649983);
                break;
            case 126491371u:
                expected = ResourceStrings2.GetString(-923653430);
                break;
            case 178011899u:
                expected = ResourceStrings2.GetString(-923655588);
                break;
            case 190554875u:
                expected = ResourceStrings2.GetString(-923649441);
                break;
            case 389468994u:
                expected = ResourceStrings2.GetString(-923649529);
                break;
            case 391190905u:
                expected = ResourceStrings2.GetString(-923654352);
                break;
            case 405326552u:
                expected = ResourceStrings2.GetString(-923649472);
                break;
            case 419886326u:
                expected = ResourceStrings2.GetString(-923655107);
                break;
            case 430081519u:
                expected = ResourceStrings2.GetString(-923654842);
                break;
            case 460799379u:
                expected = ResourceStrings2.GetString(-923654737);
                break;
            case 467543097u:
                expected = ResourceStrings2.GetString(-923649181);
                break;
            case 519456414u:
                expected = ResourceStrings2.GetString(-923655061);
                break;
            case 589714221u:
                expected = ResourceStrings2.GetString(-923655405);
                break;
            case 624485235u:
                expected = ResourceStrings2.GetString(-923654915);
                break;
            case 655817446u:
                expected = ResourceStrings2.GetString(-923653441);
                break;
            case 658312565u:
                expected = ResourceStrings2.GetString(-923655134);
                break;
            case 659753352u:
                expected = ResourceStrings2.GetString(-923653540);
                break;
            case 697741395u:
                expected = ResourceStrings2.GetString(-923653370);
                break;
            case 698510624u:
                expected = ResourceStrings2.GetString(-923654931);
                break;
            case 729883150u:
                expected = ResourceStrings2.GetString(-923649068);
                break;
            case 916277493u:
                expected = ResourceStrings2.GetString(-923654878);
                break;
            case 1034850391u:
                expected = ResourceStrings2.GetString(-923660069);
                break;
            case 1048416534u:
                expected = ResourceStrings2.GetString(-923655421);
                break;
            case 1048727642u:
                expected = ResourceStrings2.GetString(-923655287);
                break;
            // This is one of the few entries that yields 3 instead of the default 2.
            case 1056134294u:
                expected = ResourceStrings2.GetString(-923654376);
                result = 3;
                break;
            case 1078953562u:
                expected = ResourceStrings2.GetString(-923649132);
                break;
            case 1128339117u:
                expected = ResourceStrings2.GetString(-923654775);
                break;
            case 1229023269u:
                expected = ResourceStrings2.GetString(-923655009);
                break;
            case 1251816301u:
                expected = ResourceStrings2.GetString(-923649042);
                break;
            case 1359981392u:
                expected = ResourceStrings2.GetString(-923654678);
                break;
            case 1371207715u:
                expected = ResourceStrings2.GetString(-923649417);
                break;
            case 1404106044u:
                expected = ResourceStrings2.GetString(-923649354);
                break;
            case 1413564839u:
                expected = ResourceStrings2.GetString(-923655189);
                break;
            case 1532846112u:
                expected = ResourceStrings2.GetString(-923654721);
                break;
            case 1537028253u:
                expected = ResourceStrings2.GetString(-923653161);
                break;
            case 1601714285u:
                expected = ResourceStrings2.GetString(-923654385);
                result = 3;
                break;
            case 1679403278u:
                expected = ResourceStrings2.GetString(-923655609);
                break;
            case 1726807179u:
                expected = ResourceStrings2.GetString(-923654995);
                break;
            case 1783803191u:
                expected = ResourceStrings2.GetString(-923649316);
                break;
            case 1838447836u:
                expected = ResourceStrings2.GetString(-923649156);
                break;
            case 1848286777u:
                expected = ResourceStrings2.GetString(-923655272);
                break;
            case 1976025524u:
                expected = ResourceStrings2.GetString(-923649093);
                break;
            case 2029218709u:
                expected = ResourceStrings2.GetString(-923655572);
                break;
            case 2059601902u:
                expected = ResourceStrings2.GetString(-923654831);
                break;
            case 2067762128u:
                expected = ResourceStrings2.GetString(-923649384);
                break;
            case 2197949511u:
                expected = ResourceStrings2.GetString(-923653307);
                break;
            case 2207102300u:
                expected = ResourceStrings2.GetString(-923655653);
                break;
            case 2301037211u:
                expected = ResourceStrings2.GetString(-923655335);
                break;
            case 2306191122u:
                expected = ResourceStrings2.GetString(-923656448);
                result = 3;
                break;
            case 2308760186u:
                expected = ResourceStrings2.GetString(-923649288);
                break;
            case 2321402290u:
                expected = ResourceStrings2.GetString(-923649930);
                break;
            case 2338506143u:
                expected = ResourceStrings2.GetString(-923649108);
                break;
            case 2382147474u:
                expected = ResourceStrings2.GetString(-923655360);
                break;
            case 2633722324u:
                expected = ResourceStrings2.GetString(-923654795);
                break;
            case 2641460906u:
                expected = ResourceStrings2.GetString(-923649797);
                break;
            case 2673239625u:
                expected = ResourceStrings2.GetString(-923649298);
                break;
            case 2763975829u:
                expected = ResourceStrings2.GetString(-923649082);
                break;
            case 2806645590u:
                expected = ResourceStrings2.GetString(-923649520);
                break;
            case 3128073649u:
                expected = ResourceStrings2.GetString(-923655311);
                break;
            case 3168130343u:
                expected = ResourceStrings2.GetString(-923649205);
                break;
            case 3244752345u:
                expected = ResourceStrings2.GetString(-923660063);
                result = 3;
                break;
            case 3416127008u:
                expected = ResourceStrings2.GetString(-923654715);
                break;
            case 3419992494u:
                expected = ResourceStrings2.GetString(-923655233);
                break;
            case 3444875628u:
                expected = ResourceStrings2.GetString(-923653138);
                break;
            case 3521543452u:
                expected = ResourceStrings2.GetString(-923655227);
                break;
            // This is the only entry that yields 4.
            case 3543938178u:
                expected = ResourceStrings2.GetString(-923656230);
                result = 4;
                break;
            case 3638811169u:
                expected = ResourceStrings2.GetString(-923649496);
                break;
            case 3661177869u:
                expected = ResourceStrings2.GetString(-923655154);
                break;
            case 3732981048u:
                expected = ResourceStrings2.GetString(-923655383);
                break;
            case 3758155267u:
                expected = ResourceStrings2.GetString(-923655143);
                break;
            case 3769182388u:
                expected = ResourceStrings2.GetString(-923656349);
                break;
            case 3769363253u:
                expected = ResourceStrings2.GetString(-923655249);
                break;
            case 3771142254u:
                expected = ResourceStrings2.GetString(-923655087);
                break;
            case 3775931507u:
                expected = ResourceStrings2.GetString(-923654699);
                break;
            case 3800082469u:
                expected = ResourceStrings2.GetString(-923649998);
                break;
            case 3990769366u:
                expected = ResourceStrings2.GetString(-923654758);
                break;
            case 4008494086u:
                expected = ResourceStrings2.GetString(-923653882);
                break;
            case 4064349672u:
                expected = ResourceStrings2.GetString(-923654983);
                break;
            case 4150341784u:
                expected = ResourceStrings2.GetString(-923655625);
                break;
            case 4202332519u:
                expected = ResourceStrings2.GetString(-923655211);
                break;
        }

        // The == operator on strings compares values with an ordinal, case-sensitive match. A name
        // that differs from the table only in case therefore misses here and goes on to the
        // fallback check.
        if (expected != null && name == expected)
        {
            // The category is returned only after the exact match. A name whose hash hits a case
            // but whose text differs falls through with result unused.
            return result;
        }

        // This line is reached both when the hash hits no case and when it hits one whose string
        // differs, so the two kinds of miss are treated the same.
        if (__n4d3f1ac9792cdf0aaad2b2e8(name) != 0)
        {
            // Any nonzero value from the check counts as recognised, not only 1.
            return 1;
        }
        // Zero from the check leaves the name unknown.
        return 0;
    }
}
