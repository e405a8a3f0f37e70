/*
 * Maps shape names to type keys and type keys to preset builders, filled once by the static
 * constructor with 23 registrations. Lookup by name ignores case because names are stored
 * upper-cased in typesByName, while namesByType keeps the registered spelling for GetShapeName and
 * GetShapeNames. FindDefinition chains name to type to preset and asks the preset for a
 * KeyDescriptor through mwi. Most presets override CreateDefinition, which assembles a descriptor
 * from pooled strings through CreateNumber, AsField and CreateEntry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ShapeRegistry
{
    /// <summary>
    /// Keys are upper-cased names, so FindShapeKey must upper-case its argument the same way to
    /// find a match.
    /// </summary>
    private static readonly System.Collections.IDictionary typesByName;
    /// <summary>
    /// ObjectIdentifier to the singleton ml preset instance.
    /// </summary>
    private static readonly System.Collections.IDictionary presetsByType;
    /// <summary>
    /// ObjectIdentifier to the name with its registered case.
    /// </summary>
    private static readonly System.Collections.IDictionary namesByType;

    static ShapeRegistry()
    {
        // All three dictionaries must exist before the first Register call below, because each
        // call adds to all of them.
        typesByName = StreamUtil.CreateDictionary();
        presetsByType = StreamUtil.CreateDictionary();
        namesByType = StreamUtil.CreateDictionary();
        // Each call links one pooled name, one PropertyPathTable key and one singleton preset;
        // preset numbers do not follow registration order. A repeated upper-cased name or a
        // repeated key makes IDictionary.Add throw, which fails the whole type initializer.
        Register(StringPool.Lookup(-188309836), PropertyPathTable.PathRootFourTwoOne, ShapeRegistry.ShapePreset09.Instance);
        Register(StringPool.Lookup(-188309881), PropertyPathTable.PathRootFourTwoTwo, ShapeRegistry.ShapePreset12.Instance);
        Register(StringPool.Lookup(-188309866), PropertyPathTable.PathRootFourTwoThree, ShapeRegistry.ShapePreset06.Instance);
        Register(StringPool.Lookup(-188313247), PropertyPathTable.PathRootFourTwoFour, ShapeRegistry.ShapePreset19.Instance);
        Register(StringPool.Lookup(-188313232), PropertyPathTable.PathRootFourTwoFive, ShapeRegistry.ShapePreset22.Instance);
        Register(StringPool.Lookup(-188313277), PropertyPathTable.PathRootFourTwoSix, ShapeRegistry.ShapePreset04.Instance);
        Register(StringPool.Lookup(-188313262), PropertyPathTable.PathRootFourTwoSeven, ShapeRegistry.ShapePreset17.Instance);
        Register(StringPool.Lookup(-188313299), PropertyPathTable.PathRootFourOneOne, ShapeRegistry.ShapePreset01.Instance);
        Register(StringPool.Lookup(-188313284), PropertyPathTable.PathRootFourOneTwo, ShapeRegistry.ShapePreset14.Instance);
        Register(StringPool.Lookup(-188313329), PropertyPathTable.PathRootFourOneThree, ShapeRegistry.ShapePreset08.Instance);
        Register(StringPool.Lookup(-188313314), PropertyPathTable.axgr, ShapeRegistry.ShapePreset11.Instance);
        Register(StringPool.Lookup(-188313111), PropertyPathTable.PathRootFourOneFive, ShapeRegistry.ShapePreset16.Instance);
        Register(StringPool.Lookup(-188313096), PropertyPathTable.PathRootFourOneSix, ShapeRegistry.ShapePreset10.Instance);
        Register(StringPool.Lookup(-188313141), PropertyPathTable.PathRootFourOneSeven, ShapeRegistry.ShapePreset13.Instance);
        Register(StringPool.Lookup(-188313126), PropertyPathTable.PathRootFourOneTen, ShapeRegistry.ShapePreset05.Instance);
        Register(StringPool.Lookup(-188313163), PropertyPathTable.PathRootFourOneEleven, ShapeRegistry.ShapePreset07.Instance);
        Register(StringPool.Lookup(-188313212), PropertyPathTable.PathRootFourOneTwelve, ShapeRegistry.ShapePreset20.Instance);
        Register(StringPool.Lookup(-188313193), PropertyPathTable.PathRootFourOneThirteen, ShapeRegistry.ShapePreset23.Instance);
        Register(StringPool.Lookup(-188313498), PropertyPathTable.PathRootFourOneSixteen, ShapeRegistry.ShapePreset18.Instance);
        Register(StringPool.Lookup(-188313487), PropertyPathTable.axhe, ShapeRegistry.ShapePreset21.Instance);
        Register(StringPool.Lookup(-188313536), PropertyPathTable.PathRootFourOneEighteen, ShapeRegistry.ShapePreset02.Instance);
        Register(StringPool.Lookup(-188313517), PropertyPathTable.PathRootFourOneNineteen, ShapeRegistry.ShapePreset03.Instance);
        Register(StringPool.Lookup(-188313566), PropertyPathTable.PathRootFourOneTwenty, ShapeRegistry.ShapePreset15.Instance);
    }

    /// <summary>
    /// Wraps the field and the bytes ByteEncoder2.akki produces from value_ in an
    /// EncodedCertificate, then passes that certificate's IPoint to BigMath.Attach, so callers
    /// receive an entry whose point is already attached.
    /// </summary>
    private static EncodedCertificate CreateEntry(FieldContext id_, string value_)
    {
        EncodedCertificate ret = new EncodedCertificate(id_, ByteEncoder2.akki(value_));
        IPoint canvas = ret.GetCertificate();
        BigMath.Attach(canvas);
        return ret;
    }

    /// <summary>
    /// Returns its argument unchanged; its only effect is to give a ShapeNode or ixr expression the
    /// static type FieldContext.
    /// </summary>
    private static FieldContext AsField(FieldContext key_)
    {
        return key_;
    }

    /// <summary>
    /// Same byte encoding as CreateEntry, passed to BigNumber2 with the constant first argument 1.
    /// Each call builds a new instance, so presets that share a pooled string still get separate
    /// numbers.
    /// </summary>
    private static BigNumber2 CreateNumber(string value_)
    {
        return new BigNumber2(1, ByteEncoder2.akki(value_));
    }

    /// <summary>
    /// Only the typesByName key is upper-cased, so a name is found whatever its case while
    /// GetShapeName still returns it as written.
    /// </summary>
    private static void Register(string id_, ObjectIdentifier type_, ml impl_)
    {
        typesByName.Add(StreamUtil.ToUpperInvariant(id_), type_);
        namesByType.Add(type_, id_);
        presetsByType.Add(type_, impl_);
    }

    /// <summary>
    /// Returns null when the name is unknown, because FindShapeKey's indexer yields null, or when
    /// GetDefinition finds no preset.
    /// </summary>
    public static KeyDescriptor FindDefinition(string id_)
    {
        ObjectIdentifier type_ = FindShapeKey(id_);
        if (type_ != null)
            return GetDefinition(type_);
        return null;
    }

    public static KeyDescriptor GetDefinition(ObjectIdentifier type_)
    {
        // An unregistered type gives null from the indexer, and casting null to ml succeeds, so
        // the method returns null instead of throwing.
        ml im = (ml)presetsByType[type_];
        if (im != null)
            return im.mwi();
        return null;
    }

    public static ObjectIdentifier FindShapeKey(string id_)
    {
        // An unregistered name returns null rather than throwing.
        return (ObjectIdentifier)typesByName[StreamUtil.ToUpperInvariant(id_)];
    }

    public static string GetShapeName(ObjectIdentifier type_)
    {
        return (string)namesByType[type_];
    }

    public static System.Collections.IEnumerable GetShapeNames()
    {
        // Exposes the registered spellings by wrapping namesByType.Values in EnumerableWrapper2,
        // in that dictionary's enumeration order.
        return new EnumerableWrapper2(namesByType.Values);
    }

    /// <summary>
    /// Declares no CreateDefinition override; ShapePreset05, 08, 11, 14, 18 and 21 are the same.
    /// </summary>
    internal sealed class ShapePreset01 : ml
    {
        internal static readonly ml Instance = new ShapePreset01();
    }

    internal sealed class ShapePreset02 : ml
    {
        internal static readonly ml Instance = new ShapePreset02();

        /// <summary>
        /// ixr-style definition: pooled numbers and a numeric avLst_ (here anvy(76)) go into an ixr
        /// field, CreateEntry wraps that field, and KeyDescriptor gets four arguments with no extra
        /// bytes.
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188316281));
            BigNumber2 avLst_ = BigNumber2.anvy(76L);
            // adj and avLst_ go into the field and again into KeyDescriptor, so the descriptor and
            // its field share the same two instances.
            FieldContext geomGuideLs = AsField(new ixr(359, 68, CreateNumber(StringPool.Lookup(-188316600)), CreateNumber(StringPool.Lookup(-188316437)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188316534));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_);
        }
    }

    internal sealed class ShapePreset03 : ml
    {
        internal static readonly ml Instance = new ShapePreset03();

        /// <summary>
        /// Uses the longer ixr constructor, with four leading integers (368, 1, 2, 85) instead of
        /// the two that the other ixr presets pass.
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188314618));
            BigNumber2 avLst_ = BigNumber2.anvy(65392L);
            FieldContext geomGuideLs = AsField(new ixr(368, 1, 2, 85, CreateNumber(StringPool.Lookup(-188314463)), CreateNumber(StringPool.Lookup(-188313790)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188313617));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_);
        }
    }

    internal sealed class ShapePreset04 : ml
    {
        internal static readonly ml Instance = new ShapePreset04();

        /// <summary>
        /// ShapeNode-style definition: avLst_ is BigNumber2.anva, the first value comes from new
        /// BigNumber2(string) instead of CreateNumber, and KeyDescriptor takes a fifth argument of
        /// encoded bytes. Presets 19 and 22 share the first two values and differ only in the later
        /// strings.
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188310448));
            BigNumber2 avLst_ = BigNumber2.anva;
            FieldContext geomGuideLs = AsField(new ShapeNode(new BigNumber2(StringPool.Lookup(-188310633)), CreateNumber(StringPool.Lookup(-188311004)), CreateNumber(StringPool.Lookup(-188310499)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188310306));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_, ByteEncoder2.akki(StringPool.Lookup(-188309659)));
        }
    }

    internal sealed class ShapePreset05 : ml
    {
        internal static readonly ml Instance = new ShapePreset05();
    }

    internal sealed class ShapePreset06 : ml
    {
        internal static readonly ml Instance = new ShapePreset06();

        /// <summary>
        /// Shares its first two ShapeNode values with presets 09 and 12, each built by CreateNumber
        /// from the same pooled strings; the third value, adj and the extra bytes differ.
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188311364));
            BigNumber2 avLst_ = BigNumber2.anva;
            FieldContext geomGuideLs = AsField(new ShapeNode(CreateNumber(StringPool.Lookup(-188322490)), CreateNumber(StringPool.Lookup(-188311224)), CreateNumber(StringPool.Lookup(-188310667)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188310750));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_, ByteEncoder2.akki(StringPool.Lookup(-188310555)));
        }
    }

    internal sealed class ShapePreset07 : ml
    {
        internal static readonly ml Instance = new ShapePreset07();

        /// <summary>
        /// Uses the same ixr integers (239, 36) as presets 20 and 23; they differ in avLst_ (4
        /// here, 6 and 10 there) and in the pooled strings.
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188317475));
            BigNumber2 avLst_ = BigNumber2.anvy(4L);
            FieldContext geomGuideLs = AsField(new ixr(239, 36, CreateNumber(StringPool.Lookup(-188317538)), CreateNumber(StringPool.Lookup(-188316837)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188316700));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_);
        }
    }

    internal sealed class ShapePreset08 : ml
    {
        internal static readonly ml Instance = new ShapePreset08();
    }

    internal sealed class ShapePreset09 : ml
    {
        internal static readonly ml Instance = new ShapePreset09();

        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188316013));
            BigNumber2 avLst_ = BigNumber2.anva;
            FieldContext geomGuideLs = AsField(new ShapeNode(CreateNumber(StringPool.Lookup(-188322490)), CreateNumber(StringPool.Lookup(-188311224)), CreateNumber(StringPool.Lookup(-188311295)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188311042));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_, ByteEncoder2.akki(StringPool.Lookup(-188311119)));
        }
    }

    internal sealed class ShapePreset10 : ml
    {
        internal static readonly ml Instance = new ShapePreset10();

        /// <summary>
        /// Uses the (191, 9) ixr integers that presets 13 and 16 also use; here avLst_ is anvy(4).
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188313959));
            BigNumber2 avLst_ = BigNumber2.anvy(4L);
            FieldContext geomGuideLs = AsField(new ixr(191, 9, CreateNumber(StringPool.Lookup(-188317354)), CreateNumber(StringPool.Lookup(-188317425)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188317244));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_);
        }
    }

    internal sealed class ShapePreset11 : ml
    {
        internal static readonly ml Instance = new ShapePreset11();
    }

    internal sealed class ShapePreset12 : ml
    {
        internal static readonly ml Instance = new ShapePreset12();

        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188311450));
            BigNumber2 avLst_ = BigNumber2.anva;
            FieldContext geomGuideLs = AsField(new ShapeNode(CreateNumber(StringPool.Lookup(-188322490)), CreateNumber(StringPool.Lookup(-188311224)), CreateNumber(StringPool.Lookup(-188311457)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188311532));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_, ByteEncoder2.akki(StringPool.Lookup(-188311345)));
        }
    }

    internal sealed class ShapePreset13 : ml
    {
        internal static readonly ml Instance = new ShapePreset13();

        /// <summary>
        /// Same (191, 9) integers as preset 10, with avLst_ anvy(6).
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188317249));
            BigNumber2 avLst_ = BigNumber2.anvy(6L);
            FieldContext geomGuideLs = AsField(new ixr(191, 9, CreateNumber(StringPool.Lookup(-188317580)), CreateNumber(StringPool.Lookup(-188317651)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188317670));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_);
        }
    }

    internal sealed class ShapePreset14 : ml
    {
        internal static readonly ml Instance = new ShapePreset14();
    }

    internal sealed class ShapePreset15 : ml
    {
        internal static readonly ml Instance = new ShapePreset15();

        /// <summary>
        /// ixr integers (431, 120) with avLst_ anvy(10080); the four-argument KeyDescriptor form,
        /// like the other ixr presets except 16.
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188315849));
            BigNumber2 avLst_ = BigNumber2.anvy(10080L);
            FieldContext geomGuideLs = AsField(new ixr(431, 120, CreateNumber(StringPool.Lookup(-188315650)), CreateNumber(StringPool.Lookup(-188316053)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188315932));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_);
        }
    }

    internal sealed class ShapePreset16 : ml
    {
        internal static readonly ml Instance = new ShapePreset16();

        /// <summary>
        /// The only ixr preset whose avLst_ is BigNumber2.anvb and whose KeyDescriptor gets the
        /// fifth encoded-bytes argument, as the ShapeNode presets do.
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188313718));
            BigNumber2 avLst_ = BigNumber2.anvb;
            FieldContext geomGuideLs = AsField(new ixr(191, 9, CreateNumber(StringPool.Lookup(-188314045)), CreateNumber(StringPool.Lookup(-188314056)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188313871));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_, ByteEncoder2.akki(StringPool.Lookup(-188313944)));
        }
    }

    internal sealed class ShapePreset17 : ml
    {
        internal static readonly ml Instance = new ShapePreset17();

        /// <summary>
        /// ShapeNode preset whose first value is built by new BigNumber2(string) from its own
        /// pooled string, not the one that presets 04, 19 and 22 share.
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188309686));
            BigNumber2 avLst_ = BigNumber2.anva;
            FieldContext geomGuideLs = AsField(new ShapeNode(new BigNumber2(StringPool.Lookup(-188309741)), CreateNumber(StringPool.Lookup(-188309586)), CreateNumber(StringPool.Lookup(-188309897)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188309956));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_, ByteEncoder2.akki(StringPool.Lookup(-188309817)));
        }
    }

    internal sealed class ShapePreset18 : ml
    {
        internal static readonly ml Instance = new ShapePreset18();
    }

    internal sealed class ShapePreset19 : ml
    {
        internal static readonly ml Instance = new ShapePreset19();

        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188310582));
            BigNumber2 avLst_ = BigNumber2.anva;
            FieldContext geomGuideLs = AsField(new ShapeNode(new BigNumber2(StringPool.Lookup(-188310633)), CreateNumber(StringPool.Lookup(-188311004)), CreateNumber(StringPool.Lookup(-188310815)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188310878));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_, ByteEncoder2.akki(StringPool.Lookup(-188310167)));
        }
    }

    internal sealed class ShapePreset20 : ml
    {
        internal static readonly ml Instance = new ShapePreset20();

        /// <summary>
        /// Middle preset of the (239, 36) group, with avLst_ anvy(6).
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188316765));
            BigNumber2 avLst_ = BigNumber2.anvy(6L);
            FieldContext geomGuideLs = AsField(new ixr(239, 36, CreateNumber(StringPool.Lookup(-188317076)), CreateNumber(StringPool.Lookup(-188317143)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188316950));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_);
        }
    }

    internal sealed class ShapePreset21 : ml
    {
        internal static readonly ml Instance = new ShapePreset21();
    }

    internal sealed class ShapePreset22 : ml
    {
        internal static readonly ml Instance = new ShapePreset22();

        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188310178));
            BigNumber2 avLst_ = BigNumber2.anva;
            FieldContext geomGuideLs = AsField(new ShapeNode(new BigNumber2(StringPool.Lookup(-188310633)), CreateNumber(StringPool.Lookup(-188311004)), CreateNumber(StringPool.Lookup(-188310245)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188310108));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_, ByteEncoder2.akki(StringPool.Lookup(-188310429)));
        }
    }

    internal sealed class ShapePreset23 : ml
    {
        internal static readonly ml Instance = new ShapePreset23();

        /// <summary>
        /// Last preset of the (239, 36) group, with avLst_ anvy(10).
        /// </summary>
        protected override KeyDescriptor CreateDefinition()
        {
            BigNumber2 adj = CreateNumber(StringPool.Lookup(-188317007));
            BigNumber2 avLst_ = BigNumber2.anvy(10L);
            FieldContext geomGuideLs = AsField(new ixr(239, 36, CreateNumber(StringPool.Lookup(-188316302)), CreateNumber(StringPool.Lookup(-188316353)), adj, avLst_));
            EncodedCertificate prstGeom = CreateEntry(geomGuideLs, StringPool.Lookup(-188316168));
            return new KeyDescriptor(geomGuideLs, prstGeom, adj, avLst_);
        }
    }
}
