/// <summary>
/// Defines a fixed tree of object identifiers under the base arc 2.23.136. Each one is derived from
/// its parent with one more component string, and the field names spell out that path. Static
/// fields initialise in textual order, so a parent must stay declared above its children, or a
/// child would be derived from a null parent.
/// </summary>
abstract class OidDefinitions
{
    public static readonly ObjectIdentifier BaseOid = new ObjectIdentifier("2.23.136");

    public static readonly ObjectIdentifier NodeOne = BaseOid.__n37963eef5cdd919510316d26("1");
    public static readonly ObjectIdentifier NodeOneOne = NodeOne.__n37963eef5cdd919510316d26("1");
    public static readonly ObjectIdentifier NodeOneOneOne = NodeOneOne.__n37963eef5cdd919510316d26("1");
    public static readonly ObjectIdentifier NodeOneOneTwo = NodeOneOne.__n37963eef5cdd919510316d26("2");
    public static readonly ObjectIdentifier NodeOneOneThree = NodeOneOne.__n37963eef5cdd919510316d26("3");
    public static readonly ObjectIdentifier NodeOneOneFour = NodeOneOne.__n37963eef5cdd919510316d26("4");
    public static readonly ObjectIdentifier NodeOneOneFive = NodeOneOne.__n37963eef5cdd919510316d26("5");
    public static readonly ObjectIdentifier NodeOneOneSix = NodeOneOne.__n37963eef5cdd919510316d26("6");

    public static readonly ObjectIdentifier NodeOneOneSixOne = NodeOneOneSix.__n37963eef5cdd919510316d26("1");
}
