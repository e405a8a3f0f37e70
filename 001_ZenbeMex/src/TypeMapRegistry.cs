/*
 * Keeps process-wide lookup tables for item keys, all filled once by the static constructor. These
 * are aliases from one key to another, names matched to keys without regard to case, and prebuilt
 * Binding objects for a set of keys. ResolveSpec returns the stored Binding for a key or a new
 * one. ParsePath turns a name into a key through the name table or ItemKey2.TryParse and then
 * resolves it. Instance is the only object, since the class is sealed and its constructor
 * protected.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class TypeMapRegistry : IPathResolver
{
    /// <summary>
    /// Created before the tables exist, which is harmless because the constructor does nothing and
    /// the static constructor finishes before any outside access.
    /// </summary>
    public static readonly TypeMapRegistry Instance;
    /// <summary>
    /// Each entry points from a source key to another key; several sources may share one target.
    /// </summary>
    private static readonly Dictionary<ItemKey2, ItemKey2> aliases;
    private static readonly Dictionary<string, ItemKey2> keysByName;
    private static readonly Dictionary<ItemKey2, Binding> bindings;
    static TypeMapRegistry()
    {
        Instance = new TypeMapRegistry();
        aliases = new Dictionary<ItemKey2, ItemKey2>();
        // OrdinalIgnoreCase makes lookups ignore case, and it also means two names differing only
        // in case would collide when added.
        keysByName = new Dictionary<string, ItemKey2>(StringComparer.OrdinalIgnoreCase);
        bindings = new Dictionary<ItemKey2, Binding>();
        // Dictionary.Add throws on a repeated key, so every source below must be unique. A repeat
        // would make the static constructor fail and leave the type unusable with
        // TypeInitializationException.
        aliases.Add(AliasTags.dfnm, StyleKeys.StyleKey036);
        aliases.Add(AliasTags.dfnk, StyleKeys.StyleKey036);
        aliases.Add(AliasTags.dfnl, StyleKeys.StyleKey037);
        // None of the targets written out in this list appears as a source, so each literal entry
        // points straight at its end key.
        aliases.Add(AliasTags.dfnu, AliasTags.dfns);
        aliases.Add(StyleKeys.StyleKey015, ColorModes.zyn);
        aliases.Add(StyleKeys.StyleKey012, ColorModes.zyk);
        aliases.Add(StyleKeys.StyleKey013, ColorModes.zyl);
        aliases.Add(StyleKeys.StyleKey014, ColorModes.zym);
        aliases.Add(StyleKeys.StyleKey016, ColorModes.zyo);
        aliases.Add(StyleKeys.StyleKey017, ColorModes.zyp);
        aliases.Add(StyleKeys.StyleKey003, StyleKeys.StyleKey035);
        aliases.Add(StyleKeys.StyleKey004, StyleKeys.StyleKey036);
        aliases.Add(StyleKeys.StyleKey005, StyleKeys.StyleKey037);
        aliases.Add(StyleKeys.StyleKey006, AliasTags.dfns);
        aliases.Add(CoreTags.cojt, AliasTags.dfns);
        aliases.Add(AliasTags.dfnt, AliasTags.dfns);
        aliases.Add(ColorModes.aaak, ColorModes.zyn);
        aliases.Add(ColorModes.aaal, ColorModes.zyk);
        aliases.Add(ColorModes.aaam, ColorModes.zyl);
        aliases.Add(ColorModes.aaan, ColorModes.zym);
        aliases.Add(ColorModes.aaao, ColorModes.zyq);
        aliases.Add(ColorModes.aaap, ColorModes.zyr);
        aliases.Add(ColorModes.aaaq, ColorModes.zys);
        aliases.Add(ColorModes.aaar, ColorModes.zyt);
        aliases.Add(CoreTags.coig, AliasTags.dfns);
        aliases.Add(CoreTags.coik, ColorModes.zyn);
        aliases.Add(CoreTags.coil, ColorModes.zyk);
        aliases.Add(CoreTags.coim, ColorModes.zyl);
        aliases.Add(CoreTags.coin, ColorModes.zym);
        aliases.Add(ColorModes.aaas, ColorModes.zyq);
        aliases.Add(ColorModes.aaat, ColorModes.zyr);
        aliases.Add(ColorModes.aaau, ColorModes.zys);
        aliases.Add(ColorModes.aaav, ColorModes.zyt);
        aliases.Add(ContentKeys.anyd, AliasTags.dfns);
        aliases.Add(ContentKeys.anye, ColorModes.zyn);
        aliases.Add(ContentKeys.anyf, ColorModes.zyk);
        aliases.Add(ContentKeys.anyg, ColorModes.zyl);
        aliases.Add(ContentKeys.anyh, ColorModes.zym);
        aliases.Add(ContentKeys.anyi, ObjectIdentifiers.SubBChildA);
        aliases.Add(ContentKeys.anyj, ColorModes.zyq);
        aliases.Add(ContentKeys.anyk, ColorModes.zyr);
        aliases.Add(ContentKeys.anyl, ColorModes.zys);
        aliases.Add(ContentKeys.anym, ColorModes.zyt);
        aliases.Add(PropertyKeys.dptb, AliasTags.dfns);
        aliases.Add(PropertyKeys.dptc, ColorModes.zyn);
        aliases.Add(PropertyKeys.dptd, ColorModes.zyk);
        aliases.Add(PropertyKeys.dpte, ColorModes.zyl);
        aliases.Add(PropertyKeys.dptf, ColorModes.zym);
        aliases.Add(ColorModes.aaaw, ColorModes.zyq);
        aliases.Add(ColorModes.aaax, ColorModes.zyr);
        aliases.Add(ColorModes.aaay, ColorModes.zys);
        aliases.Add(ColorModes.aaaz, ColorModes.zyt);
        aliases.Add(ObjectIdentifiers.SubCChildC, ObjectIdentifiers.SubBChildB);
        aliases.Add(ObjectIdentifiers.SubCChildB, ObjectIdentifiers.SubBChildA);
        aliases.Add(ObjectIdentifiers.SubCChildD, ObjectIdentifiers.SubBChildC);
        aliases.Add(PropertyIdentifiers.SettingKey14, PropertyIdentifiers.SettingKey01);
        aliases.Add(PropertyIdentifiers.SettingKey15, PropertyIdentifiers.SettingKey01);
        aliases.Add(ObjectIdentifiers3.dcep, ObjectIdentifiers3.BaseLeafOne);
        aliases.Add(ObjectIdentifiers3.BaseLeafEight, ObjectIdentifiers3.BaseLeafTwo);
        // The BorderKeys entries map only onto zyk, zym, zyt and zyv.
        aliases.Add(BorderKeys.amaq, ColorModes.zyt);
        aliases.Add(BorderKeys.amap, ColorModes.zym);
        aliases.Add(BorderKeys.amca, ColorModes.zyk);
        aliases.Add(BorderKeys.amcb, ColorModes.zyk);
        aliases.Add(BorderKeys.amcc, ColorModes.zyv);
        aliases.Add(BorderKeys.amcd, ColorModes.zyv);
        aliases.Add(BorderKeys.amcg, ColorModes.zyk);
        aliases.Add(BorderKeys.amch, ColorModes.zyk);
        aliases.Add(BorderKeys.amci, ColorModes.zyv);
        aliases.Add(BorderKeys.amcj, ColorModes.zyv);
        aliases.Add(BorderKeys.amcm, ColorModes.zyk);
        aliases.Add(BorderKeys.amcn, ColorModes.zyk);
        aliases.Add(BorderKeys.amco, ColorModes.zyv);
        aliases.Add(BorderKeys.amcp, ColorModes.zyv);
        aliases.Add(BorderKeys.amcs, ColorModes.zyk);
        aliases.Add(BorderKeys.amct, ColorModes.zyk);
        aliases.Add(BorderKeys.amcu, ColorModes.zyv);
        aliases.Add(BorderKeys.amcv, ColorModes.zyv);
        aliases.Add(BorderKeys.amcy, ColorModes.zyk);
        aliases.Add(BorderKeys.amcz, ColorModes.zyk);
        aliases.Add(BorderKeys.amda, ColorModes.zyv);
        aliases.Add(BorderKeys.amdb, ColorModes.zyv);
        aliases.Add(BorderKeys.amde, ColorModes.zyk);
        aliases.Add(BorderKeys.amdf, ColorModes.zyk);
        aliases.Add(BorderKeys.amdg, ColorModes.zyv);
        aliases.Add(BorderKeys.amdh, ColorModes.zyv);
        aliases.Add(BorderKeys.amer, ColorModes.zyv);
        aliases.Add(BorderKeys.ames, ColorModes.zyv);
        aliases.Add(BorderKeys.amet, ColorModes.zyv);
        aliases.Add(BorderKeys.amen, ColorModes.zyv);
        aliases.Add(BorderKeys.ameo, ColorModes.zym);
        aliases.Add(BorderKeys.ameq, ColorModes.zyt);
        aliases.Add(BorderKeys.amep, ColorModes.zyv);
        aliases.Add(FieldKinds.ddoy, ColorModes.zyk);
        // FieldKinds.ddou is the only target in this literal list that has no entry in bindings.
        aliases.Add(FieldKinds.ddow, FieldKinds.ddou);
        aliases.Add(ParagraphKeys.ceqe, ColorModes.zyu);
        aliases.Add(ParagraphKeys.ceqf, ColorModes.zyv);
        aliases.Add(ParagraphKeys.ceqg, ColorModes.zyu);
        aliases.Add(ParagraphKeys.ceqh, ColorModes.zyv);
        aliases.Add(SettingKeys.cffd, ColorModes.zym);
        aliases.Add(StyleKeys.ccad, ColorModes.zyk);
        // Several names share a key; six names each lead to zyo and six to zyp.
        keysByName.Add(StringTable.cgza(1247363162), AliasTags.dfns);
        keysByName.Add(StringTable.cgza(1246067806), ColorModes.zyn);
        keysByName.Add(StringTable.cgza(1247627586), ColorModes.zyk);
        keysByName.Add(StringTable.cgza(1247363158), ColorModes.zyl);
        keysByName.Add(StringTable.cgza(1247627600), ColorModes.zym);
        keysByName.Add(StringTable.cgza(1246130656), ColorModes.zyo);
        keysByName.Add(StringTable.cgza(1246143078), ColorModes.zyo);
        keysByName.Add(StringTable.cgza(1246130646), ColorModes.zyo);
        keysByName.Add(StringTable.cgza(1246130619), ColorModes.zyp);
        keysByName.Add(StringTable.cgza(1246143060), ColorModes.zyp);
        keysByName.Add(StringTable.cgza(1246130601), ColorModes.zyp);
        keysByName.Add(StringTable.cgza(1247031032), AliasTags.dfns);
        keysByName.Add(StringTable.cgza(1247031029), ColorModes.zyn);
        keysByName.Add(StringTable.cgza(1247031008), ColorModes.zyk);
        keysByName.Add(StringTable.cgza(1247030995), ColorModes.zyl);
        keysByName.Add(StringTable.cgza(1247030990), ColorModes.zym);
        keysByName.Add(StringTable.cgza(1246130590), ColorModes.zyo);
        keysByName.Add(StringTable.cgza(1246130573), ColorModes.zyo);
        keysByName.Add(StringTable.cgza(1246068158), ColorModes.zyo);
        keysByName.Add(StringTable.cgza(1246130556), ColorModes.zyp);
        keysByName.Add(StringTable.cgza(1246130531), ColorModes.zyp);
        keysByName.Add(StringTable.cgza(1246068140), ColorModes.zyp);
        keysByName.Add(StringTable.cgza(1246068258), ColorModes.zyq);
        keysByName.Add(StringTable.cgza(1246068243), ColorModes.zyr);
        keysByName.Add(StringTable.cgza(1246068236), ColorModes.zys);
        keysByName.Add(StringTable.cgza(1246068221), ColorModes.zyt);
        keysByName.Add(StringTable.cgza(1246068188), ColorModes.zyu);
        keysByName.Add(StringTable.cgza(1246068173), ColorModes.zyv);
        keysByName.Add(StringTable.cgza(1246130514), ColorModes.zyu);
        keysByName.Add(StringTable.cgza(1246130498), ColorModes.zyv);
        keysByName.Add(StringTable.cgza(1246068060), PropertyIdentifiers.SettingKey01);
        keysByName.Add(StringTable.cgza(1246068013), ObjectIdentifiers3.BaseLeafOne);
        keysByName.Add(StringTable.cgza(1246067955), ObjectIdentifiers3.BaseLeafTwo);
        keysByName.Add(StringTable.cgza(1247030884), StyleKeys.StyleKey035);
        keysByName.Add(StringTable.cgza(1247363214), StyleKeys.StyleKey036);
        keysByName.Add(StringTable.cgza(1247030866), StyleKeys.StyleKey037);
        keysByName.Add(StringTable.cgza(1246068109), ObjectIdentifiers.SubBChildB);
        keysByName.Add(StringTable.cgza(1246076910), ObjectIdentifiers.SubBChildA);
        keysByName.Add(StringTable.cgza(1246068093), ObjectIdentifiers.SubBChildC);
        // FieldKinds.ddou has no stored binding, so ParsePath returns a new Binding for this name
        // on each call; every other name here reaches a stored one.
        keysByName.Add(StringTable.cgza(1246067903), FieldKinds.ddou);
        // true stores DefaultOptions2.euhi as the binding's value and false stores null; each key
        // may be bound only once.
        AddBinding(AliasTags.dfns, true);
        AddBinding(ColorModes.zyn, false);
        AddBinding(ColorModes.zyk, false);
        AddBinding(ColorModes.zyl, false);
        AddBinding(ColorModes.zym, false);
        AddBinding(ColorModes.zyo, false);
        AddBinding(ColorModes.zyp, false);
        AddBinding(ColorModes.zyq, false);
        AddBinding(ColorModes.zyr, false);
        AddBinding(ColorModes.zys, false);
        AddBinding(ColorModes.zyt, false);
        AddBinding(ColorModes.zyu, false);
        AddBinding(ColorModes.zyv, false);
        AddBinding(PropertyIdentifiers.SettingKey01, true);
        AddBinding(ObjectIdentifiers3.BaseLeafOne, false);
        AddBinding(ObjectIdentifiers3.BaseLeafTwo, false);
        AddBinding(StyleKeys.StyleKey035, true);
        AddBinding(StyleKeys.StyleKey036, true);
        AddBinding(StyleKeys.StyleKey037, true);
        AddBinding(ObjectIdentifiers.SubBChildB, true);
        AddBinding(ObjectIdentifiers.SubBChildA, true);
        AddBinding(ObjectIdentifiers.SubBChildC, true);
        // Runs after the literal aliases, so a kind whose key is already a source there would make
        // Add throw; kinds without an alternate key add nothing.
        foreach (ValueKind6 kind in ValueKind6.KindsByName.Values)
        {
            ItemKey2 alternateKey = kind.GetAlternateKey();
            if (alternateKey != null)
            {
                aliases.Add(kind.GetKey(), alternateKey);
            }
        }
        // Same pattern for AlgorithmSpec.dnvr: dnvz() becomes the source and dnwa() the target,
        // and only when dnwa() is not null.
        foreach (AlgorithmSpec spec in AlgorithmSpec.dnvr.Values)
        {
            ItemKey2 target = spec.dnwa();
            if (target != null)
            {
                aliases.Add(spec.dnvz(), target);
            }
        }
    }
    protected TypeMapRegistry()
    {
    }
    /// <summary>
    /// One Binding is built per key here, so ResolveSpec hands every caller the same object for
    /// that key.
    /// </summary>
    private static void AddBinding(ItemKey2 key, bool useDefault)
    {
        bindings.Add(key, new Binding(key, (DocumentHandleBase)(useDefault ? DefaultOptions2.euhi : null)));
    }
    /// <summary>
    /// Stored keys give the shared Binding; any other key gets a fresh Binding(key) on each call,
    /// so two calls for an unknown key return different objects.
    /// </summary>
    public Binding ResolveSpec(ItemKey2 key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246130482));
        }
        Binding binding;
        if (bindings.TryGetValue(key, out binding))
        {
            return binding;
        }
        return new Binding(key);
    }
    /// <summary>
    /// The name table is tried first, so a listed name wins even if it would also parse. A name
    /// found nowhere returns null, and a null name makes TryGetValue throw ArgumentNullException.
    /// </summary>
    public Binding ParsePath(string name)
    {
        ItemKey2 key;
        if (keysByName.TryGetValue(name, out key) || ItemKey2.TryParse(name, out key))
        {
            return ResolveSpec(key);
        }
        return null;
    }
}
#pragma warning restore 1591
