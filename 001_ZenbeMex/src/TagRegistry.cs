/// <summary>
/// Maps between text names and ItemKey2 tags in both directions, and decides how a Binding is built
/// for a tag. The static constructor fills three shared lookup tables once, before any static
/// member runs, and later calls only read them. TagOf turns a name into a key, accepting several
/// names per key in any letter case. NameOf turns a key back into one chosen name. CreateTagNode
/// uses the third table to decide whether a Binding also gets DefaultOptions2.Default. Names and
/// keys missing from the tables fall back to building or formatting an ItemKey2 directly rather
/// than failing.
/// </summary>
internal sealed class TagRegistry {
    /// <summary>
    /// Several names can point at one key here; for example, four separate entries all resolve to
    /// StyleKeys.StyleKey006.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, ItemKey2> namesToKeys;
    /// <summary>
    /// Holds exactly one chosen name per key, so NameOf gives a stable answer even though
    /// namesToKeys accepts several names for the same key.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<ItemKey2, string> keysToNames;
    /// <summary>
    /// Keys listed here get a Binding built without the DefaultOptions2.Default argument in
    /// CreateTagNode.
    /// </summary>
    private static readonly System.Collections.Generic.HashSet<ItemKey2> plainBindingKeys;
    static TagRegistry() {
        // The ordinal ignore-case comparer lets TagOf match a name in any letter case, but two
        // names differing only in case would collide on Add.
        namesToKeys = new System.Collections.Generic.Dictionary<string, ItemKey2>(System.StringComparer.OrdinalIgnoreCase);
        keysToNames = new System.Collections.Generic.Dictionary<ItemKey2, string>();
        plainBindingKeys = new System.Collections.Generic.HashSet<ItemKey2>();
        // Dictionary.Add throws on a repeated key, so a duplicate name here would make the static
        // constructor fail and every later use of the type would throw.
        namesToKeys.Add(StringTable.Get(1246152765), StyleKeys.StyleKey003);
        namesToKeys.Add(StringTable.Get(1246152730), StyleKeys.StyleKey003);
        namesToKeys.Add(StringTable.Get(1246152713), StyleKeys.StyleKey005);
        namesToKeys.Add(StringTable.Get(1246154742), StyleKeys.StyleKey005);
        namesToKeys.Add(StringTable.Get(1246154725), StyleKeys.StyleKey006);
        namesToKeys.Add(StringTable.Get(1246154689), StyleKeys.StyleKey006);
        namesToKeys.Add(StringTable.Get(1246154668), StyleKeys.StyleKey006);
        namesToKeys.Add(StringTable.Get(1246154642), StyleKeys.StyleKey006);
        namesToKeys.Add(StringTable.Get(1246154631), StyleKeys.StyleKey015);
        namesToKeys.Add(StringTable.Get(1246154593), StyleKeys.StyleKey015);
        namesToKeys.Add(StringTable.Get(1246154562), StyleKeys.StyleKey015);
        namesToKeys.Add(StringTable.Get(1246154550), StyleKeys.StyleKey015);
        namesToKeys.Add(StringTable.Get(1246154521), StyleKeys.StyleKey012);
        namesToKeys.Add(StringTable.Get(1246154491), StyleKeys.StyleKey012);
        namesToKeys.Add(StringTable.Get(1246154468), StyleKeys.StyleKey012);
        namesToKeys.Add(StringTable.Get(1246154440), StyleKeys.StyleKey012);
        namesToKeys.Add(StringTable.Get(1246154419), StyleKeys.StyleKey013);
        namesToKeys.Add(StringTable.Get(1246154397), StyleKeys.StyleKey013);
        namesToKeys.Add(StringTable.Get(1246154366), StyleKeys.StyleKey013);
        namesToKeys.Add(StringTable.Get(1246154338), StyleKeys.StyleKey013);
        namesToKeys.Add(StringTable.Get(1246154325), StyleKeys.StyleKey014);
        namesToKeys.Add(StringTable.Get(1246154295), StyleKeys.StyleKey014);
        namesToKeys.Add(StringTable.Get(1246154256), StyleKeys.StyleKey014);
        namesToKeys.Add(StringTable.Get(1246154244), StyleKeys.StyleKey014);
        namesToKeys.Add(StringTable.Get(1246154223), StyleKeys.StyleKey016);
        namesToKeys.Add(StringTable.Get(1246154188), StyleKeys.StyleKey016);
        namesToKeys.Add(StringTable.Get(1246154144), StyleKeys.StyleKey016);
        namesToKeys.Add(StringTable.Get(1246154127), StyleKeys.StyleKey016);
        namesToKeys.Add(StringTable.Get(1246154101), StyleKeys.StyleKey017);
        namesToKeys.Add(StringTable.Get(1246154058), StyleKeys.StyleKey017);
        namesToKeys.Add(StringTable.Get(1246154030), StyleKeys.StyleKey017);
        namesToKeys.Add(StringTable.Get(1246154005), StyleKeys.StyleKey017);
        namesToKeys.Add(StringTable.Get(1246151582), ObjectIdentifiers.SubCChildB);
        namesToKeys.Add(StringTable.Get(1246151549), ObjectIdentifiers.SubCChildB);
        namesToKeys.Add(StringTable.Get(1246151526), ObjectIdentifiers.SubCChildC);
        namesToKeys.Add(StringTable.Get(1246151493), ObjectIdentifiers.SubCChildC);
        namesToKeys.Add(StringTable.Get(1246151470), ObjectIdentifiers.SubCChildD);
        namesToKeys.Add(StringTable.Get(1246151437), ObjectIdentifiers.SubCChildD);
        namesToKeys.Add(StringTable.Get(1246151414), CoreTags.Tag6);
        namesToKeys.Add(StringTable.Get(1246151396), CoreTags.Tag6);
        namesToKeys.Add(StringTable.Get(1246151370), ColorModes.Mode1);
        namesToKeys.Add(StringTable.Get(1246151358), ColorModes.Mode2);
        namesToKeys.Add(StringTable.Get(1246151290), CoreTags.Tag1);
        namesToKeys.Add(StringTable.Get(1246151278), CoreTags.Tag1);
        namesToKeys.Add(StringTable.Get(1246151250), CoreTags.Tag2);
        namesToKeys.Add(StringTable.Get(1246151236), CoreTags.Tag3);
        namesToKeys.Add(StringTable.Get(1246151214), CoreTags.Tag4);
        namesToKeys.Add(StringTable.Get(1246151184), CoreTags.Tag5);
        namesToKeys.Add(StringTable.Get(1246150993), PropertyIdentifiers.SettingKey14);
        namesToKeys.Add(StringTable.Get(1246150974), PropertyIdentifiers.SettingKey14);
        // Each key is given the string id of one of its own namesToKeys entries, so
        // TagOf(NameOf(k)) returns k for the keys in this block. For example, StyleKey003 uses
        // 1246152730, the second of its two entries.
        keysToNames.Add(StyleKeys.StyleKey003, StringTable.Get(1246152730));
        keysToNames.Add(StyleKeys.StyleKey005, StringTable.Get(1246154742));
        keysToNames.Add(StyleKeys.StyleKey006, StringTable.Get(1246154668));
        keysToNames.Add(StyleKeys.StyleKey015, StringTable.Get(1246154562));
        keysToNames.Add(StyleKeys.StyleKey012, StringTable.Get(1246154468));
        keysToNames.Add(StyleKeys.StyleKey013, StringTable.Get(1246154366));
        keysToNames.Add(StyleKeys.StyleKey014, StringTable.Get(1246154256));
        keysToNames.Add(StyleKeys.StyleKey016, StringTable.Get(1246154144));
        keysToNames.Add(StyleKeys.StyleKey017, StringTable.Get(1246154030));
        keysToNames.Add(ObjectIdentifiers.SubCChildB, StringTable.Get(1246151549));
        keysToNames.Add(ObjectIdentifiers.SubCChildC, StringTable.Get(1246151493));
        keysToNames.Add(ObjectIdentifiers.SubCChildD, StringTable.Get(1246151437));
        keysToNames.Add(CoreTags.Tag6, StringTable.Get(1246151414));
        keysToNames.Add(ColorModes.Mode1, StringTable.Get(1246151370));
        keysToNames.Add(ColorModes.Mode2, StringTable.Get(1246151358));
        keysToNames.Add(CoreTags.Tag1, StringTable.Get(1246151290));
        keysToNames.Add(CoreTags.Tag2, StringTable.Get(1246151250));
        keysToNames.Add(CoreTags.Tag3, StringTable.Get(1246151236));
        keysToNames.Add(CoreTags.Tag4, StringTable.Get(1246151214));
        keysToNames.Add(CoreTags.Tag5, StringTable.Get(1246151184));
        keysToNames.Add(PropertyIdentifiers.SettingKey14, StringTable.Get(1246150993));
        // Alias keys reuse ids that already belong to other keys, so they do not survive a name
        // round trip. For example, NameOf(AliasTags.Alias1) uses the same id as StyleKey005, and
        // TagOf on that text gives back StyleKey005, not Alias1.
        keysToNames.Add(AliasTags.Alias1, StringTable.Get(1246154742));
        keysToNames.Add(AliasTags.Alias2, StringTable.Get(1246154668));
        keysToNames.Add(AliasTags.Alias3, StringTable.Get(1246151414));
        // Only the nine keys added here, including AliasTags.Alias3, get the plain Binding. All
        // StyleKeys, ObjectIdentifiers and PropertyIdentifiers keys do not.
        plainBindingKeys.Add(CoreTags.Tag1);
        plainBindingKeys.Add(CoreTags.Tag2);
        plainBindingKeys.Add(CoreTags.Tag3);
        plainBindingKeys.Add(CoreTags.Tag4);
        plainBindingKeys.Add(CoreTags.Tag5);
        plainBindingKeys.Add(CoreTags.Tag6);
        plainBindingKeys.Add(AliasTags.Alias3);
        plainBindingKeys.Add(ColorModes.Mode1);
        plainBindingKeys.Add(ColorModes.Mode2);
    }
    /// <summary>
    /// This constructor does nothing; every member of the class is static.
    /// </summary>
    public TagRegistry() {
    }
    /// <summary>
    /// Looks the name up in namesToKeys, ignoring case; an unknown name still produces a key built
    /// from the text itself, so this never reports "not found". A null name makes TryGetValue throw
    /// ArgumentNullException.
    /// </summary>
    internal static ItemKey2 TagOf(string name) {
        ItemKey2 result;
        if (namesToKeys.TryGetValue(name, out result)) {
            return result;
        }
        return new ItemKey2(name);
    }
    /// <summary>
    /// Returns the chosen name from keysToNames. Keys not registered there, such as a key made by
    /// the fallback in TagOf, are formatted by DottedValue instead.
    /// </summary>
    internal static string NameOf(ItemKey2 key) {
        string result;
        if (keysToNames.TryGetValue(key, out result)) {
            return result;
        }
        return key.DottedValue();
    }
    /// <summary>
    /// A key in plainBindingKeys, for example CoreTags.Tag1, gets the one-argument Binding. Any
    /// other key, registered or not, such as StyleKeys.StyleKey003 or a fallback key from TagOf, is
    /// also given DefaultOptions2.Default.
    /// </summary>
    internal static Binding CreateTagNode(ItemKey2 key) {
        if (plainBindingKeys.Contains(key)) {
            return new Binding(key);
        }
        return new Binding(key, (DocumentHandleBase)DefaultOptions2.Default);
    }
}
