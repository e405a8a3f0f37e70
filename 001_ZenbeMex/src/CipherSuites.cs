/// <summary>
/// Builds a fixed tree of ResourceKey2 values when the type loads. Identifier001 is a root made
/// from one string-table entry, four second-level keys hang from it, and every other field is a
/// child of one of those four. Each segment comes from StringTable2.Lookup with a fixed key. The
/// branches reuse many of the same child lookup keys, so the same segments recur under different
/// parents. All fields are static read-only, so the tree is built once by the static initializer
/// and shared by every reader.
/// </summary>
internal sealed class CipherSuites
{
    /// <summary>
    /// The private constructor leaves the class usable only through its static fields.
    /// </summary>
    private CipherSuites()
    {
    }

    /// <summary>
    /// Root of the tree: it is built with the constructor rather than CreateChild, and every other
    /// field derives from it directly or through one of its four children.
    /// </summary>
    public static readonly ResourceKey2 Identifier001 = new ResourceKey2(StringTable2.Lookup(-2077941774));

    /// <summary>
    /// First of four second-level branches. Static initializers run in textual order, so this field
    /// must stay above the children that call CreateChild on it; otherwise those calls would hit a
    /// null parent and type initialization would fail.
    /// </summary>
    public static readonly ResourceKey2 Identifier002 = Identifier001.CreateChild(StringTable2.Lookup(-2076934533));

    /// <summary>
    /// Uses the same lookup key as the segment of the second branch, Identifier025, one level
    /// higher.
    /// </summary>
    public static readonly ResourceKey2 Identifier003 = Identifier002.CreateChild(StringTable2.Lookup(-2076898735));

    /// <summary>
    /// Uses the same lookup key as its own parent, so this key repeats that segment at two levels.
    /// </summary>
    public static readonly ResourceKey2 Identifier004 = Identifier002.CreateChild(StringTable2.Lookup(-2076934533));

    /// <summary>
    /// Identifier003 through Identifier011 use nine lookup keys that recur in the same order under
    /// Identifier025 and Identifier053; the first three also recur under Identifier101.
    /// </summary>
    public static readonly ResourceKey2 Identifier005 = Identifier002.CreateChild(StringTable2.Lookup(-2076955947));

    public static readonly ResourceKey2 Identifier006 = Identifier002.CreateChild(StringTable2.Lookup(-2076955955));

    public static readonly ResourceKey2 Identifier007 = Identifier002.CreateChild(StringTable2.Lookup(-2076985968));

    public static readonly ResourceKey2 Identifier008 = Identifier002.CreateChild(StringTable2.Lookup(-2076779524));

    public static readonly ResourceKey2 Identifier009 = Identifier002.CreateChild(StringTable2.Lookup(-2076779135));

    public static readonly ResourceKey2 Identifier010 = Identifier002.CreateChild(StringTable2.Lookup(-2076985976));

    public static readonly ResourceKey2 Identifier011 = Identifier002.CreateChild(StringTable2.Lookup(-2076985984));

    public static readonly ResourceKey2 Identifier012 = Identifier002.CreateChild(StringTable2.Lookup(-2076986070));

    /// <summary>
    /// Identifier012 through Identifier021 use keys repeated in the same order by Identifier064
    /// through Identifier073 under Identifier053.
    /// </summary>
    public static readonly ResourceKey2 Identifier013 = Identifier002.CreateChild(StringTable2.Lookup(-2076986024));

    public static readonly ResourceKey2 Identifier014 = Identifier002.CreateChild(StringTable2.Lookup(-2076986025));

    public static readonly ResourceKey2 Identifier015 = Identifier002.CreateChild(StringTable2.Lookup(-2076986034));

    public static readonly ResourceKey2 Identifier016 = Identifier002.CreateChild(StringTable2.Lookup(-2076986043));

    public static readonly ResourceKey2 Identifier017 = Identifier002.CreateChild(StringTable2.Lookup(-2076985988));

    public static readonly ResourceKey2 Identifier018 = Identifier002.CreateChild(StringTable2.Lookup(-2076780012));

    public static readonly ResourceKey2 Identifier019 = Identifier002.CreateChild(StringTable2.Lookup(-2076986005));

    public static readonly ResourceKey2 Identifier020 = Identifier002.CreateChild(StringTable2.Lookup(-2076986014));

    public static readonly ResourceKey2 Identifier021 = Identifier002.CreateChild(StringTable2.Lookup(-2076985959));

