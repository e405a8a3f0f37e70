/// <summary>
/// Holds a fixed tree of object identifiers as static fields. Each field passes its parent
/// concatenated with a dotted arc suffix to the ObjectIdentifier constructor. Static field
/// initializers run in textual order, so each parent must be declared above the fields built from
/// it, or those fields would read it as null.
/// </summary>
internal sealed class ObjectIdentifiers4
{
    /// <summary>
    /// Root arc, which every other identifier here extends, either directly or through an
    /// intermediate field.
    /// </summary>
    public static readonly ObjectIdentifier Base = new ObjectIdentifier("1.3.36.3");

    /// <summary>
    /// Three siblings directly under Base, sharing the arc prefix 2.
    /// </summary>
    public static readonly ObjectIdentifier BaseTwoOne = new ObjectIdentifier(Base + ".2.1");
    public static readonly ObjectIdentifier BaseTwoTwo = new ObjectIdentifier(Base + ".2.2");
    public static readonly ObjectIdentifier BaseTwoThree = new ObjectIdentifier(Base + ".2.3");

    /// <summary>
    /// Arc 3.1 under Base, used as the parent of the next three fields.
    /// </summary>
    public static readonly ObjectIdentifier BaseThreeOne = new ObjectIdentifier(Base + ".3.1");
    public static readonly ObjectIdentifier BaseThreeOneTwo = new ObjectIdentifier(BaseThreeOne + ".2");
    public static readonly ObjectIdentifier BaseThreeOneThree = new ObjectIdentifier(BaseThreeOne + ".3");
    public static readonly ObjectIdentifier BaseThreeOneFour = new ObjectIdentifier(BaseThreeOne + ".4");

    /// <summary>
    /// Arc 3.2 under Base, parent of the two fields that follow.
    /// </summary>
    public static readonly ObjectIdentifier BaseThreeTwo = new ObjectIdentifier(Base + ".3.2");
    public static readonly ObjectIdentifier BaseThreeTwoOne = new ObjectIdentifier(BaseThreeTwo + ".1");
    public static readonly ObjectIdentifier BaseThreeTwoTwo = new ObjectIdentifier(BaseThreeTwo + ".2");

    /// <summary>
    /// Textually a child of BaseThreeTwo at arc 8, but built from Base with the full suffix instead
    /// of from that field.
    /// </summary>
    public static readonly ObjectIdentifier BaseThreeTwoEight = new ObjectIdentifier(Base + ".3.2.8");
    /// <summary>
    /// Intermediate arcs leading to the numbered leaves below.
    /// </summary>
    public static readonly ObjectIdentifier BaseThreeTwoEightOne = new ObjectIdentifier(BaseThreeTwoEight + ".1");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOne = new ObjectIdentifier(BaseThreeTwoEightOne + ".1");
    /// <summary>
    /// Leaves 1 through 14 under BaseThreeTwoEightOneOne; suffixes such as .10 through .14 are
    /// single arc values, not pairs of arcs.
    /// </summary>
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneOne = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".1");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneTwo = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".2");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneThree = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".3");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneFour = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".4");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneFive = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".5");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneSix = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".6");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneSeven = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".7");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneEight = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".8");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneNine = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".9");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneTen = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".10");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneEleven = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".11");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneTwelve = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".12");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneThirteen = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".13");
    public static readonly ObjectIdentifier BaseThreeTwoEightOneOneFourteen = new ObjectIdentifier(BaseThreeTwoEightOneOne + ".14");
}
