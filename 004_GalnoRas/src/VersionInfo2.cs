/// <summary>
/// Holds a base object identifier and four revisions formed by appending .1 through .4 to its
/// string form. Textual field order ensures BaseVersion is initialised before the revisions read
/// it.
/// </summary>
internal abstract class VersionInfo2
{
    public static readonly ObjectIdentifier BaseVersion = new ObjectIdentifier("0.4.0.1862.1");
    public static readonly ObjectIdentifier FirstRevision = new ObjectIdentifier(((object) VersionInfo2.BaseVersion).ToString() + ".1");
    public static readonly ObjectIdentifier SecondRevision = new ObjectIdentifier(((object) VersionInfo2.BaseVersion).ToString() + ".2");
    public static readonly ObjectIdentifier ThirdRevision = new ObjectIdentifier(((object) VersionInfo2.BaseVersion).ToString() + ".3");
    public static readonly ObjectIdentifier FourthRevision = new ObjectIdentifier(((object) VersionInfo2.BaseVersion).ToString() + ".4");
}