    public static readonly ResourceKey2 Identifier022 = Identifier002.CreateChild(StringTable2.Lookup(-2076986079));

    /// <summary>
    /// Identifier022 to Identifier024 close this branch; all three keys recur under Identifier053,
    /// and the last two also as Identifier035 and Identifier036.
    /// </summary>
    public static readonly ResourceKey2 Identifier023 = Identifier002.CreateChild(StringTable2.Lookup(-2077908454));

    public static readonly ResourceKey2 Identifier024 = Identifier002.CreateChild(StringTable2.Lookup(-2076661971));

    /// <summary>
    /// Second branch; its segment key is the one used for Identifier003, the first child of the
    /// first branch.
    /// </summary>
    public static readonly ResourceKey2 Identifier025 = Identifier001.CreateChild(StringTable2.Lookup(-2076898735));

    /// <summary>
    /// Identifier026 to Identifier034 repeat the first nine child keys of the first branch, in the
    /// same order.
    /// </summary>
    public static readonly ResourceKey2 Identifier026 = Identifier025.CreateChild(StringTable2.Lookup(-2076898735));

    public static readonly ResourceKey2 Identifier027 = Identifier025.CreateChild(StringTable2.Lookup(-2076934533));

    public static readonly ResourceKey2 Identifier028 = Identifier025.CreateChild(StringTable2.Lookup(-2076955947));

    public static readonly ResourceKey2 Identifier029 = Identifier025.CreateChild(StringTable2.Lookup(-2076955955));

    public static readonly ResourceKey2 Identifier030 = Identifier025.CreateChild(StringTable2.Lookup(-2076985968));

    public static readonly ResourceKey2 Identifier031 = Identifier025.CreateChild(StringTable2.Lookup(-2076779524));

    public static readonly ResourceKey2 Identifier032 = Identifier025.CreateChild(StringTable2.Lookup(-2076779135));

    public static readonly ResourceKey2 Identifier033 = Identifier025.CreateChild(StringTable2.Lookup(-2076985976));

    public static readonly ResourceKey2 Identifier034 = Identifier025.CreateChild(StringTable2.Lookup(-2076985984));

    /// <summary>
    /// Identifier035 and Identifier036 reuse the keys of Identifier023 and Identifier024; this
    /// branch has no counterpart to Identifier012 through Identifier022.
    /// </summary>
    public static readonly ResourceKey2 Identifier035 = Identifier025.CreateChild(StringTable2.Lookup(-2077908454));

    public static readonly ResourceKey2 Identifier036 = Identifier025.CreateChild(StringTable2.Lookup(-2076661971));

    /// <summary>
    /// Identifier037 through Identifier043 introduce keys that the third branch repeats as
    /// Identifier080 through Identifier086.
    /// </summary>
    public static readonly ResourceKey2 Identifier037 = Identifier025.CreateChild(StringTable2.Lookup(-2077908463));

    public static readonly ResourceKey2 Identifier038 = Identifier025.CreateChild(StringTable2.Lookup(-2077908472));

    public static readonly ResourceKey2 Identifier039 = Identifier025.CreateChild(StringTable2.Lookup(-2077908473));

    public static readonly ResourceKey2 Identifier040 = Identifier025.CreateChild(StringTable2.Lookup(-2077908418));

    public static readonly ResourceKey2 Identifier041 = Identifier025.CreateChild(StringTable2.Lookup(-2077908427));

    public static readonly ResourceKey2 Identifier042 = Identifier025.CreateChild(StringTable2.Lookup(-2077908436));

    public static readonly ResourceKey2 Identifier043 = Identifier025.CreateChild(StringTable2.Lookup(-2077908389));

    /// <summary>
    /// Identifier044 through Identifier049 reappear under Identifier053 as Identifier095 through
    /// Identifier100.
    /// </summary>
    public static readonly ResourceKey2 Identifier044 = Identifier025.CreateChild(StringTable2.Lookup(-2077942247));

    public static readonly ResourceKey2 Identifier045 = Identifier025.CreateChild(StringTable2.Lookup(-2077942256));

    public static readonly ResourceKey2 Identifier046 = Identifier025.CreateChild(StringTable2.Lookup(-2077942257));

    public static readonly ResourceKey2 Identifier047 = Identifier025.CreateChild(StringTable2.Lookup(-2077942266));

