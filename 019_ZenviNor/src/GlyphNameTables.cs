/// <summary>
/// Holds two fixed name tables addressed by position, filled with strings fetched from
/// ResourceStrings2 by key. The fetch happens when the class is first initialized, and the strings
/// are kept afterwards. Positions with no name hold string.Empty. Both tables leave positions 0–31
/// and 127–160 empty, but they differ in length and in which other positions are filled. Callers
/// reach the arrays only through the two getters.
/// </summary>
internal static class GlyphNameTables
{
    /// <summary>
    /// The standard table has 252 entries, so its valid positions are 0–251. Positions 32–126 are
    /// all named. From 161 onward, names are interleaved with empties, for example at 176, 181,
    /// 190, 192, 201, 204, 209–224 and 226. Positions 32, 44–46 and 58–59 use the same resource
    /// keys as AlternateNames, so they yield the same text in both tables.
    /// </summary>
    private static readonly string[] StandardNames =
    {
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        ResourceStrings2.GetString(-923455288), ResourceStrings2.GetString(-923455268), ResourceStrings2.GetString(-923455313), ResourceStrings2.GetString(-923455312),
        ResourceStrings2.GetString(-923455345), ResourceStrings2.GetString(-923455342), ResourceStrings2.GetString(-923455388), ResourceStrings2.GetString(-923454668),
        ResourceStrings2.GetString(-923455422), ResourceStrings2.GetString(-923455406), ResourceStrings2.GetString(-923455455), ResourceStrings2.GetString(-923455438),
        ResourceStrings2.GetString(-923455481), ResourceStrings2.GetString(-923455477), ResourceStrings2.GetString(-923455458), ResourceStrings2.GetString(-923455007),
        ResourceStrings2.GetString(-923454987), ResourceStrings2.GetString(-923454982), ResourceStrings2.GetString(-923455040), ResourceStrings2.GetString(-923455018),
        ResourceStrings2.GetString(-923455014), ResourceStrings2.GetString(-923455057), ResourceStrings2.GetString(-923455052), ResourceStrings2.GetString(-923455046),
        ResourceStrings2.GetString(-923455090), ResourceStrings2.GetString(-923455086), ResourceStrings2.GetString(-923455129), ResourceStrings2.GetString(-923455125),
        ResourceStrings2.GetString(-923455109), ResourceStrings2.GetString(-923455168), ResourceStrings2.GetString(-923455148), ResourceStrings2.GetString(-923455194),
        ResourceStrings2.GetString(-923300957), ResourceStrings2.GetString(-923306869), ResourceStrings2.GetString(-923277291), ResourceStrings2.GetString(-923301322),
        ResourceStrings2.GetString(-923455177), ResourceStrings2.GetString(-923320014), ResourceStrings2.GetString(-923330711), ResourceStrings2.GetString(-923316585),
        ResourceStrings2.GetString(-923394467), ResourceStrings2.GetString(-923331013), ResourceStrings2.GetString(-923455169), ResourceStrings2.GetString(-923455225),
        ResourceStrings2.GetString(-923300909), ResourceStrings2.GetString(-923394475), ResourceStrings2.GetString(-923338889), ResourceStrings2.GetString(-923455217),
        ResourceStrings2.GetString(-923398659), ResourceStrings2.GetString(-923455209), ResourceStrings2.GetString(-923455201), ResourceStrings2.GetString(-923454745),
        ResourceStrings2.GetString(-923324919), ResourceStrings2.GetString(-923454737), ResourceStrings2.GetString(-923394515), ResourceStrings2.GetString(-923454729),
        ResourceStrings2.GetString(-923316904), ResourceStrings2.GetString(-923454721), ResourceStrings2.GetString(-923394491), ResourceStrings2.GetString(-923454777),
        ResourceStrings2.GetString(-923454763), ResourceStrings2.GetString(-923454811), ResourceStrings2.GetString(-923454798), ResourceStrings2.GetString(-923454848),
        ResourceStrings2.GetString(-923454684), ResourceStrings2.GetString(-923394499), ResourceStrings2.GetString(-923392289), ResourceStrings2.GetString(-923349898),
        ResourceStrings2.GetString(-923349890), ResourceStrings2.GetString(-923454877), ResourceStrings2.GetString(-923399063), ResourceStrings2.GetString(-923336163),
        ResourceStrings2.GetString(-923394523), ResourceStrings2.GetString(-923305516), ResourceStrings2.GetString(-923454869), ResourceStrings2.GetString(-923332529),
        ResourceStrings2.GetString(-923305508), ResourceStrings2.GetString(-923292522), ResourceStrings2.GetString(-923454861), ResourceStrings2.GetString(-923459616),
        ResourceStrings2.GetString(-923300901), ResourceStrings2.GetString(-923454853), ResourceStrings2.GetString(-923392297), ResourceStrings2.GetString(-923338919),
        ResourceStrings2.GetString(-923305564), ResourceStrings2.GetString(-923454909), ResourceStrings2.GetString(-923394507), ResourceStrings2.GetString(-923454901),
        ResourceStrings2.GetString(-923320733), ResourceStrings2.GetString(-923301314), ResourceStrings2.GetString(-923394483), ResourceStrings2.GetString(-923454893),
        ResourceStrings2.GetString(-923454941), ResourceStrings2.GetString(-923454935), ResourceStrings2.GetString(-923454920),
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty,
        ResourceStrings2.GetString(-923454361), ResourceStrings2.GetString(-923454346), ResourceStrings2.GetString(-923454341), ResourceStrings2.GetString(-923448433),
        ResourceStrings2.GetString(-923454371), ResourceStrings2.GetString(-923454470), ResourceStrings2.GetString(-923454413), ResourceStrings2.GetString(-923454388),
        ResourceStrings2.GetString(-923455372), ResourceStrings2.GetString(-923454717), ResourceStrings2.GetString(-923453980), ResourceStrings2.GetString(-923454594),
        ResourceStrings2.GetString(-923454295), ResourceStrings2.GetString(-923457230), ResourceStrings2.GetString(-923448392), string.Empty,
        ResourceStrings2.GetString(-923454228), ResourceStrings2.GetString(-923454549), ResourceStrings2.GetString(-923454530), ResourceStrings2.GetString(-923454135),
        string.Empty, ResourceStrings2.GetString(-923454087), ResourceStrings2.GetString(-923454953), ResourceStrings2.GetString(-923454481),
        ResourceStrings2.GetString(-923454515), ResourceStrings2.GetString(-923454704), ResourceStrings2.GetString(-923454191), ResourceStrings2.GetString(-923454502),
        ResourceStrings2.GetString(-923454563), string.Empty, ResourceStrings2.GetString(-923453735), string.Empty,
        ResourceStrings2.GetString(-923454817), ResourceStrings2.GetString(-923454098), ResourceStrings2.GetString(-923454578), ResourceStrings2.GetString(-923454270),
        ResourceStrings2.GetString(-923453986), ResourceStrings2.GetString(-923448631), ResourceStrings2.GetString(-923448789), ResourceStrings2.GetString(-923454459),
        string.Empty, ResourceStrings2.GetString(-923447559), ResourceStrings2.GetString(-923454172), string.Empty,
        ResourceStrings2.GetString(-923448531), ResourceStrings2.GetString(-923447884), ResourceStrings2.GetString(-923448653), ResourceStrings2.GetString(-923454209),
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        ResourceStrings2.GetString(-923453887), string.Empty, ResourceStrings2.GetString(-923454442), string.Empty,
        string.Empty, string.Empty, string.Empty, ResourceStrings2.GetString(-923448285),
        ResourceStrings2.GetString(-923453630), ResourceStrings2.GetString(-923454646), ResourceStrings2.GetString(-923454204), string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty,
        ResourceStrings2.GetString(-923449206), string.Empty, string.Empty, string.Empty,
        ResourceStrings2.GetString(-923448773), string.Empty, string.Empty, ResourceStrings2.GetString(-923448266),
        ResourceStrings2.GetString(-923448947), ResourceStrings2.GetString(-923457061), ResourceStrings2.GetString(-923449120)
    };

