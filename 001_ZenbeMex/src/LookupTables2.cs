/*
 * Seven private string-to-string dictionaries are built once, when the type is first touched, and
 * filled with keys and values that are all either results of StringTable.cgza calls on integer
 * arguments or string.Empty. Tables 1 to 4 share a common set of 157 key arguments, and table1
 * adds 17 more. Tables 5, 6 and 7 cover a 27-key subset of that common set. Within each table many
 * keys are given the same value argument, and the grouping differs from table to table. A fixed
 * group of 13 keys maps to string.Empty in tables 1 to 4. No member of this class writes to a
 * table after the static constructor returns.
 */
using System.Collections.Generic;

/// <summary>
/// Being static, the class has no instances, and its seven tables are one shared set of
/// dictionaries for the whole process. Everything it holds is built by the static constructor
/// below. Each Fill method populates exactly one field, which gives a maintainer one place to edit
/// per table.
/// </summary>
static class LookupTables2
{
    /// <summary>
    /// Largest table, with 174 entries: the 157 key arguments it shares with tables 2, 3 and 4,
    /// plus 17 keys that appear in no other table. Its values are heavily grouped. For example,
    /// twelve different keys all receive the string for 1246824681. readonly fixes only the
    /// reference, so the dictionary itself stays mutable.
    /// </summary>
    private static readonly Dictionary<string, string> table1;
    /// <summary>
    /// Holds 157 entries built from the same key arguments, in the same order, as tables 3 and 4.
    /// It equals table1's key set minus the 17 keys that table1 alone carries. It groups values
    /// more finely than table1, so keys that share a value there often get separate values here.
    /// </summary>
    private static readonly Dictionary<string, string> table2;
    /// <summary>
    /// Holds the same 157 key arguments as tables 2 and 4. Unlike every other table, it gives the
    /// first two keys (1247135942 and 1247135933) different values. It also splits the
    /// 1247136783/1247136774 pair. Code that assumes keys come in value-sharing pairs would be
    /// wrong for this table.
    /// </summary>
    private static readonly Dictionary<string, string> table3;
    /// <summary>
    /// Holds the same 157 key arguments as tables 2 and 3. It is filled last. It merges some key
    /// groups that the other tables keep apart, for example giving 1247137432 and 1247137394 one
    /// shared value.
    /// </summary>
    private static readonly Dictionary<string, string> table4;
    /// <summary>
    /// Small table of 27 entries whose keys are a subset of the common key set of tables 1 to 4.
    /// Looking up any key outside that subset fails. TryGetValue returns false, and the Dictionary
    /// indexer throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, string> table5;
    /// <summary>
    /// Built from the same 27 key arguments as table5 and table7, in the same order, with the same
    /// five value groups of sizes 2, 1, 16, 6 and 2. Only the value arguments differ.
    /// </summary>
    private static readonly Dictionary<string, string> table6;
    /// <summary>
    /// Same 27 key arguments and the same 2/1/16/6/2 value grouping as tables 5 and 6, with its own
    /// set of five value arguments.
    /// </summary>
    private static readonly Dictionary<string, string> table7;

    /// <summary>
    /// An explicit static constructor means the runtime runs this body exactly once, just before
    /// the first access to any static member, and blocks other threads until it finishes. If any
    /// call inside throws, the type becomes unusable. That first access and every later one then
    /// throw TypeInitializationException.
    /// </summary>
    static LookupTables2()
    {
        // All seven dictionaries are created before any Fill method runs. Each Fill assigns
        // through the indexer of its field, and that would throw NullReferenceException on a field
        // that is still null. The parameterless constructor uses the default string comparer, so
        // lookups are ordinal and case-sensitive. No capacity is given, so each dictionary grows
        // as entries arrive.
        table1 = new Dictionary<string, string>();
        table2 = new Dictionary<string, string>();
        table3 = new Dictionary<string, string>();
        table4 = new Dictionary<string, string>();
        table5 = new Dictionary<string, string>();
        table6 = new Dictionary<string, string>();
        table7 = new Dictionary<string, string>();

        // The fills run in the order 1, 2, 5, 6, 7, 3, 4. Each Fill method writes only to its own
        // field and reads none of the tables, so this order does not change what the tables
        // contain. It only sets the sequence in which the StringTable.cgza calls are made.
        FillTable1();
        FillTable2();
        FillTable5();
        FillTable6();
        FillTable7();
        FillTable3();
        FillTable4();
    }