    public static readonly ResourceKey2 Identifier048 = Identifier025.CreateChild(StringTable2.Lookup(-2076669632));

    public static readonly ResourceKey2 Identifier049 = Identifier025.CreateChild(StringTable2.Lookup(-2077942211));

    /// <summary>
    /// Identifier050 to Identifier052 use keys that no other branch shares.
    /// </summary>
    public static readonly ResourceKey2 Identifier050 = Identifier025.CreateChild(StringTable2.Lookup(-2077942220));

    public static readonly ResourceKey2 Identifier051 = Identifier025.CreateChild(StringTable2.Lookup(-2077942237));

    public static readonly ResourceKey2 Identifier052 = Identifier025.CreateChild(StringTable2.Lookup(-2077942182));

    /// <summary>
    /// Third branch; its segment key is the one used for Identifier005.
    /// </summary>
    public static readonly ResourceKey2 Identifier053 = Identifier001.CreateChild(StringTable2.Lookup(-2076955947));

    /// <summary>
    /// An alias of Identifier053, not a new child: both fields refer to the same instance, so a
    /// reference comparison between them is true.
    /// </summary>
    public static readonly ResourceKey2 Identifier054 = Identifier053;

    /// <summary>
    /// Identifier055 to Identifier073 repeat, in order, the keys of Identifier003 to Identifier021.
    /// </summary>
    public static readonly ResourceKey2 Identifier055 = Identifier053.CreateChild(StringTable2.Lookup(-2076898735));

    public static readonly ResourceKey2 Identifier056 = Identifier053.CreateChild(StringTable2.Lookup(-2076934533));

    public static readonly ResourceKey2 Identifier057 = Identifier053.CreateChild(StringTable2.Lookup(-2076955947));

    public static readonly ResourceKey2 Identifier058 = Identifier053.CreateChild(StringTable2.Lookup(-2076955955));

    public static readonly ResourceKey2 Identifier059 = Identifier053.CreateChild(StringTable2.Lookup(-2076985968));

    public static readonly ResourceKey2 Identifier060 = Identifier053.CreateChild(StringTable2.Lookup(-2076779524));

    public static readonly ResourceKey2 Identifier061 = Identifier053.CreateChild(StringTable2.Lookup(-2076779135));

    public static readonly ResourceKey2 Identifier062 = Identifier053.CreateChild(StringTable2.Lookup(-2076985976));

    public static readonly ResourceKey2 Identifier063 = Identifier053.CreateChild(StringTable2.Lookup(-2076985984));

    public static readonly ResourceKey2 Identifier064 = Identifier053.CreateChild(StringTable2.Lookup(-2076986070));

    public static readonly ResourceKey2 Identifier065 = Identifier053.CreateChild(StringTable2.Lookup(-2076986024));

    public static readonly ResourceKey2 Identifier066 = Identifier053.CreateChild(StringTable2.Lookup(-2076986025));

    public static readonly ResourceKey2 Identifier067 = Identifier053.CreateChild(StringTable2.Lookup(-2076986034));

    public static readonly ResourceKey2 Identifier068 = Identifier053.CreateChild(StringTable2.Lookup(-2076986043));

    public static readonly ResourceKey2 Identifier069 = Identifier053.CreateChild(StringTable2.Lookup(-2076985988));

    public static readonly ResourceKey2 Identifier070 = Identifier053.CreateChild(StringTable2.Lookup(-2076780012));

    public static readonly ResourceKey2 Identifier071 = Identifier053.CreateChild(StringTable2.Lookup(-2076986005));

    public static readonly ResourceKey2 Identifier072 = Identifier053.CreateChild(StringTable2.Lookup(-2076986014));

    public static readonly ResourceKey2 Identifier073 = Identifier053.CreateChild(StringTable2.Lookup(-2076985959));

    /// <summary>
    /// Identifier074 to Identifier076 use keys that appear only in this branch.
    /// </summary>
    public static readonly ResourceKey2 Identifier074 = Identifier053.CreateChild(StringTable2.Lookup(-2077908407));

    public static readonly ResourceKey2 Identifier075 = Identifier053.CreateChild(StringTable2.Lookup(-2077908416));

    public static readonly ResourceKey2 Identifier076 = Identifier053.CreateChild(StringTable2.Lookup(-2077908353));

