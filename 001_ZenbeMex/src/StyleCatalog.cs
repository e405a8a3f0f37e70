/// <summary>
/// Declares a fixed tree of resource keys, each made by calling CreateChild on its parent with a
/// string from StringTable2. In this catalog RootStyle's only child is ChildStyleA. ChildStyleB, C,
/// D and E hang off ChildStyleA, and every Group B, C and D key hangs off ChildStyleB. Static
/// initializers run in the order they are written, so each parent field must stay declared above
/// its children. Otherwise a child's initializer would run before its parent is set.
/// </summary>
internal sealed class StyleCatalog
{
    public StyleCatalog()
    {
    }

    public static readonly ResourceKey2 RootStyle = new ResourceKey2(StringTable2.Lookup(-2077942155));

    public static readonly ResourceKey2 ChildStyleA =
      RootStyle.CreateChild(StringTable2.Lookup(-2076898735));

    public static readonly ResourceKey2 ChildStyleB =
      ChildStyleA.CreateChild(StringTable2.Lookup(-2076898735));

    public static readonly ResourceKey2 ChildStyleC =
      ChildStyleA.CreateChild(StringTable2.Lookup(-2076934533));

    public static readonly ResourceKey2 ChildStyleD =
      ChildStyleA.CreateChild(StringTable2.Lookup(-2076847721));

    public static readonly ResourceKey2 ChildStyleE =
      ChildStyleA.CreateChild(StringTable2.Lookup(-2076898735));

    public static readonly ResourceKey2 GroupBStyleA =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076898735));

    public static readonly ResourceKey2 GroupBStyleB =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076934533));

    public static readonly ResourceKey2 GroupBStyleC =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076955947));

    public static readonly ResourceKey2 GroupBStyleD =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076955955));

    public static readonly ResourceKey2 GroupBStyleE =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076985968));

    public static readonly ResourceKey2 GroupBStyleF =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076779524));

    public static readonly ResourceKey2 GroupBStyleG =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076779135));

    public static readonly ResourceKey2 GroupBStyleH =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076985976));

    public static readonly ResourceKey2 GroupBStyleI =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076985984));

    public static readonly ResourceKey2 GroupBStyleJ =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076986070));

    public static readonly ResourceKey2 GroupBStyleK =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076986024));

    public static readonly ResourceKey2 GroupBStyleL =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076986025));

    public static readonly ResourceKey2 GroupBStyleM =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076986034));

    public static readonly ResourceKey2 GroupBStyleN =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076986043));

    public static readonly ResourceKey2 GroupBStyleO =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076985988));

    public static readonly ResourceKey2 GroupCStyleA =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077908454));

    public static readonly ResourceKey2 GroupCStyleB =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076661971));

    public static readonly ResourceKey2 GroupCStyleC =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077908463));

    public static readonly ResourceKey2 GroupCStyleD =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077908398));

    public static readonly ResourceKey2 GroupCStyleE =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077908407));

    public static readonly ResourceKey2 GroupCStyleF =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077908416));

    public static readonly ResourceKey2 GroupCStyleG =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077908353));

    public static readonly ResourceKey2 GroupCStyleH =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077908362));

    public static readonly ResourceKey2 GroupCStyleI =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077908371));

    public static readonly ResourceKey2 GroupDStyleA =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077942191));

    public static readonly ResourceKey2 GroupDStyleB =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077942200));

    public static readonly ResourceKey2 GroupDStyleC =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077942201));

    public static readonly ResourceKey2 GroupDStyleD =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077942146));

    public static readonly ResourceKey2 GroupDStyleE =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077942247));

    public static readonly ResourceKey2 GroupDStyleF =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077942256));

    public static readonly ResourceKey2 GroupDStyleG =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077942257));

    public static readonly ResourceKey2 GroupDStyleH =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2077942266));

    public static readonly ResourceKey2 GroupDStyleI =
      ChildStyleB.CreateChild(StringTable2.Lookup(-2076669632));
}
