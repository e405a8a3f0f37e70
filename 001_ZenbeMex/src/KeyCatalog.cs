/// <summary>
/// Builds a fixed set of resource keys once, when the class is first used, and exposes them as
/// read-only static fields. Each key built here takes its name from StringTable2.Lookup with an
/// integer id. Two parent keys each get five children through CreateChild; the other keys are
/// either standalone or read directly from KeySource. C# runs these static initializers in the
/// order they are written, so a field may depend only on fields above it.
/// </summary>
internal static class KeyCatalog
{
    /// <summary>
    /// Parent of the five GroupA children below. It must stay above them, because a child
    /// initialized first would call CreateChild on a field that is still null.
    /// </summary>
    public static readonly ResourceKey2 GroupAKey = new ResourceKey2(StringTable2.Lookup(-2077793503));
    /// <summary>
    /// These five child lookup ids appear again, unchanged, under GroupBKey, so the children of
    /// both groups are created from the same ids and differ only in which parent created them.
    /// </summary>
    public static readonly ResourceKey2 GroupAKeyOne = GroupAKey.CreateChild(StringTable2.Lookup(-2076898735));
    public static readonly ResourceKey2 GroupAKeyTwo = GroupAKey.CreateChild(StringTable2.Lookup(-2076934533));
    public static readonly ResourceKey2 GroupAKeyThree = GroupAKey.CreateChild(StringTable2.Lookup(-2076955947));
    public static readonly ResourceKey2 GroupAKeyFour = GroupAKey.CreateChild(StringTable2.Lookup(-2076955955));
    public static readonly ResourceKey2 GroupAKeyFive = GroupAKey.CreateChild(StringTable2.Lookup(-2076985968));
    /// <summary>
    /// Built the same way as GroupAKey but from a different lookup id, and the same ordering rule
    /// applies to its children.
    /// </summary>
    public static readonly ResourceKey2 GroupBKey = new ResourceKey2(StringTable2.Lookup(-2077793466));
    public static readonly ResourceKey2 GroupBKeyOne = GroupBKey.CreateChild(StringTable2.Lookup(-2076898735));
    public static readonly ResourceKey2 GroupBKeyTwo = GroupBKey.CreateChild(StringTable2.Lookup(-2076934533));
    public static readonly ResourceKey2 GroupBKeyThree = GroupBKey.CreateChild(StringTable2.Lookup(-2076955947));
    public static readonly ResourceKey2 GroupBKeyFour = GroupBKey.CreateChild(StringTable2.Lookup(-2076955955));
    public static readonly ResourceKey2 GroupBKeyFive = GroupBKey.CreateChild(StringTable2.Lookup(-2076985968));
    /// <summary>
    /// These keys have no parent and depend on no other field here, so their position only sets the
    /// order of the Lookup calls.
    /// </summary>
    public static readonly ResourceKey2 StandaloneKeyOne = new ResourceKey2(StringTable2.Lookup(-2077793433));
    public static readonly ResourceKey2 StandaloneKeyTwo = new ResourceKey2(StringTable2.Lookup(-2077793402));
    public static readonly ResourceKey2 StandaloneKeyThree = new ResourceKey2(StringTable2.Lookup(-2077793371));
    public static readonly ResourceKey2 StandaloneKeyFour = new ResourceKey2(StringTable2.Lookup(-2077793286));
    public static readonly ResourceKey2 StandaloneKeyFive = new ResourceKey2(StringTable2.Lookup(-2077793761));
    /// <summary>
    /// Reading a KeySource field first runs KeySource's static initialization if it has not already
    /// run. These fields take whatever values KeySource holds at that moment.
    /// </summary>
    public static readonly ResourceKey2 ImportedKey01 = KeySource.SourceKey01;
    public static readonly ResourceKey2 ImportedKey02 = KeySource.SourceKey02;
    public static readonly ResourceKey2 ImportedKey03 = KeySource.SourceKey03;
    public static readonly ResourceKey2 ImportedKey04 = KeySource.SourceKey04;
    /// <summary>
    /// From here the numbers no longer line up. ImportedKey05 reads SourceKey26, and ImportedKey06
    /// through ImportedKey26 read SourceKey05 through SourceKey25, so match keys by field name
    /// rather than by number.
    /// </summary>
    public static readonly ResourceKey2 ImportedKey05 = KeySource.SourceKey26;
    public static readonly ResourceKey2 ImportedKey06 = KeySource.SourceKey05;
    public static readonly ResourceKey2 ImportedKey07 = KeySource.SourceKey06;
    public static readonly ResourceKey2 ImportedKey08 = KeySource.SourceKey07;
    public static readonly ResourceKey2 ImportedKey09 = KeySource.SourceKey08;
    public static readonly ResourceKey2 ImportedKey10 = KeySource.SourceKey09;
    public static readonly ResourceKey2 ImportedKey11 = KeySource.SourceKey10;
    public static readonly ResourceKey2 ImportedKey12 = KeySource.SourceKey11;
    public static readonly ResourceKey2 ImportedKey13 = KeySource.SourceKey12;
    public static readonly ResourceKey2 ImportedKey14 = KeySource.SourceKey13;
    public static readonly ResourceKey2 ImportedKey15 = KeySource.SourceKey14;
    public static readonly ResourceKey2 ImportedKey16 = KeySource.SourceKey15;
    public static readonly ResourceKey2 ImportedKey17 = KeySource.SourceKey16;
    public static readonly ResourceKey2 ImportedKey18 = KeySource.SourceKey17;
    public static readonly ResourceKey2 ImportedKey19 = KeySource.SourceKey18;
    public static readonly ResourceKey2 ImportedKey20 = KeySource.SourceKey19;
    public static readonly ResourceKey2 ImportedKey21 = KeySource.SourceKey20;
    public static readonly ResourceKey2 ImportedKey22 = KeySource.SourceKey21;
    public static readonly ResourceKey2 ImportedKey23 = KeySource.SourceKey22;
    public static readonly ResourceKey2 ImportedKey24 = KeySource.SourceKey23;
    public static readonly ResourceKey2 ImportedKey25 = KeySource.SourceKey24;
    public static readonly ResourceKey2 ImportedKey26 = KeySource.SourceKey25;
    /// <summary>
    /// Standalone keys like those above, built after the imported block. None of their lookup ids
    /// repeats an id used earlier in this class.
    /// </summary>
    public static readonly ResourceKey2 LateKey01 = new ResourceKey2(StringTable2.Lookup(-2077793732));
    public static readonly ResourceKey2 LateKey02 = new ResourceKey2(StringTable2.Lookup(-2077793709));
    public static readonly ResourceKey2 LateKey03 = new ResourceKey2(StringTable2.Lookup(-2077793678));
    public static readonly ResourceKey2 LateKey04 = new ResourceKey2(StringTable2.Lookup(-2077793647));
    public static readonly ResourceKey2 LateKey05 = new ResourceKey2(StringTable2.Lookup(-2077793616));
    public static readonly ResourceKey2 LateKey06 = new ResourceKey2(StringTable2.Lookup(-2077793577));
    public static readonly ResourceKey2 LateKey07 = new ResourceKey2(StringTable2.Lookup(-2077793546));
    public static readonly ResourceKey2 LateKey08 = new ResourceKey2(StringTable2.Lookup(-2077793003));
    public static readonly ResourceKey2 LateKey09 = new ResourceKey2(StringTable2.Lookup(-2077792972));
    public static readonly ResourceKey2 LateKey10 = new ResourceKey2(StringTable2.Lookup(-2077792949));
}
