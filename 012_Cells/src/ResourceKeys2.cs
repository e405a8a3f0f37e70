/// <summary>
/// Declares a root ObjectIdentifier and six identifiers branched from it, each branch built from a
/// pooled string. RootKey must stay declared first, because static fields initialize in textual
/// order and the branch fields call Branch on it.
/// </summary>
internal abstract class ResourceKeys2
{
  public static readonly ObjectIdentifier RootKey = new ObjectIdentifier(StringPool.Lookup(-188346895));
  public static readonly ObjectIdentifier BranchKey1 = ResourceKeys2.RootKey.Branch(StringPool.Lookup(-188346929));
  public static readonly ObjectIdentifier CountKey = ResourceKeys2.RootKey.Branch(StringPool.Lookup(-188346928));
  public static readonly ObjectIdentifier BranchKey3 = ResourceKeys2.RootKey.Branch(StringPool.Lookup(-188346971));
  public static readonly ObjectIdentifier BranchKey4 = ResourceKeys2.RootKey.Branch(StringPool.Lookup(-188346962));
  public static readonly ObjectIdentifier BranchKey5 = ResourceKeys2.RootKey.Branch(StringPool.Lookup(-188346957));
  public static readonly ObjectIdentifier BranchKey6 = ResourceKeys2.RootKey.Branch(StringPool.Lookup(-188347004));
}