    /// <summary>
    /// Populates table1 with 174 assignments. Both the key and the value come from
    /// StringTable.cgza, except where the value is string.Empty. The indexer setter adds a missing
    /// key and overwrites an existing one, so a repeated key string would silently keep the later
    /// value instead of throwing as Add would. A null key would make the setter throw
    /// ArgumentNullException, and that would surface as a TypeInitializationException.
    /// </summary>
    private static void FillTable1()
    {
        // The first two keys share value argument 1246824958. Two more keys further down,
        // 1247137072 and 1247137071, reuse that same argument, so four keys in this table map to
        // it.
        table1[StringTable.cgza(1247135942)] =
         StringTable.cgza(1246824958);
        table1[StringTable.cgza(1247135933)] =
         StringTable.cgza(1246824958);
        table1[StringTable.cgza(1247135913)] =
         StringTable.cgza(1246824941);
        table1[StringTable.cgza(1247135904)] =
         StringTable.cgza(1246824941);
        // This run of 17 keys, from 1247039434 through 1247137743, exists in table1 alone. All 17
        // receive value argument 1246824920. A lookup with any of these keys in tables 2 to 7
        // finds nothing.
        table1[StringTable.cgza(1247039434)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135867)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135863)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135843)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135839)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135819)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135815)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135795)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135791)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135771)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135767)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247135747)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247137791)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247137771)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247137767)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247137747)] =
         StringTable.cgza(1246824920);
        table1[StringTable.cgza(1247137743)] =
         StringTable.cgza(1246824920);
        // From this key onward, the key sequence matches tables 2, 3 and 4 entry for entry. This
        // pair maps to 1246824901 here.
        table1[StringTable.cgza(1247137723)] =
         StringTable.cgza(1246824901);
        table1[StringTable.cgza(1247137714)] =
         StringTable.cgza(1246824901);
        // Seven keys map to string.Empty rather than being left out. ContainsKey and TryGetValue
        // therefore report them as present, with a zero-length value. The same seven keys are
        // given string.Empty in tables 2, 3 and 4 as well.
        table1[StringTable.cgza(1247137710)] =
         string.Empty;
        table1[StringTable.cgza(1247137690)] =
         string.Empty;
        table1[StringTable.cgza(1247137681)] =
         string.Empty;
        table1[StringTable.cgza(1247137664)] =
         string.Empty;
        table1[StringTable.cgza(1246824856)] =
         string.Empty;
        table1[StringTable.cgza(1247137655)] =
         string.Empty;
        table1[StringTable.cgza(1247137646)] =
         string.Empty;
        // Two separate pairs follow. The keys 1247137626 and 1247137617 share 1246824852, then
        // 1247137593 and 1247137613 share 1246824823. The second pair's key arguments are not
        // adjacent in numeric order, so grouping cannot be inferred from the numbers.
        table1[StringTable.cgza(1247137626)] =
         StringTable.cgza(1246824852);
        table1[StringTable.cgza(1247137617)] =
         StringTable.cgza(1246824852);
        table1[StringTable.cgza(1247137593)] =
         StringTable.cgza(1246824823);
        table1[StringTable.cgza(1247137613)] =
         StringTable.cgza(1246824823);
        // Three more keys map to string.Empty. Together with the earlier seven and three later
        // ones, 13 keys are present with an empty value in this table.
        table1[StringTable.cgza(1247137589)] =
         string.Empty;
        table1[StringTable.cgza(1247137572)] =
         string.Empty;
        table1[StringTable.cgza(1247137547)] =
         string.Empty;
        // This pair shares value argument 1246824794. The same argument is reused for the
        // 1247134143/1247134134 pair and the 1247135573 triple further down, so seven keys in this
        // table resolve to one value.
        table1[StringTable.cgza(1247137543)] =
         StringTable.cgza(1246824794);
        table1[StringTable.cgza(1247137534)] =
         StringTable.cgza(1246824794);
        table1[StringTable.cgza(1247137510)] =
         StringTable.cgza(1246824771);
        table1[StringTable.cgza(1247137501)] =
         StringTable.cgza(1246824771);
        // Key 1247137452 stands alone with value 1246824755. It is one of the three single keys
        // outside the large groups that tables 5, 6 and 7 also contain.
        table1[StringTable.cgza(1247137452)] =
         StringTable.cgza(1246824755);
        // Here 1247137432 and 1247137394 get different values, 1246824744 and 1246824741. Table4
        // gives both the same value, so the two keys cannot be treated as one group across all
        // tables.
        table1[StringTable.cgza(1247137432)] =
         StringTable.cgza(1246824744);
        table1[StringTable.cgza(1247137394)] =
         StringTable.cgza(1246824741);
        // Three keys, 1247137388, 1247137367 and 1247137371, share 1246824722. Table3 folds this
        // triple into its largest value group.
        table1[StringTable.cgza(1247137388)] =
         StringTable.cgza(1246824722);
        table1[StringTable.cgza(1247137367)] =
         StringTable.cgza(1246824722);
        table1[StringTable.cgza(1247137371)] =
         StringTable.cgza(1246824722);
        // 1247037492 and 1247137347 share 1246824704. The pair that follows, 1247037593 and
        // 1247137343, opens the twelve-key group on 1246824681. The rest of that group is the six
        // keys starting at 1247037584, the single key 1247037530 and the three keys starting at
        // 1247037512.
        table1[StringTable.cgza(1247037492)] =
         StringTable.cgza(1246824704);
        table1[StringTable.cgza(1247137347)] =
         StringTable.cgza(1246824704);
        table1[StringTable.cgza(1247037593)] =
         StringTable.cgza(1246824681);
        table1[StringTable.cgza(1247137343)] =
         StringTable.cgza(1246824681);
        // 1247037539 is a single key with its own value, 1246824665. In table4 the same key joins
        // the first pair's value instead.
        table1[StringTable.cgza(1247037539)] =
         StringTable.cgza(1246824665);
        // Sixteen keys, from 1247037583 through 1247137092, share 1246825093. Keys 1247134434 and
        // 1247134086 later reuse that argument, so 18 keys map to it here. Tables 5, 6 and 7 carry
        // exactly these sixteen keys as one group.
        table1[StringTable.cgza(1247037583)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137265)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137261)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137241)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137212)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137188)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137168)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137164)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247032031)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137144)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137140)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137120)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137116)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137096)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247032035)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137092)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247137072)] =
         StringTable.cgza(1246824958);
        table1[StringTable.cgza(1247137071)] =
         StringTable.cgza(1246824958);
        // 1247021789 and 1247137017 share 1246824648. The pair keeps this grouping in every table
        // of the first four.
        table1[StringTable.cgza(1247021789)] =
         StringTable.cgza(1246824648);
        table1[StringTable.cgza(1247137017)] =
         StringTable.cgza(1246824648);
        // Eight keys, from 1247037565 through 1247136832, share 1246824632. Tables 2, 3 and 4 keep
        // the same eight-key grouping, each with its own value argument.
        table1[StringTable.cgza(1247037565)] =
         StringTable.cgza(1246824632);
        table1[StringTable.cgza(1247137013)] =
         StringTable.cgza(1246824632);
        table1[StringTable.cgza(1247136989)] =
         StringTable.cgza(1246824632);
        table1[StringTable.cgza(1247136945)] =
         StringTable.cgza(1246824632);
        table1[StringTable.cgza(1247136921)] =
         StringTable.cgza(1246824632);
        table1[StringTable.cgza(1247136897)] =
         StringTable.cgza(1246824632);
        table1[StringTable.cgza(1247031580)] =
         StringTable.cgza(1246824632);
        table1[StringTable.cgza(1247136832)] =
         StringTable.cgza(1246824632);
        // 1247136787 maps to string.Empty. It is the eleventh of the 13 empty-valued keys.
        table1[StringTable.cgza(1247136787)] =
         string.Empty;
        // 1247136783 and 1247136774 share 1246824616 here, as in tables 2 and 4. Table3 gives them
        // separate values.
        table1[StringTable.cgza(1247136783)] =
         StringTable.cgza(1246824616);
        table1[StringTable.cgza(1247136774)] =
         StringTable.cgza(1246824616);
        // Six keys, from 1247037584 through 1247134658, take 1246824681, the same argument as the
        // 1247037593 pair. For example, a lookup with the key for 1247134678 returns the same
        // value argument as one with the key for 1247137343. Tables 5, 6 and 7 carry these six as
        // one group.
        table1[StringTable.cgza(1247037584)] =
         StringTable.cgza(1246824681);
        table1[StringTable.cgza(1247134706)] =
         StringTable.cgza(1246824681);
        table1[StringTable.cgza(1247134702)] =
         StringTable.cgza(1246824681);
        table1[StringTable.cgza(1247134682)] =
         StringTable.cgza(1246824681);
        table1[StringTable.cgza(1247134678)] =
         StringTable.cgza(1246824681);
        table1[StringTable.cgza(1247134658)] =
         StringTable.cgza(1246824681);
        // A run of two-key groups follows, each pairing a 124703xxxx or 124713xxxx key with one
        // 124713xxxx neighbour. The groups are 1247038068/1247134654, 1247038023/1247134571,
        // 1247134567/1247134558, 1247037475/1247134538 and 1247134513/1247134504, each with its
        // own value.
        table1[StringTable.cgza(1247038068)] =
         StringTable.cgza(1246824599);
        table1[StringTable.cgza(1247134654)] =
         StringTable.cgza(1246824599);
        table1[StringTable.cgza(1247038023)] =
         StringTable.cgza(1246824580);
        table1[StringTable.cgza(1247134571)] =
         StringTable.cgza(1246824580);
        table1[StringTable.cgza(1247134567)] =
         StringTable.cgza(1246824565);
        table1[StringTable.cgza(1247134558)] =
         StringTable.cgza(1246824565);
        table1[StringTable.cgza(1247037475)] =
         StringTable.cgza(1246824536);
        table1[StringTable.cgza(1247134538)] =
         StringTable.cgza(1246824536);
        table1[StringTable.cgza(1247134513)] =
         StringTable.cgza(1246824526);
        table1[StringTable.cgza(1247134504)] =
         StringTable.cgza(1246824526);
        // 1247139446 and 1247134480 share 1246824509. The pair 1247135412/1247135395 later reuses
        // it, giving four keys on one value in this table. Tables 2 and 4 split these two pairs
        // apart.
        table1[StringTable.cgza(1247139446)] =
         StringTable.cgza(1246824509);
        table1[StringTable.cgza(1247134480)] =
         StringTable.cgza(1246824509);
        // 1247134434 maps to the 1246825093 argument of the sixteen-key group. In tables 2, 3 and
        // 4 it has a value of its own.
        table1[StringTable.cgza(1247134434)] =
         StringTable.cgza(1246825093);
        // Three keys, 1247037556, 1247134430 and 1247134410, share 1246824494. Every one of the
        // first four tables keeps this triple together.
        table1[StringTable.cgza(1247037556)] =
         StringTable.cgza(1246824494);
        table1[StringTable.cgza(1247134430)] =
         StringTable.cgza(1246824494);
        table1[StringTable.cgza(1247134410)] =
         StringTable.cgza(1246824494);
        // 1247039322 and 1247134406 share 1246824479. This pair is the last group that tables 5, 6
        // and 7 also carry.
        table1[StringTable.cgza(1247039322)] =
         StringTable.cgza(1246824479);
        table1[StringTable.cgza(1247134406)] =
         StringTable.cgza(1246824479);
        // Further pairs follow, each with its own value: 1247039308/1247134248,
        // 1247134197/1247134188 and 1247134168/1247134167. The next pair, 1247134143/1247134134,
        // reuses 1246824794.
        table1[StringTable.cgza(1247039308)] =
         StringTable.cgza(1246824456);
        table1[StringTable.cgza(1247134248)] =
         StringTable.cgza(1246824456);
        table1[StringTable.cgza(1247134197)] =
         StringTable.cgza(1246824453);
        table1[StringTable.cgza(1247134188)] =
         StringTable.cgza(1246824453);
        table1[StringTable.cgza(1247134168)] =
         StringTable.cgza(1246826478);
        table1[StringTable.cgza(1247134167)] =
         StringTable.cgza(1246826478);
        table1[StringTable.cgza(1247134143)] =
         StringTable.cgza(1246824794);
        table1[StringTable.cgza(1247134134)] =
         StringTable.cgza(1246824794);
        // Three keys, 1247136484, 1247134110 and 1247134114, share 1246826461. In table4 this
        // triple joins the 1247139446 pair's value, which makes five keys there.
        table1[StringTable.cgza(1247136484)] =
         StringTable.cgza(1246826461);
        table1[StringTable.cgza(1247134110)] =
         StringTable.cgza(1246826461);
        table1[StringTable.cgza(1247134114)] =
         StringTable.cgza(1246826461);
        // 1247134086 reuses the sixteen-key group's 1246825093. 1247037530 reuses 1246824681, the
        // value of the twelve-key group.
        table1[StringTable.cgza(1247134086)] =
         StringTable.cgza(1246825093);
        table1[StringTable.cgza(1247037530)] =
         StringTable.cgza(1246824681);
        // These pairs each keep their own value in every table: 1247133862/1247133853,
        // 1247037466/1247133833, 1247037457/1247133713 and 1247039468/1247135733.
        table1[StringTable.cgza(1247133862)] =
         StringTable.cgza(1246826441);
        table1[StringTable.cgza(1247133853)] =
         StringTable.cgza(1246826441);
        table1[StringTable.cgza(1247037466)] =
         StringTable.cgza(1246826436);
        table1[StringTable.cgza(1247133833)] =
         StringTable.cgza(1246826436);
        // 1247037521, 1247133829 and 1247133809 share 1246826420. Table3 merges this triple with
        // the following 21-key group.
        table1[StringTable.cgza(1247037521)] =
         StringTable.cgza(1246826420);
        table1[StringTable.cgza(1247133829)] =
         StringTable.cgza(1246826420);
        table1[StringTable.cgza(1247133809)] =
         StringTable.cgza(1246826420);
        table1[StringTable.cgza(1247037457)] =
         StringTable.cgza(1246826405);
        table1[StringTable.cgza(1247133713)] =
         StringTable.cgza(1246826405);
        table1[StringTable.cgza(1247039468)] =
         StringTable.cgza(1246826388);
        table1[StringTable.cgza(1247135733)] =
         StringTable.cgza(1246826388);
        // The triple 1247135573, 1247135539 and 1246826353 takes 1246824794. Its third key
        // argument lies in the same numeric range as the value arguments, so a key argument's
        // range does not show whether it is a key.
        table1[StringTable.cgza(1247135573)] =
         StringTable.cgza(1246824794);
        table1[StringTable.cgza(1247135539)] =
         StringTable.cgza(1246824794);
        table1[StringTable.cgza(1246826353)] =
         StringTable.cgza(1246824794);
        // 1247135425 and 1247135416 share 1246826336 here. In table4 they join the 1247037492
        // pair's value, and in table3 they fall into its large shared group.
        table1[StringTable.cgza(1247135425)] =
         StringTable.cgza(1246826336);
        table1[StringTable.cgza(1247135416)] =
         StringTable.cgza(1246826336);
        table1[StringTable.cgza(1247135412)] =
         StringTable.cgza(1246824509);
        table1[StringTable.cgza(1247135395)] =
         StringTable.cgza(1246824509);
        // Twenty-one keys, from 1247037574 through 1247135123, share 1246826321. The list includes
        // the out-of-sequence argument 1247110577. All of tables 1 to 4 keep these 21 keys as one
        // group.
        table1[StringTable.cgza(1247037574)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135366)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135346)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135342)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135322)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135318)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135298)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135294)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135274)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135270)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135250)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135246)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135226)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135222)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135202)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135198)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135178)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135174)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247110577)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135143)] =
         StringTable.cgza(1246826321);
        table1[StringTable.cgza(1247135123)] =
         StringTable.cgza(1246826321);
        // 1247037512, 1247135099 and 1247135095 close out the twelve keys that share 1246824681.
        table1[StringTable.cgza(1247037512)] =
         StringTable.cgza(1246824681);
        table1[StringTable.cgza(1247135099)] =
         StringTable.cgza(1246824681);
        table1[StringTable.cgza(1247135095)] =
         StringTable.cgza(1246824681);
        // 1247037743/1247134945 and 1247037959/1247134869 are ordinary two-key groups with
        // separate values.
        table1[StringTable.cgza(1247037743)] =
         StringTable.cgza(1246826304);
        table1[StringTable.cgza(1247134945)] =
         StringTable.cgza(1246826304);
        table1[StringTable.cgza(1247037959)] =
         StringTable.cgza(1246826281);
        table1[StringTable.cgza(1247134869)] =
         StringTable.cgza(1246826281);
        // The last two empty-valued keys are 1247134849 and 1246826277. Of these 13 empty keys, 12
        // sit in runs right after paired keys, and the single 1247136787 comes between groups.
        table1[StringTable.cgza(1247134849)] =
         string.Empty;
        table1[StringTable.cgza(1246826277)] =
         string.Empty;
        // Three final pairs, 1247134845/1247134836, 1247134816/1247134815 and
        // 1247134728/1247134727, each share one value. Table4 gives the last pair the same value
        // as its twenty-key group.
        table1[StringTable.cgza(1247134845)] =
         StringTable.cgza(1246826257);
        table1[StringTable.cgza(1247134836)] =
         StringTable.cgza(1246826257);
        table1[StringTable.cgza(1247134816)] =
         StringTable.cgza(1246826236);
        table1[StringTable.cgza(1247134815)] =
         StringTable.cgza(1246826236);
        table1[StringTable.cgza(1247134728)] =
         StringTable.cgza(1246826211);
        table1[StringTable.cgza(1247134727)] =
         StringTable.cgza(1246826211);
    }

    /// <summary>
    /// Populates table2 with 157 entries built from the same key arguments as table1, minus
    /// table1's 17 extra keys. The indexer overwrite and null-key rules are the same as for
    /// FillTable1. This table splits several groups that table1 joins.
    /// </summary>
    private static void FillTable2()
    {
        // Unlike table1, this first pair (1246826186) does not share its value with
        // 1247137072/1247137071. Those two get 1246825990 of their own.
        table2[StringTable.cgza(1247135942)] =
         StringTable.cgza(1246826186);
        table2[StringTable.cgza(1247135933)] =
         StringTable.cgza(1246826186);
        // 1247135913 and 1247135904 take 1246825077. The sixteen-key group further down reuses
        // that argument, so 18 keys share it here.
        table2[StringTable.cgza(1247135913)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247135904)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137723)] =
         StringTable.cgza(1246826180);
        table2[StringTable.cgza(1247137714)] =
         StringTable.cgza(1246826180);
        // The same seven keys as in table1 map to string.Empty here. Changing one of these entries
        // in a single table would make the empty set differ between tables.
        table2[StringTable.cgza(1247137710)] =
         string.Empty;
        table2[StringTable.cgza(1247137690)] =
         string.Empty;
        table2[StringTable.cgza(1247137681)] =
         string.Empty;
        table2[StringTable.cgza(1247137664)] =
         string.Empty;
        table2[StringTable.cgza(1246824856)] =
         string.Empty;
        table2[StringTable.cgza(1247137655)] =
         string.Empty;
        table2[StringTable.cgza(1247137646)] =
         string.Empty;
        table2[StringTable.cgza(1247137626)] =
         StringTable.cgza(1246826153);
        table2[StringTable.cgza(1247137617)] =
         StringTable.cgza(1246826153);
        table2[StringTable.cgza(1247137593)] =
         StringTable.cgza(1246826130);
        table2[StringTable.cgza(1247137613)] =
         StringTable.cgza(1246826130);
        table2[StringTable.cgza(1247137589)] =
         string.Empty;
        table2[StringTable.cgza(1247137572)] =
         string.Empty;
        table2[StringTable.cgza(1247137547)] =
         string.Empty;
        table2[StringTable.cgza(1247137543)] =
         StringTable.cgza(1246826115);
        table2[StringTable.cgza(1247137534)] =
         StringTable.cgza(1246826115);
        table2[StringTable.cgza(1247137510)] =
         StringTable.cgza(1246826102);
        table2[StringTable.cgza(1247137501)] =
         StringTable.cgza(1246826102);
        table2[StringTable.cgza(1247137452)] =
         StringTable.cgza(1246826087);
        // 1247137432 and 1247137394 again get separate values, 1246826066 and 1246826063, matching
        // table1's split rather than table4's merge.
        table2[StringTable.cgza(1247137432)] =
         StringTable.cgza(1246826066);
        table2[StringTable.cgza(1247137394)] =
         StringTable.cgza(1246826063);
        table2[StringTable.cgza(1247137388)] =
         StringTable.cgza(1246826052);
        table2[StringTable.cgza(1247137367)] =
         StringTable.cgza(1246826052);
        table2[StringTable.cgza(1247137371)] =
         StringTable.cgza(1246826052);
        table2[StringTable.cgza(1247037492)] =
         StringTable.cgza(1246826036);
        table2[StringTable.cgza(1247137347)] =
         StringTable.cgza(1246826036);
        // 1247037593 and 1247137343 share 1246826022, which 1247037530 reuses later. Here that
        // value covers three keys. The six-key and three-key groups that joined it in table1 get
        // their own values instead.
        table2[StringTable.cgza(1247037593)] =
         StringTable.cgza(1246826022);
        table2[StringTable.cgza(1247137343)] =
         StringTable.cgza(1246826022);
        table2[StringTable.cgza(1247037539)] =
         StringTable.cgza(1246826000);
        // The sixteen-key group from 1247037583 takes 1246825077, the same argument as the
        // 1247135913 pair.
        table2[StringTable.cgza(1247037583)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137265)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137261)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137241)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137212)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137188)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137168)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137164)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247032031)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137144)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137140)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137120)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137116)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137096)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247032035)] =
         StringTable.cgza(1246825077);
        table2[StringTable.cgza(1247137092)] =
         StringTable.cgza(1246825077);
        // 1247137072 and 1247137071 take 1246825990. This is a separate value, whereas table1 ties
        // them to the first pair.
        table2[StringTable.cgza(1247137072)] =
         StringTable.cgza(1246825990);
        table2[StringTable.cgza(1247137071)] =
         StringTable.cgza(1246825990);
        table2[StringTable.cgza(1247021789)] =
         StringTable.cgza(1246825973);
        table2[StringTable.cgza(1247137017)] =
         StringTable.cgza(1246825973);
        table2[StringTable.cgza(1247037565)] =
         StringTable.cgza(1246825957);
        table2[StringTable.cgza(1247137013)] =
         StringTable.cgza(1246825957);
        table2[StringTable.cgza(1247136989)] =
         StringTable.cgza(1246825957);
        table2[StringTable.cgza(1247136945)] =
         StringTable.cgza(1246825957);
        table2[StringTable.cgza(1247136921)] =
         StringTable.cgza(1246825957);
        table2[StringTable.cgza(1247136897)] =
         StringTable.cgza(1246825957);
        table2[StringTable.cgza(1247031580)] =
         StringTable.cgza(1246825957);
        table2[StringTable.cgza(1247136832)] =
         StringTable.cgza(1246825957);
        // 1247136787 maps to string.Empty, as in tables 1, 3 and 4.
        table2[StringTable.cgza(1247136787)] =
         string.Empty;
        table2[StringTable.cgza(1247136783)] =
         StringTable.cgza(1246825942);
        table2[StringTable.cgza(1247136774)] =
         StringTable.cgza(1246825942);
        // The six keys from 1247037584 share 1246825907, which no other key here uses.
        table2[StringTable.cgza(1247037584)] =
         StringTable.cgza(1246825907);
        table2[StringTable.cgza(1247134706)] =
         StringTable.cgza(1246825907);
        table2[StringTable.cgza(1247134702)] =
         StringTable.cgza(1246825907);
        table2[StringTable.cgza(1247134682)] =
         StringTable.cgza(1246825907);
        table2[StringTable.cgza(1247134678)] =
         StringTable.cgza(1246825907);
        table2[StringTable.cgza(1247134658)] =
         StringTable.cgza(1246825907);
        table2[StringTable.cgza(1247038068)] =
         StringTable.cgza(1246825900);
        table2[StringTable.cgza(1247134654)] =
         StringTable.cgza(1246825900);
        table2[StringTable.cgza(1247038023)] =
         StringTable.cgza(1246825871);
        table2[StringTable.cgza(1247134571)] =
         StringTable.cgza(1246825871);
        table2[StringTable.cgza(1247134567)] =
         StringTable.cgza(1246825848);
        table2[StringTable.cgza(1247134558)] =
         StringTable.cgza(1246825848);
        table2[StringTable.cgza(1247037475)] =
         StringTable.cgza(1246825827);
        table2[StringTable.cgza(1247134538)] =
         StringTable.cgza(1246825827);
        table2[StringTable.cgza(1247134513)] =
         StringTable.cgza(1246825822);
        table2[StringTable.cgza(1247134504)] =
         StringTable.cgza(1246825822);
        table2[StringTable.cgza(1247139446)] =
         StringTable.cgza(1246825803);
        table2[StringTable.cgza(1247134480)] =
         StringTable.cgza(1246825803);
        // 1247134434 gets its own value, 1246825797, instead of the sixteen-key group's value that
        // it takes in table1.
        table2[StringTable.cgza(1247134434)] =
         StringTable.cgza(1246825797);
        table2[StringTable.cgza(1247037556)] =
         StringTable.cgza(1246825782);
        table2[StringTable.cgza(1247134430)] =
         StringTable.cgza(1246825782);
        table2[StringTable.cgza(1247134410)] =
         StringTable.cgza(1246825782);
        table2[StringTable.cgza(1247039322)] =
         StringTable.cgza(1246825766);
        table2[StringTable.cgza(1247134406)] =
         StringTable.cgza(1246825766);
        table2[StringTable.cgza(1247039308)] =
         StringTable.cgza(1246825747);
        table2[StringTable.cgza(1247134248)] =
         StringTable.cgza(1246825747);
        table2[StringTable.cgza(1247134197)] =
         StringTable.cgza(1246825736);
        table2[StringTable.cgza(1247134188)] =
         StringTable.cgza(1246825736);
        table2[StringTable.cgza(1247134168)] =
         StringTable.cgza(1246825713);
        table2[StringTable.cgza(1247134167)] =
         StringTable.cgza(1246825713);
        // 1247134143/1247134134 take 1246825690, 1247137543/1247137534 take 1246826115 and the
        // 1247135573 triple takes 1246825538. These are three separate values for the seven keys
        // that share one value in table1.
        table2[StringTable.cgza(1247134143)] =
         StringTable.cgza(1246825690);
        table2[StringTable.cgza(1247134134)] =
         StringTable.cgza(1246825690);
        table2[StringTable.cgza(1247136484)] =
         StringTable.cgza(1246825665);
        table2[StringTable.cgza(1247134110)] =
         StringTable.cgza(1246825665);
        table2[StringTable.cgza(1247134114)] =
         StringTable.cgza(1246825665);
        // 1247134086 takes 1246825648, a value of its own here.
        table2[StringTable.cgza(1247134086)] =
         StringTable.cgza(1246825648);
        table2[StringTable.cgza(1247037530)] =
         StringTable.cgza(1246826022);
        table2[StringTable.cgza(1247133862)] =
         StringTable.cgza(1246825625);
        table2[StringTable.cgza(1247133853)] =
         StringTable.cgza(1246825625);
        table2[StringTable.cgza(1247037466)] =
         StringTable.cgza(1246825614);
        table2[StringTable.cgza(1247133833)] =
         StringTable.cgza(1246825614);
        table2[StringTable.cgza(1247037521)] =
         StringTable.cgza(1246825598);
        table2[StringTable.cgza(1247133829)] =
         StringTable.cgza(1246825598);
        table2[StringTable.cgza(1247133809)] =
         StringTable.cgza(1246825598);
        table2[StringTable.cgza(1247037457)] =
         StringTable.cgza(1246825582);
        table2[StringTable.cgza(1247133713)] =
         StringTable.cgza(1246825582);
        table2[StringTable.cgza(1247039468)] =
         StringTable.cgza(1246825567);
        table2[StringTable.cgza(1247135733)] =
         StringTable.cgza(1246825567);
        table2[StringTable.cgza(1247135573)] =
         StringTable.cgza(1246825538);
        table2[StringTable.cgza(1247135539)] =
         StringTable.cgza(1246825538);
        table2[StringTable.cgza(1246826353)] =
         StringTable.cgza(1246825538);
        table2[StringTable.cgza(1247135425)] =
         StringTable.cgza(1246825515);
        table2[StringTable.cgza(1247135416)] =
         StringTable.cgza(1246825515);
        // 1247135412 and 1247135395 take 1246825509, kept apart from the 1247139446 pair's
        // 1246825803.
        table2[StringTable.cgza(1247135412)] =
         StringTable.cgza(1246825509);
        table2[StringTable.cgza(1247135395)] =
         StringTable.cgza(1246825509);
        // The 21-key group from 1247037574 shares 1246825494, the same grouping as in table1.
        table2[StringTable.cgza(1247037574)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135366)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135346)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135342)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135322)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135318)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135298)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135294)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135274)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135270)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135250)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135246)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135226)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135222)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135202)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135198)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135178)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135174)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247110577)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135143)] =
         StringTable.cgza(1246825494);
        table2[StringTable.cgza(1247135123)] =
         StringTable.cgza(1246825494);
        // 1247037512, 1247135099 and 1247135095 share 1246825478, separate from the 1247037593
        // pair's value.
        table2[StringTable.cgza(1247037512)] =
         StringTable.cgza(1246825478);
        table2[StringTable.cgza(1247135099)] =
         StringTable.cgza(1246825478);
        table2[StringTable.cgza(1247135095)] =
         StringTable.cgza(1246825478);
        table2[StringTable.cgza(1247037743)] =
         StringTable.cgza(1246823410);
        table2[StringTable.cgza(1247134945)] =
         StringTable.cgza(1246823410);
        table2[StringTable.cgza(1247037959)] =
         StringTable.cgza(1246823387);
        table2[StringTable.cgza(1247134869)] =
         StringTable.cgza(1246823387);
        // The last two empty-valued keys, as in every table of the first four.
        table2[StringTable.cgza(1247134849)] =
         string.Empty;
        table2[StringTable.cgza(1246826277)] =
         string.Empty;
        table2[StringTable.cgza(1247134845)] =
         StringTable.cgza(1246823381);
        table2[StringTable.cgza(1247134836)] =
         StringTable.cgza(1246823381);
        table2[StringTable.cgza(1247134816)] =
         StringTable.cgza(1246823346);
        table2[StringTable.cgza(1247134815)] =
         StringTable.cgza(1246823346);
        // The final pair shares 1246823317, which appears nowhere else in this table.
        table2[StringTable.cgza(1247134728)] =
         StringTable.cgza(1246823317);
        table2[StringTable.cgza(1247134727)] =
         StringTable.cgza(1246823317);
    }

    /// <summary>
    /// Populates table5 with 27 entries. The keys are the first pair, 1247137452, the sixteen-key
    /// group from 1247037583, the six-key group from 1247037584 and the 1247039322/1247134406 pair.
    /// That gives five value groups, for example all sixteen keys from 1247037583 through
    /// 1247137092 share 1246825063. The set has no empty-string entries.
    /// </summary>
    private static void FillTable5()
    {
        table5[StringTable.cgza(1247135942)] =
         StringTable.cgza(1246823292);
        table5[StringTable.cgza(1247135933)] =
         StringTable.cgza(1246823292);
        // The single key 1247137452 gets 1246823260 here. It is the only one-key group in tables 5
        // to 7.
        table5[StringTable.cgza(1247137452)] =
         StringTable.cgza(1246823260);
        table5[StringTable.cgza(1247037583)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137265)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137261)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137241)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137212)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137188)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137168)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137164)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247032031)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137144)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137140)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137120)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137116)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137096)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247032035)] =
         StringTable.cgza(1246825063);
        table5[StringTable.cgza(1247137092)] =
         StringTable.cgza(1246825063);
        // Six keys from 1247037584 share 1246823239. A lookup with the key for 1247134706 returns
        // the same value argument as one with the key for 1247037584.
        table5[StringTable.cgza(1247037584)] =
         StringTable.cgza(1246823239);
        table5[StringTable.cgza(1247134706)] =
         StringTable.cgza(1246823239);
        table5[StringTable.cgza(1247134702)] =
         StringTable.cgza(1246823239);
        table5[StringTable.cgza(1247134682)] =
         StringTable.cgza(1246823239);
        table5[StringTable.cgza(1247134678)] =
         StringTable.cgza(1246823239);
        table5[StringTable.cgza(1247134658)] =
         StringTable.cgza(1246823239);
        // The closing pair shares 1246823204. Other key pairs from tables 1 to 4, such as
        // 1247135913/1247135904, are absent here.
        table5[StringTable.cgza(1247039322)] =
         StringTable.cgza(1246823204);
        table5[StringTable.cgza(1247134406)] =
         StringTable.cgza(1246823204);
    }

    /// <summary>
    /// Populates table6 with the same 27 keys and grouping as table5. The value arguments are
    /// 1246823163, 1246823149, 1246825025, 1246823128 and 1246823102, in group order.
    /// </summary>
    private static void FillTable6()
    {
        table6[StringTable.cgza(1247135942)] =
         StringTable.cgza(1246823163);
        table6[StringTable.cgza(1247135933)] =
         StringTable.cgza(1246823163);
        table6[StringTable.cgza(1247137452)] =
         StringTable.cgza(1246823149);
        // The sixteen-key group takes 1246825025. Each member must stay in this run for the table
        // to match tables 5 and 7 key for key.
        table6[StringTable.cgza(1247037583)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137265)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137261)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137241)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137212)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137188)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137168)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137164)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247032031)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137144)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137140)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137120)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137116)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137096)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247032035)] =
         StringTable.cgza(1246825025);
        table6[StringTable.cgza(1247137092)] =
         StringTable.cgza(1246825025);
        // The six-key group from 1247037584 shares 1246823128.
        table6[StringTable.cgza(1247037584)] =
         StringTable.cgza(1246823128);
        table6[StringTable.cgza(1247134706)] =
         StringTable.cgza(1246823128);
        table6[StringTable.cgza(1247134702)] =
         StringTable.cgza(1246823128);
        table6[StringTable.cgza(1247134682)] =
         StringTable.cgza(1246823128);
        table6[StringTable.cgza(1247134678)] =
         StringTable.cgza(1246823128);
        table6[StringTable.cgza(1247134658)] =
         StringTable.cgza(1246823128);
        // The last pair shares 1246823102, closing the 27 entries.
        table6[StringTable.cgza(1247039322)] =
         StringTable.cgza(1246823102);
        table6[StringTable.cgza(1247134406)] =
         StringTable.cgza(1246823102);
    }

    /// <summary>
    /// Populates table7 with the same 27 keys and grouping as tables 5 and 6. The value arguments
    /// are 1246823067, 1246823053, 1246825002, 1246823032 and 1246823007.
    /// </summary>
    private static void FillTable7()
    {
        table7[StringTable.cgza(1247135942)] =
         StringTable.cgza(1246823067);
        table7[StringTable.cgza(1247135933)] =
         StringTable.cgza(1246823067);
        table7[StringTable.cgza(1247137452)] =
         StringTable.cgza(1246823053);
        // The sixteen-key group takes 1246825002.
        table7[StringTable.cgza(1247037583)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137265)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137261)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137241)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137212)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137188)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137168)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137164)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247032031)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137144)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137140)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137120)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137116)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137096)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247032035)] =
         StringTable.cgza(1246825002);
        table7[StringTable.cgza(1247137092)] =
         StringTable.cgza(1246825002);
        // The six-key group shares 1246823032, and the closing pair takes 1246823007.
        table7[StringTable.cgza(1247037584)] =
         StringTable.cgza(1246823032);
        table7[StringTable.cgza(1247134706)] =
         StringTable.cgza(1246823032);
        table7[StringTable.cgza(1247134702)] =
         StringTable.cgza(1246823032);
        table7[StringTable.cgza(1247134682)] =
         StringTable.cgza(1246823032);
        table7[StringTable.cgza(1247134678)] =
         StringTable.cgza(1246823032);
        table7[StringTable.cgza(1247134658)] =
         StringTable.cgza(1246823032);
        table7[StringTable.cgza(1247039322)] =
         StringTable.cgza(1246823007);
        table7[StringTable.cgza(1247134406)] =
         StringTable.cgza(1246823007);
    }

    /// <summary>
    /// Populates table4 with the same 157 keys as tables 2 and 3, and it runs last in the static
    /// constructor. Several of its value groups are wider than in table2. For example, 1247037539
    /// reuses the first pair's 1246822980, which gives three keys on that value.
    /// </summary>
    private static void FillTable4()
    {
        table4[StringTable.cgza(1247135942)] =
         StringTable.cgza(1246822980);
        table4[StringTable.cgza(1247135933)] =
         StringTable.cgza(1246822980);
        // 1247135913 and 1247135904 take 1246824989. The sixteen-key group and the final
        // 1247134728/1247134727 pair reuse it, so 20 keys share this value.
        table4[StringTable.cgza(1247135913)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247135904)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137723)] =
         StringTable.cgza(1246822959);
        table4[StringTable.cgza(1247137714)] =
         StringTable.cgza(1246822959);
        // The seven empty-valued keys appear here as in the other tables.
        table4[StringTable.cgza(1247137710)] =
         string.Empty;
        table4[StringTable.cgza(1247137690)] =
         string.Empty;
        table4[StringTable.cgza(1247137681)] =
         string.Empty;
        table4[StringTable.cgza(1247137664)] =
         string.Empty;
        table4[StringTable.cgza(1246824856)] =
         string.Empty;
        table4[StringTable.cgza(1247137655)] =
         string.Empty;
        table4[StringTable.cgza(1247137646)] =
         string.Empty;
        table4[StringTable.cgza(1247137626)] =
         StringTable.cgza(1246822930);
        table4[StringTable.cgza(1247137617)] =
         StringTable.cgza(1246822930);
        table4[StringTable.cgza(1247137593)] =
         StringTable.cgza(1246822909);
        table4[StringTable.cgza(1247137613)] =
         StringTable.cgza(1246822909);
        table4[StringTable.cgza(1247137589)] =
         string.Empty;
        table4[StringTable.cgza(1247137572)] =
         string.Empty;
        table4[StringTable.cgza(1247137547)] =
         string.Empty;
        table4[StringTable.cgza(1247137543)] =
         StringTable.cgza(1246822872);
        table4[StringTable.cgza(1247137534)] =
         StringTable.cgza(1246822872);
        table4[StringTable.cgza(1247137510)] =
         StringTable.cgza(1246822853);
        table4[StringTable.cgza(1247137501)] =
         StringTable.cgza(1246822853);
        table4[StringTable.cgza(1247137452)] =
         StringTable.cgza(1246822836);
        // 1247137432 and 1247137394 share 1246822811. This is the one table where they are a
        // single group.
        table4[StringTable.cgza(1247137432)] =
         StringTable.cgza(1246822811);
        table4[StringTable.cgza(1247137394)] =
         StringTable.cgza(1246822811);
        table4[StringTable.cgza(1247137388)] =
         StringTable.cgza(1246822806);
        table4[StringTable.cgza(1247137367)] =
         StringTable.cgza(1246822806);
        table4[StringTable.cgza(1247137371)] =
         StringTable.cgza(1246822806);
        // 1247037492 and 1247137347 share 1246822789. The 1247135425/1247135416 pair later reuses
        // it, so four keys map to it.
        table4[StringTable.cgza(1247037492)] =
         StringTable.cgza(1246822789);
        table4[StringTable.cgza(1247137347)] =
         StringTable.cgza(1246822789);
        table4[StringTable.cgza(1247037593)] =
         StringTable.cgza(1246822763);
        table4[StringTable.cgza(1247137343)] =
         StringTable.cgza(1246822763);
        // 1247037539 takes 1246822980, the value of 1247135942 and 1247135933.
        table4[StringTable.cgza(1247037539)] =
         StringTable.cgza(1246822980);
        table4[StringTable.cgza(1247037583)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137265)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137261)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137241)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137212)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137188)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137168)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137164)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247032031)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137144)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137140)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137120)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137116)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137096)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247032035)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137092)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247137072)] =
         StringTable.cgza(1246822746);
        table4[StringTable.cgza(1247137071)] =
         StringTable.cgza(1246822746);
        table4[StringTable.cgza(1247021789)] =
         StringTable.cgza(1246822730);
        table4[StringTable.cgza(1247137017)] =
         StringTable.cgza(1246822730);
        table4[StringTable.cgza(1247037565)] =
         StringTable.cgza(1246822714);
        table4[StringTable.cgza(1247137013)] =
         StringTable.cgza(1246822714);
        table4[StringTable.cgza(1247136989)] =
         StringTable.cgza(1246822714);
        table4[StringTable.cgza(1247136945)] =
         StringTable.cgza(1246822714);
        table4[StringTable.cgza(1247136921)] =
         StringTable.cgza(1246822714);
        table4[StringTable.cgza(1247136897)] =
         StringTable.cgza(1246822714);
        table4[StringTable.cgza(1247031580)] =
         StringTable.cgza(1246822714);
        table4[StringTable.cgza(1247136832)] =
         StringTable.cgza(1246822714);
        // 1247136787 maps to string.Empty.
        table4[StringTable.cgza(1247136787)] =
         string.Empty;
        table4[StringTable.cgza(1247136783)] =
         StringTable.cgza(1246822708);
        table4[StringTable.cgza(1247136774)] =
         StringTable.cgza(1246822708);
        // The six keys from 1247037584 share 1246822667.
        table4[StringTable.cgza(1247037584)] =
         StringTable.cgza(1246822667);
        table4[StringTable.cgza(1247134706)] =
         StringTable.cgza(1246822667);
        table4[StringTable.cgza(1247134702)] =
         StringTable.cgza(1246822667);
        table4[StringTable.cgza(1247134682)] =
         StringTable.cgza(1246822667);
        table4[StringTable.cgza(1247134678)] =
         StringTable.cgza(1246822667);
        table4[StringTable.cgza(1247134658)] =
         StringTable.cgza(1246822667);
        table4[StringTable.cgza(1247038068)] =
         StringTable.cgza(1246822650);
        table4[StringTable.cgza(1247134654)] =
         StringTable.cgza(1246822650);
        table4[StringTable.cgza(1247038023)] =
         StringTable.cgza(1246822619);
        table4[StringTable.cgza(1247134571)] =
         StringTable.cgza(1246822619);
        table4[StringTable.cgza(1247134567)] =
         StringTable.cgza(1246822602);
        table4[StringTable.cgza(1247134558)] =
         StringTable.cgza(1246822602);
        table4[StringTable.cgza(1247037475)] =
         StringTable.cgza(1246822579);
        table4[StringTable.cgza(1247134538)] =
         StringTable.cgza(1246822579);
        table4[StringTable.cgza(1247134513)] =
         StringTable.cgza(1246822563);
        table4[StringTable.cgza(1247134504)] =
         StringTable.cgza(1246822563);
        // 1247139446 and 1247134480 take 1246822557. The 1247136484 triple reuses it, so five keys
        // share it here.
        table4[StringTable.cgza(1247139446)] =
         StringTable.cgza(1246822557);
        table4[StringTable.cgza(1247134480)] =
         StringTable.cgza(1246822557);
        // 1247134434 takes 1246822542, a value of its own.
        table4[StringTable.cgza(1247134434)] =
         StringTable.cgza(1246822542);
        table4[StringTable.cgza(1247037556)] =
         StringTable.cgza(1246822524);
        table4[StringTable.cgza(1247134430)] =
         StringTable.cgza(1246822524);
        table4[StringTable.cgza(1247134410)] =
         StringTable.cgza(1246822524);
        table4[StringTable.cgza(1247039322)] =
         StringTable.cgza(1246822499);
        table4[StringTable.cgza(1247134406)] =
         StringTable.cgza(1246822499);
        table4[StringTable.cgza(1247039308)] =
         StringTable.cgza(1246822474);
        table4[StringTable.cgza(1247134248)] =
         StringTable.cgza(1246822474);
        table4[StringTable.cgza(1247134197)] =
         StringTable.cgza(1246822471);
        table4[StringTable.cgza(1247134188)] =
         StringTable.cgza(1246822471);
        table4[StringTable.cgza(1247134168)] =
         StringTable.cgza(1246822446);
        table4[StringTable.cgza(1247134167)] =
         StringTable.cgza(1246822446);
        table4[StringTable.cgza(1247134143)] =
         StringTable.cgza(1246822429);
        table4[StringTable.cgza(1247134134)] =
         StringTable.cgza(1246822429);
        table4[StringTable.cgza(1247136484)] =
         StringTable.cgza(1246822557);
        table4[StringTable.cgza(1247134110)] =
         StringTable.cgza(1246822557);
        table4[StringTable.cgza(1247134114)] =
         StringTable.cgza(1246822557);
        // 1247134086 and 1247037530 take separate values, 1246824434 and 1246824423.
        table4[StringTable.cgza(1247134086)] =
         StringTable.cgza(1246824434);
        table4[StringTable.cgza(1247037530)] =
         StringTable.cgza(1246824423);
        table4[StringTable.cgza(1247133862)] =
         StringTable.cgza(1246824407);
        table4[StringTable.cgza(1247133853)] =
         StringTable.cgza(1246824407);
        table4[StringTable.cgza(1247037466)] =
         StringTable.cgza(1246824376);
        table4[StringTable.cgza(1247133833)] =
         StringTable.cgza(1246824376);
        table4[StringTable.cgza(1247037521)] =
         StringTable.cgza(1246824365);
        table4[StringTable.cgza(1247133829)] =
         StringTable.cgza(1246824365);
        table4[StringTable.cgza(1247133809)] =
         StringTable.cgza(1246824365);
        table4[StringTable.cgza(1247037457)] =
         StringTable.cgza(1246824349);
        table4[StringTable.cgza(1247133713)] =
         StringTable.cgza(1246824349);
        table4[StringTable.cgza(1247039468)] =
         StringTable.cgza(1246824334);
        table4[StringTable.cgza(1247135733)] =
         StringTable.cgza(1246824334);
        // The 1247135573 triple reuses 1246822872, the value of 1247137543/1247137534, so five
        // keys share it.
        table4[StringTable.cgza(1247135573)] =
         StringTable.cgza(1246822872);
        table4[StringTable.cgza(1247135539)] =
         StringTable.cgza(1246822872);
        table4[StringTable.cgza(1246826353)] =
         StringTable.cgza(1246822872);
        table4[StringTable.cgza(1247135425)] =
         StringTable.cgza(1246822789);
        table4[StringTable.cgza(1247135416)] =
         StringTable.cgza(1246822789);
        // 1247135412 and 1247135395 share 1246824289, apart from the 1247139446 group.
        table4[StringTable.cgza(1247135412)] =
         StringTable.cgza(1246824289);
        table4[StringTable.cgza(1247135395)] =
         StringTable.cgza(1246824289);
        // The 21-key group from 1247037574 shares 1246824272.
        table4[StringTable.cgza(1247037574)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135366)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135346)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135342)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135322)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135318)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135298)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135294)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135274)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135270)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135250)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135246)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135226)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135222)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135202)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135198)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135178)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135174)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247110577)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135143)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247135123)] =
         StringTable.cgza(1246824272);
        table4[StringTable.cgza(1247037512)] =
         StringTable.cgza(1246824262);
        table4[StringTable.cgza(1247135099)] =
         StringTable.cgza(1246824262);
        table4[StringTable.cgza(1247135095)] =
         StringTable.cgza(1246824262);
        table4[StringTable.cgza(1247037743)] =
         StringTable.cgza(1246824245);
        table4[StringTable.cgza(1247134945)] =
         StringTable.cgza(1246824245);
        table4[StringTable.cgza(1247037959)] =
         StringTable.cgza(1246824214);
        table4[StringTable.cgza(1247134869)] =
         StringTable.cgza(1246824214);
        // The last two empty-valued keys.
        table4[StringTable.cgza(1247134849)] =
         string.Empty;
        table4[StringTable.cgza(1246826277)] =
         string.Empty;
        table4[StringTable.cgza(1247134845)] =
         StringTable.cgza(1246824192);
        table4[StringTable.cgza(1247134836)] =
         StringTable.cgza(1246824192);
        table4[StringTable.cgza(1247134816)] =
         StringTable.cgza(1246824163);
        table4[StringTable.cgza(1247134815)] =
         StringTable.cgza(1246824163);
        // The final pair takes 1246824989 and joins the 1247135913 group.
        table4[StringTable.cgza(1247134728)] =
         StringTable.cgza(1246824989);
        table4[StringTable.cgza(1247134727)] =
         StringTable.cgza(1246824989);
    }

    /// <summary>
    /// Populates table3 with the same 157 keys as tables 2 and 4. It is filled after tables 5, 6
    /// and 7, which does not affect its contents. Its grouping is the broadest of the four large
    /// tables. For example, 22 keys resolve to 1246823990 and 24 keys to 1246823555.
    /// </summary>
    private static void FillTable3()
    {
        // The first two keys get different values, 1246824150 and 1246824132. This is the one
        // table where 1247135942 and 1247135933 are not paired.
        table3[StringTable.cgza(1247135942)] =
         StringTable.cgza(1246824150);
        table3[StringTable.cgza(1247135933)] =
         StringTable.cgza(1246824132);
        // 1247135913 and 1247135904 take 1246824973. 1247137452, 1247037539 and the sixteen-key
        // group reuse it, so 20 keys share this value.
        table3[StringTable.cgza(1247135913)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247135904)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137723)] =
         StringTable.cgza(1246824107);
        table3[StringTable.cgza(1247137714)] =
         StringTable.cgza(1246824107);
        // The seven empty-valued keys, matching the other large tables.
        table3[StringTable.cgza(1247137710)] =
         string.Empty;
        table3[StringTable.cgza(1247137690)] =
         string.Empty;
        table3[StringTable.cgza(1247137681)] =
         string.Empty;
        table3[StringTable.cgza(1247137664)] =
         string.Empty;
        table3[StringTable.cgza(1246824856)] =
         string.Empty;
        table3[StringTable.cgza(1247137655)] =
         string.Empty;
        table3[StringTable.cgza(1247137646)] =
         string.Empty;
        table3[StringTable.cgza(1247137626)] =
         StringTable.cgza(1246824092);
        table3[StringTable.cgza(1247137617)] =
         StringTable.cgza(1246824092);
        table3[StringTable.cgza(1247137593)] =
         StringTable.cgza(1246824069);
        table3[StringTable.cgza(1247137613)] =
         StringTable.cgza(1246824069);
        table3[StringTable.cgza(1247137589)] =
         string.Empty;
        table3[StringTable.cgza(1247137572)] =
         string.Empty;
        table3[StringTable.cgza(1247137547)] =
         string.Empty;
        table3[StringTable.cgza(1247137543)] =
         StringTable.cgza(1246824034);
        table3[StringTable.cgza(1247137534)] =
         StringTable.cgza(1246824034);
        table3[StringTable.cgza(1247137510)] =
         StringTable.cgza(1246824021);
        table3[StringTable.cgza(1247137501)] =
         StringTable.cgza(1246824021);
        table3[StringTable.cgza(1247137452)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137432)] =
         StringTable.cgza(1246824005);
        table3[StringTable.cgza(1247137394)] =
         StringTable.cgza(1246824005);
        // From 1247137388 through 1247137343, seven keys share 1246823990: the triple plus the
        // 1247037492 and 1247037593 pairs. The same value later covers 1247137072/1247137071, the
        // six-key group, four 1247135425-range keys and the 1247037512 triple, for 22 keys in all.
        table3[StringTable.cgza(1247137388)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247137367)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247137371)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247037492)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247137347)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247037593)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247137343)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247037539)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247037583)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137265)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137261)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137241)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137212)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137188)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137168)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137164)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247032031)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137144)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137140)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137120)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137116)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137096)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247032035)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137092)] =
         StringTable.cgza(1246824973);
        table3[StringTable.cgza(1247137072)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247137071)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247021789)] =
         StringTable.cgza(1246823975);
        table3[StringTable.cgza(1247137017)] =
         StringTable.cgza(1246823975);
        table3[StringTable.cgza(1247037565)] =
         StringTable.cgza(1246823959);
        table3[StringTable.cgza(1247137013)] =
         StringTable.cgza(1246823959);
        table3[StringTable.cgza(1247136989)] =
         StringTable.cgza(1246823959);
        table3[StringTable.cgza(1247136945)] =
         StringTable.cgza(1246823959);
        table3[StringTable.cgza(1247136921)] =
         StringTable.cgza(1246823959);
        table3[StringTable.cgza(1247136897)] =
         StringTable.cgza(1246823959);
        table3[StringTable.cgza(1247031580)] =
         StringTable.cgza(1246823959);
        table3[StringTable.cgza(1247136832)] =
         StringTable.cgza(1246823959);
        // 1247136787 maps to string.Empty.
        table3[StringTable.cgza(1247136787)] =
         string.Empty;
        // 1247136783 and 1247136774 get separate values, 1246823937 and 1246823918, although every
        // other large table pairs them.
        table3[StringTable.cgza(1247136783)] =
         StringTable.cgza(1246823937);
        table3[StringTable.cgza(1247136774)] =
         StringTable.cgza(1246823918);
        table3[StringTable.cgza(1247037584)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247134706)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247134702)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247134682)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247134678)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247134658)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247038068)] =
         StringTable.cgza(1246823893);
        table3[StringTable.cgza(1247134654)] =
         StringTable.cgza(1246823893);
        table3[StringTable.cgza(1247038023)] =
         StringTable.cgza(1246823860);
        table3[StringTable.cgza(1247134571)] =
         StringTable.cgza(1246823860);
        table3[StringTable.cgza(1247134567)] =
         StringTable.cgza(1246823819);
        table3[StringTable.cgza(1247134558)] =
         StringTable.cgza(1246823819);
        table3[StringTable.cgza(1247037475)] =
         StringTable.cgza(1246823806);
        table3[StringTable.cgza(1247134538)] =
         StringTable.cgza(1246823806);
        table3[StringTable.cgza(1247134513)] =
         StringTable.cgza(1246823784);
        table3[StringTable.cgza(1247134504)] =
         StringTable.cgza(1246823784);
        table3[StringTable.cgza(1247139446)] =
         StringTable.cgza(1246823771);
        table3[StringTable.cgza(1247134480)] =
         StringTable.cgza(1246823771);
        table3[StringTable.cgza(1247134434)] =
         StringTable.cgza(1246823765);
        table3[StringTable.cgza(1247037556)] =
         StringTable.cgza(1246823744);
        table3[StringTable.cgza(1247134430)] =
         StringTable.cgza(1246823744);
        table3[StringTable.cgza(1247134410)] =
         StringTable.cgza(1246823744);
        table3[StringTable.cgza(1247039322)] =
         StringTable.cgza(1246823728);
        table3[StringTable.cgza(1247134406)] =
         StringTable.cgza(1246823728);
        table3[StringTable.cgza(1247039308)] =
         StringTable.cgza(1246823713);
        table3[StringTable.cgza(1247134248)] =
         StringTable.cgza(1246823713);
        table3[StringTable.cgza(1247134197)] =
         StringTable.cgza(1246823698);
        table3[StringTable.cgza(1247134188)] =
         StringTable.cgza(1246823698);
        table3[StringTable.cgza(1247134168)] =
         StringTable.cgza(1246823682);
        table3[StringTable.cgza(1247134167)] =
         StringTable.cgza(1246823682);
        table3[StringTable.cgza(1247134143)] =
         StringTable.cgza(1246823665);
        table3[StringTable.cgza(1247134134)] =
         StringTable.cgza(1246823665);
        table3[StringTable.cgza(1247136484)] =
         StringTable.cgza(1246823642);
        table3[StringTable.cgza(1247134110)] =
         StringTable.cgza(1246823642);
        table3[StringTable.cgza(1247134114)] =
         StringTable.cgza(1246823642);
        table3[StringTable.cgza(1247134086)] =
         StringTable.cgza(1246823636);
        table3[StringTable.cgza(1247037530)] =
         StringTable.cgza(1246823613);
        table3[StringTable.cgza(1247133862)] =
         StringTable.cgza(1246823587);
        table3[StringTable.cgza(1247133853)] =
         StringTable.cgza(1246823587);
        table3[StringTable.cgza(1247037466)] =
         StringTable.cgza(1246823570);
        table3[StringTable.cgza(1247133833)] =
         StringTable.cgza(1246823570);
        // The 1247037521 triple takes 1246823555, and the 21-key group below reuses it, so 24 keys
        // share this value.
        table3[StringTable.cgza(1247037521)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247133829)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247133809)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247037457)] =
         StringTable.cgza(1246823548);
        table3[StringTable.cgza(1247133713)] =
         StringTable.cgza(1246823548);
        table3[StringTable.cgza(1247039468)] =
         StringTable.cgza(1246823533);
        table3[StringTable.cgza(1247135733)] =
         StringTable.cgza(1246823533);
        table3[StringTable.cgza(1247135573)] =
         StringTable.cgza(1246823510);
        table3[StringTable.cgza(1247135539)] =
         StringTable.cgza(1246823510);
        table3[StringTable.cgza(1246826353)] =
         StringTable.cgza(1246823510);
        // 1247135425, 1247135416, 1247135412 and 1247135395 all take 1246823990. These are two
        // pairs that the other tables keep separate or tie to other groups.
        table3[StringTable.cgza(1247135425)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247135416)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247135412)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247135395)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247037574)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135366)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135346)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135342)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135322)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135318)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135298)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135294)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135274)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135270)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135250)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135246)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135226)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135222)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135202)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135198)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135178)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135174)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247110577)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135143)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247135123)] =
         StringTable.cgza(1246823555);
        table3[StringTable.cgza(1247037512)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247135099)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247135095)] =
         StringTable.cgza(1246823990);
        table3[StringTable.cgza(1247037743)] =
         StringTable.cgza(1246823485);
        table3[StringTable.cgza(1247134945)] =
         StringTable.cgza(1246823485);
        table3[StringTable.cgza(1247037959)] =
         StringTable.cgza(1246823456);
        table3[StringTable.cgza(1247134869)] =
         StringTable.cgza(1246823456);
        // The last two empty-valued keys.
        table3[StringTable.cgza(1247134849)] =
         string.Empty;
        table3[StringTable.cgza(1246826277)] =
         string.Empty;
        table3[StringTable.cgza(1247134845)] =
         StringTable.cgza(1246823443);
        table3[StringTable.cgza(1247134836)] =
         StringTable.cgza(1246823443);
        table3[StringTable.cgza(1247134816)] =
         StringTable.cgza(1246823428);
        table3[StringTable.cgza(1247134815)] =
         StringTable.cgza(1246823428);
        // The final pair shares 1246952427, a value argument that appears nowhere else in this
        // table.
        table3[StringTable.cgza(1247134728)] =
         StringTable.cgza(1246952427);
        table3[StringTable.cgza(1247134727)] =
         StringTable.cgza(1246952427);
    }

}