    /// <summary>
    /// Identifier077 to Identifier079 reuse the keys of Identifier022 to Identifier024.
    /// </summary>
    public static readonly ResourceKey2 Identifier077 = Identifier053.CreateChild(StringTable2.Lookup(-2076986079));

    public static readonly ResourceKey2 Identifier078 = Identifier053.CreateChild(StringTable2.Lookup(-2077908454));

    public static readonly ResourceKey2 Identifier079 = Identifier053.CreateChild(StringTable2.Lookup(-2076661971));

    /// <summary>
    /// Identifier080 to Identifier086 reuse the keys of Identifier037 to Identifier043 from the
    /// second branch.
    /// </summary>
    public static readonly ResourceKey2 Identifier080 = Identifier053.CreateChild(StringTable2.Lookup(-2077908463));

    public static readonly ResourceKey2 Identifier081 = Identifier053.CreateChild(StringTable2.Lookup(-2077908472));

    public static readonly ResourceKey2 Identifier082 = Identifier053.CreateChild(StringTable2.Lookup(-2077908473));

    public static readonly ResourceKey2 Identifier083 = Identifier053.CreateChild(StringTable2.Lookup(-2077908418));

    public static readonly ResourceKey2 Identifier084 = Identifier053.CreateChild(StringTable2.Lookup(-2077908427));

    public static readonly ResourceKey2 Identifier085 = Identifier053.CreateChild(StringTable2.Lookup(-2077908436));

    public static readonly ResourceKey2 Identifier086 = Identifier053.CreateChild(StringTable2.Lookup(-2077908389));

    /// <summary>
    /// Identifier087 to Identifier094 use keys not found in any other branch.
    /// </summary>
    public static readonly ResourceKey2 Identifier087 = Identifier053.CreateChild(StringTable2.Lookup(-2076649898));

    public static readonly ResourceKey2 Identifier088 = Identifier053.CreateChild(StringTable2.Lookup(-2077908398));

    public static readonly ResourceKey2 Identifier089 = Identifier053.CreateChild(StringTable2.Lookup(-2077908362));

    public static readonly ResourceKey2 Identifier090 = Identifier053.CreateChild(StringTable2.Lookup(-2077908371));

    public static readonly ResourceKey2 Identifier091 = Identifier053.CreateChild(StringTable2.Lookup(-2077942191));

    public static readonly ResourceKey2 Identifier092 = Identifier053.CreateChild(StringTable2.Lookup(-2077942200));

    public static readonly ResourceKey2 Identifier093 = Identifier053.CreateChild(StringTable2.Lookup(-2077942201));

    public static readonly ResourceKey2 Identifier094 = Identifier053.CreateChild(StringTable2.Lookup(-2077942146));

    /// <summary>
    /// Identifier095 to Identifier100 reuse the keys of Identifier044 to Identifier049; this branch
    /// has nothing matching Identifier050 to Identifier052.
    /// </summary>
    public static readonly ResourceKey2 Identifier095 = Identifier053.CreateChild(StringTable2.Lookup(-2077942247));

    public static readonly ResourceKey2 Identifier096 = Identifier053.CreateChild(StringTable2.Lookup(-2077942256));

    public static readonly ResourceKey2 Identifier097 = Identifier053.CreateChild(StringTable2.Lookup(-2077942257));

    public static readonly ResourceKey2 Identifier098 = Identifier053.CreateChild(StringTable2.Lookup(-2077942266));

    public static readonly ResourceKey2 Identifier099 = Identifier053.CreateChild(StringTable2.Lookup(-2076669632));

    public static readonly ResourceKey2 Identifier100 = Identifier053.CreateChild(StringTable2.Lookup(-2077942211));

    /// <summary>
    /// Fourth branch; its segment key equals that of Identifier006, and it has only three children.
    /// </summary>
    public static readonly ResourceKey2 Identifier101 = Identifier001.CreateChild(StringTable2.Lookup(-2076955955));

    /// <summary>
    /// Identifier102 to Identifier104 reuse the keys of Identifier003 to Identifier005, the same
    /// three keys that begin each of the other branches.
    /// </summary>
    public static readonly ResourceKey2 Identifier102 = Identifier101.CreateChild(StringTable2.Lookup(-2076898735));

    public static readonly ResourceKey2 Identifier103 = Identifier101.CreateChild(StringTable2.Lookup(-2076934533));

    public static readonly ResourceKey2 Identifier104 = Identifier101.CreateChild(StringTable2.Lookup(-2076955947));
}