    /// <summary>
    /// The alternate table has 256 entries, covering positions 0–255, four more than StandardNames.
    /// In 32–126 it leaves gaps at 35, 64, 70–72, 74, 75, 80, 81, 85 and 92, and 200–255 are all
    /// named. Some keys sit at other positions than in StandardNames: position 47 here uses the key
    /// at standard position 164, and 87–88 use the keys at standard 174–175.
    /// </summary>
    private static readonly string[] AlternateNames =
    {
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        ResourceStrings2.GetString(-923455288), ResourceStrings2.GetString(-923530121), ResourceStrings2.GetString(-923530171), string.Empty,
        ResourceStrings2.GetString(-923530147), ResourceStrings2.GetString(-923530200), ResourceStrings2.GetString(-923530237), ResourceStrings2.GetString(-923530210),
        ResourceStrings2.GetString(-923529747), ResourceStrings2.GetString(-923529787), ResourceStrings2.GetString(-923529764), ResourceStrings2.GetString(-923529801),
        ResourceStrings2.GetString(-923455481), ResourceStrings2.GetString(-923455477), ResourceStrings2.GetString(-923455458), ResourceStrings2.GetString(-923448433),
        ResourceStrings2.GetString(-923529854), ResourceStrings2.GetString(-923529825), ResourceStrings2.GetString(-923529875), ResourceStrings2.GetString(-923529861),
        ResourceStrings2.GetString(-923529897), ResourceStrings2.GetString(-923529948), ResourceStrings2.GetString(-923529935), ResourceStrings2.GetString(-923529969),
        ResourceStrings2.GetString(-923529957), ResourceStrings2.GetString(-923529481), ResourceStrings2.GetString(-923455129), ResourceStrings2.GetString(-923455125),
        ResourceStrings2.GetString(-923529532), ResourceStrings2.GetString(-923529520), ResourceStrings2.GetString(-923529546), ResourceStrings2.GetString(-923529599),
        string.Empty, ResourceStrings2.GetString(-923529571), ResourceStrings2.GetString(-923529619), ResourceStrings2.GetString(-923529603),
        ResourceStrings2.GetString(-923529654), ResourceStrings2.GetString(-923529638), string.Empty, string.Empty,
        string.Empty, ResourceStrings2.GetString(-923529686), string.Empty, string.Empty, ResourceStrings2.GetString(-923529670),
        ResourceStrings2.GetString(-923529718), ResourceStrings2.GetString(-923529702), ResourceStrings2.GetString(-923529238), string.Empty,
        string.Empty, ResourceStrings2.GetString(-923529222), ResourceStrings2.GetString(-923529270), ResourceStrings2.GetString(-923529254),
        string.Empty, ResourceStrings2.GetString(-923529302), ResourceStrings2.GetString(-923457230), ResourceStrings2.GetString(-923448392),
        ResourceStrings2.GetString(-923529295), ResourceStrings2.GetString(-923529337), ResourceStrings2.GetString(-923529331), string.Empty,
        ResourceStrings2.GetString(-923529371), ResourceStrings2.GetString(-923529348), ResourceStrings2.GetString(-923529386), ResourceStrings2.GetString(-923529439),
        ResourceStrings2.GetString(-923529424), ResourceStrings2.GetString(-923529469), ResourceStrings2.GetString(-923529450), ResourceStrings2.GetString(-923529447),
        ResourceStrings2.GetString(-923533076), ResourceStrings2.GetString(-923533057), ResourceStrings2.GetString(-923533118), ResourceStrings2.GetString(-923533099),
        ResourceStrings2.GetString(-923533096), ResourceStrings2.GetString(-923533141), ResourceStrings2.GetString(-923533122), ResourceStrings2.GetString(-923533183),
        ResourceStrings2.GetString(-923533164), ResourceStrings2.GetString(-923533209), ResourceStrings2.GetString(-923533206), ResourceStrings2.GetString(-923533187),
        ResourceStrings2.GetString(-923533248), ResourceStrings2.GetString(-923533229), ResourceStrings2.GetString(-923533274), ResourceStrings2.GetString(-923533271),
        ResourceStrings2.GetString(-923533252), ResourceStrings2.GetString(-923533297), ResourceStrings2.GetString(-923533294), ResourceStrings2.GetString(-923532827),
        ResourceStrings2.GetString(-923532824), ResourceStrings2.GetString(-923532805), ResourceStrings2.GetString(-923532850), ResourceStrings2.GetString(-923532838),
        ResourceStrings2.GetString(-923532886), ResourceStrings2.GetString(-923532867),
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty,
        ResourceStrings2.GetString(-923532916), ResourceStrings2.GetString(-923532954), ResourceStrings2.GetString(-923532941), string.Empty,
        string.Empty, ResourceStrings2.GetString(-923532991), ResourceStrings2.GetString(-923532961), ResourceStrings2.GetString(-923533011),
        ResourceStrings2.GetString(-923532999), ResourceStrings2.GetString(-923533048), string.Empty, ResourceStrings2.GetString(-923532569),
        string.Empty, string.Empty, ResourceStrings2.GetString(-923532558), string.Empty,
        string.Empty, ResourceStrings2.GetString(-923532608), ResourceStrings2.GetString(-923532577), string.Empty,
        string.Empty, ResourceStrings2.GetString(-923532630), ResourceStrings2.GetString(-923532616), ResourceStrings2.GetString(-923532664),
        string.Empty, string.Empty, string.Empty, ResourceStrings2.GetString(-923453716),
        ResourceStrings2.GetString(-923453701), ResourceStrings2.GetString(-923453747), ResourceStrings2.GetString(-923532699), ResourceStrings2.GetString(-923532675),
        ResourceStrings2.GetString(-923532723), ResourceStrings2.GetString(-923532710), ResourceStrings2.GetString(-923532760), ResourceStrings2.GetString(-923532795),
        ResourceStrings2.GetString(-923532778), string.Empty, string.Empty, ResourceStrings2.GetString(-923532314),
        ResourceStrings2.GetString(-923454154), ResourceStrings2.GetString(-923454076), ResourceStrings2.GetString(-923454062), ResourceStrings2.GetString(-923532301),
        ResourceStrings2.GetString(-923532352), ResourceStrings2.GetString(-923532323), ResourceStrings2.GetString(-923532373), ResourceStrings2.GetString(-923532409),
        ResourceStrings2.GetString(-923532397), ResourceStrings2.GetString(-923532448), ResourceStrings2.GetString(-923532419), ResourceStrings2.GetString(-923532469),
        ResourceStrings2.GetString(-923532455), ResourceStrings2.GetString(-923532491), ResourceStrings2.GetString(-923532542), ResourceStrings2.GetString(-923532513),
        ResourceStrings2.GetString(-923532051), ResourceStrings2.GetString(-923532039), ResourceStrings2.GetString(-923532075), ResourceStrings2.GetString(-923532126),
        ResourceStrings2.GetString(-923532097), ResourceStrings2.GetString(-923532150), ResourceStrings2.GetString(-923532187), ResourceStrings2.GetString(-923532175),
        ResourceStrings2.GetString(-923532209), ResourceStrings2.GetString(-923532195), ResourceStrings2.GetString(-923532234), ResourceStrings2.GetString(-923532284),
        ResourceStrings2.GetString(-923532257), ResourceStrings2.GetString(-923531794), ResourceStrings2.GetString(-923531792), ResourceStrings2.GetString(-923531828),
        ResourceStrings2.GetString(-923531814), ResourceStrings2.GetString(-923531864), ResourceStrings2.GetString(-923531903), ResourceStrings2.GetString(-923531876),
        ResourceStrings2.GetString(-923531926), ResourceStrings2.GetString(-923531912), ResourceStrings2.GetString(-923531951), ResourceStrings2.GetString(-923531988),
        ResourceStrings2.GetString(-923531971), ResourceStrings2.GetString(-923532021), ResourceStrings2.GetString(-923532007), ResourceStrings2.GetString(-923531529),
        ResourceStrings2.GetString(-923531584), ResourceStrings2.GetString(-923531554), ResourceStrings2.GetString(-923531607), ResourceStrings2.GetString(-923531589),
        ResourceStrings2.GetString(-923531639), ResourceStrings2.GetString(-923531673), ResourceStrings2.GetString(-923531659), ResourceStrings2.GetString(-923531698),
        ResourceStrings2.GetString(-923531687), ResourceStrings2.GetString(-923531721), ResourceStrings2.GetString(-923531770)
    };

    /// <summary>
    /// Returns the shared array itself, not a copy, so writing to an element changes it for every
    /// later caller.
    /// </summary>
    public static string[] GetStandardNames()
    {
        return StandardNames;
    }

    /// <summary>
    /// Like GetStandardNames, returns the shared array, so element writes affect all callers.
    /// </summary>
    public static string[] GetAlternateNames()
    {
        return AlternateNames;
    }
}
