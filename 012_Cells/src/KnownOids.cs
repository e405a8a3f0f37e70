/*
 * Holds a fixed set of ObjectIdentifier constants built from pooled strings when the type loads.
 * Some are created directly and some are derived with Branch from a parent. NameOid and the two
 * NameSuffix values are made by joining a base string and a suffix before parsing. Static field
 * initializers run in the order they are written, so each parent must stay above the fields that
 * branch from it. Moving a parent below its children would make Branch run on a null field.
 */
using System.Linq;
using System.Windows.Forms;

internal abstract class KnownOids
{
    public static readonly ObjectIdentifier RootOid = new ObjectIdentifier(StringPool.Lookup(-188347341));
    /// <summary>
    /// FourthChildOne reuses the same pooled suffix key, giving the matching child under a
    /// different parent.
    /// </summary>
    public static readonly ObjectIdentifier RootChildOne = RootOid.Branch(StringPool.Lookup(-187720485));
    public static readonly ObjectIdentifier RootChildTwo = RootOid.Branch(StringPool.Lookup(-187711090));
    public static readonly ObjectIdentifier RootChildThree = RootOid.Branch(StringPool.Lookup(-187771430));
    public static readonly ObjectIdentifier RootChildFour = RootOid.Branch(StringPool.Lookup(-187771486));
    public static readonly ObjectIdentifier RootChildFive = RootOid.Branch(StringPool.Lookup(-187771470));
    public static readonly ObjectIdentifier RootChildSix = RootOid.Branch(StringPool.Lookup(-187769118));
    public static readonly ObjectIdentifier RootChildSeven = RootOid.Branch(StringPool.Lookup(-187769147));
    public static readonly ObjectIdentifier RootChildEight = RootOid.Branch(StringPool.Lookup(-187944129));
    public static readonly ObjectIdentifier SecondOid = new ObjectIdentifier(StringPool.Lookup(-188347371));
    public static readonly ObjectIdentifier SecondChildOne = SecondOid.Branch(StringPool.Lookup(-188347153));
    public static readonly ObjectIdentifier SecondChildTwo = SecondOid.Branch(StringPool.Lookup(-188347151));
    public static readonly ObjectIdentifier SecondChildThree = SecondOid.Branch(StringPool.Lookup(-188347141));
    public static readonly ObjectIdentifier SecondChildFour = SecondOid.Branch(StringPool.Lookup(-188347188));
    public static readonly ObjectIdentifier SecondChildFive = SecondOid.Branch(StringPool.Lookup(-188347183));
    public static readonly ObjectIdentifier SecondChildSix = SecondOid.Branch(StringPool.Lookup(-188347174));
    /// <summary>
    /// NameBase and NameSuffixBase must stay above the identifiers that join them. A null base
    /// would not throw, because joining null with the suffix just yields the suffix, which would
    /// silently build a different identifier.
    /// </summary>
    public static readonly string NameBase = StringPool.Lookup(-188347220);
    public static readonly ObjectIdentifier NameOid = new ObjectIdentifier(NameBase + StringPool.Lookup(-188347260));
    public static readonly string NameSuffixBase = StringPool.Lookup(-188347243);
    public static readonly ObjectIdentifier NameSuffixOne = new ObjectIdentifier(NameSuffixBase + StringPool.Lookup(-188346526));
    public static readonly ObjectIdentifier NameSuffixTwo = new ObjectIdentifier(NameSuffixBase + StringPool.Lookup(-188346506));
    public static readonly ObjectIdentifier ThirdOid = new ObjectIdentifier(StringPool.Lookup(-188346555));
    public static readonly ObjectIdentifier FourthOid = new ObjectIdentifier(StringPool.Lookup(-188346533));
    public static readonly ObjectIdentifier FourthChildOne = FourthOid.Branch(StringPool.Lookup(-187720485));
    /// <summary>
    /// The FourthGrand values branch from FourthChildOne rather than FourthOid, so they sit two
    /// levels below FourthOid.
    /// </summary>
    public static readonly ObjectIdentifier FourthGrandOne = FourthChildOne.Branch(StringPool.Lookup(-187954566));
    public static readonly ObjectIdentifier FourthGrandTwo = FourthChildOne.Branch(StringPool.Lookup(-187954644));
    public static readonly ObjectIdentifier FourthGrandThree = FourthChildOne.Branch(StringPool.Lookup(-187954608));
    public static readonly ObjectIdentifier FourthGrandFour = FourthChildOne.Branch(StringPool.Lookup(-187852836));
    public static readonly ObjectIdentifier FifthOid = new ObjectIdentifier(StringPool.Lookup(-188346576));
    public static readonly ObjectIdentifier FifthChildOne = FifthOid.Branch(StringPool.Lookup(-187852890));
    public static readonly ObjectIdentifier FifthChildTwo = FifthOid.Branch(StringPool.Lookup(-188346604));
    public static readonly ObjectIdentifier FifthChildThree = FifthOid.Branch(StringPool.Lookup(-188346594));
    public static readonly ObjectIdentifier FifthChildFour = FifthOid.Branch(StringPool.Lookup(-188346397));
    public static readonly ObjectIdentifier FifthChildFive = FifthOid.Branch(StringPool.Lookup(-188222045));
    public static readonly ObjectIdentifier FifthChildSix = FifthOid.Branch(StringPool.Lookup(-188336988));
    public static readonly ObjectIdentifier FifthChildSeven = FifthOid.Branch(StringPool.Lookup(-188336976));
    public static readonly ObjectIdentifier FifthChildEight = FifthOid.Branch(StringPool.Lookup(-188336966));
    public static readonly ObjectIdentifier SixthOid = new ObjectIdentifier(StringPool.Lookup(-188346380));
}
