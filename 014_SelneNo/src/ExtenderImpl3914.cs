[Label]
internal sealed partial class CadEntityDefaults2 : CadEntity8 {
    /// <summary>
    /// Each field gets a fresh property object tagged with a group-code attribute. Int32 properties
    /// get Cad090, strings Cad001, most bools Cad290, most shorts Cad070 and doubles Cad040. Every
    /// field is assigned here, so the getters of a new instance return non-null objects until a
    /// setter stores something else. The setters do no null check.
    /// </summary>
    public CadEntityDefaults2() {
        // The object type is fixed here, and no member of this class changes it afterwards.
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.MENTALRAYRENDERSETTINGS);
        cqzm = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        cqzn = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001);
        cqzo = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        cqzp = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        cqzq = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        cqzr = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        cqzs = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001);
        cqzt = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001);
        cqzu = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        cqzv = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        cqzw = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        cqzx = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        cqzy = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070);
        cqzz = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        craa = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        crab = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        crac = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        crad = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        crae = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        craf = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070);
        crag = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        crah = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        crai = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        craj = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        crak = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        cral = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        cram = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        cran = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        crao = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        crap = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        craq = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        crar = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        cras = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        crat = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        crau = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        crav = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        craw = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        crax = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        cray = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        craz = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        crba = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        crbb = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070);
        crbc = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070);
        crbd = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        crbe = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070);
        crbf = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070);
        crbg = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        crbh = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001);
        crbi = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        crbj = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070);
        crbk = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        crbl = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290);
        crbm = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
    }
    /// <summary>
    /// Each Get/Set pair hands out or replaces the stored property object itself, not a copy of its
    /// value. A caller that changes the returned object changes this entity, and a setter drops the
    /// instance the constructor created.
    /// </summary>
    public CadInt32EntityProperty GetCode090Slot01() {
        return cqzm;
    }
    public void SetCode090Slot01(CadInt32EntityProperty value) {
        cqzm = value;
    }
    public CadStringEntry GetCode001Slot02() {
        return cqzn;
    }
    public void SetCode001Slot02(CadStringEntry value) {
        cqzn = value;
    }
    public CadBoolEntry GetCode290Slot03() {
        return cqzo;
    }
    public void SetCode290Slot03(CadBoolEntry value) {
        cqzo = value;
    }
    /// <summary>
    /// Slot numbers follow the order of these accessor pairs, not the order in which the
    /// constructor fills fields. Slot04 reads and writes cqzu, while cqzq and cqzp sit behind
    /// Slot05 and Slot06. Check the field in the body before relying on a slot number.
    /// </summary>
    public CadInt32EntityProperty GetCode090Slot04() {
        return cqzu;
    }
    public void SetCode090Slot04(CadInt32EntityProperty value) {
        cqzu = value;
    }
    public CadBoolEntry GetCode290Slot05() {
        return cqzq;
    }
    public void SetCode290Slot05(CadBoolEntry value) {
        cqzq = value;
    }
    public CadBoolEntry GetCode290Slot06() {
        return cqzp;
    }
    public void SetCode290Slot06(CadBoolEntry value) {
        cqzp = value;
    }
    public CadBoolEntry GetCode290Slot07() {
        return cqzr;
    }
    public void SetCode290Slot07(CadBoolEntry value) {
        cqzr = value;
    }
    /// <summary>
    /// Slot08 maps to cqzt and Slot09 to cqzs, the reverse of their construction order.
    /// </summary>
    public CadStringEntry GetCode001Slot08() {
        return cqzt;
    }
    public void SetCode001Slot08(CadStringEntry value) {
        cqzt = value;
    }
    public CadStringEntry GetCode001Slot09() {
        return cqzs;
    }
    public void SetCode001Slot09(CadStringEntry value) {
        cqzs = value;
    }
    public CadInt32EntityProperty GetCode090Slot10() {
        return cqzv;
    }
    public void SetCode090Slot10(CadInt32EntityProperty value) {
        cqzv = value;
    }
    public CadInt32EntityProperty GetCode090Slot11() {
        return cqzw;
    }
    public void SetCode090Slot11(CadInt32EntityProperty value) {
        cqzw = value;
    }
    public CadInt32EntityProperty GetCode090Slot12() {
        return cqzx;
    }
    public void SetCode090Slot12(CadInt32EntityProperty value) {
        cqzx = value;
    }
    public CadShortEntry GetCode070Slot13() {
        return cqzy;
    }
    public void SetCode070Slot13(CadShortEntry value) {
        cqzy = value;
    }
    public CadDoubleProperty GetCode040Slot14() {
        return cqzz;
    }
    public void SetCode040Slot14(CadDoubleProperty value) {
        cqzz = value;
    }
    public CadDoubleProperty GetCode040Slot15() {
        return craa;
    }
    public void SetCode040Slot15(CadDoubleProperty value) {
        craa = value;
    }
    public CadDoubleProperty GetCode040Slot16() {
        return crab;
    }
    public void SetCode040Slot16(CadDoubleProperty value) {
        crab = value;
    }
    public CadDoubleProperty GetCode040Slot17() {
        return crac;
    }
    public void SetCode040Slot17(CadDoubleProperty value) {
        crac = value;
    }
    public CadDoubleProperty GetCode040Slot18() {
        return crad;
    }
    public void SetCode040Slot18(CadDoubleProperty value) {
        crad = value;
    }
    public CadDoubleProperty GetCode040Slot19() {
        return crae;
    }
    public void SetCode040Slot19(CadDoubleProperty value) {
        crae = value;
    }
    public CadShortEntry GetCode070Slot20() {
        return craf;
    }
    public void SetCode070Slot20(CadShortEntry value) {
        craf = value;
    }
    public CadBoolEntry GetCode290Slot21() {
        return crag;
    }
    public void SetCode290Slot21(CadBoolEntry value) {
        crag = value;
    }
    /// <summary>
    /// Slot22 maps to crai and Slot23 to crah, again swapped against construction order.
    /// </summary>
    public CadInt32EntityProperty GetCode090Slot22() {
        return crai;
    }
    public void SetCode090Slot22(CadInt32EntityProperty value) {
        crai = value;
    }
    public CadBoolEntry GetCode290Slot23() {
        return crah;
    }
    public void SetCode290Slot23(CadBoolEntry value) {
        crah = value;
    }
    public CadInt32EntityProperty GetCode090Slot24() {
        return craj;
    }
    public void SetCode090Slot24(CadInt32EntityProperty value) {
        craj = value;
    }
    public CadInt32EntityProperty GetCode090Slot25() {
        return crak;
    }
    public void SetCode090Slot25(CadInt32EntityProperty value) {
        crak = value;
    }
    public CadBoolEntry GetCode290Slot26() {
        return cral;
    }
    public void SetCode290Slot26(CadBoolEntry value) {
        cral = value;
    }
    public CadInt32EntityProperty GetCode090Slot27() {
        return cram;
    }
    public void SetCode090Slot27(CadInt32EntityProperty value) {
        cram = value;
    }
    public CadBoolEntry GetCode290Slot28() {
        return cran;
    }
    public void SetCode290Slot28(CadBoolEntry value) {
        cran = value;
    }
    public CadDoubleProperty GetCode040Slot29() {
        return crao;
    }
    public void SetCode040Slot29(CadDoubleProperty value) {
        crao = value;
    }
    public CadInt32EntityProperty GetCode090Slot30() {
        return crap;
    }
    public void SetCode090Slot30(CadInt32EntityProperty value) {
        crap = value;
    }
    public CadInt32EntityProperty GetCode090Slot31() {
        return craq;
    }
    public void SetCode090Slot31(CadInt32EntityProperty value) {
        craq = value;
    }
    public CadInt32EntityProperty GetCode090Slot32() {
        return crar;
    }
    public void SetCode090Slot32(CadInt32EntityProperty value) {
        crar = value;
    }
    public CadInt32EntityProperty GetCode090Slot33() {
        return cras;
    }
    public void SetCode090Slot33(CadInt32EntityProperty value) {
        cras = value;
    }
    public CadBoolEntry GetCode290Slot34() {
        return crat;
    }
    public void SetCode290Slot34(CadBoolEntry value) {
        crat = value;
    }
    public CadInt32EntityProperty GetCode090Slot35() {
        return crau;
    }
    public void SetCode090Slot35(CadInt32EntityProperty value) {
        crau = value;
    }
    public CadBoolEntry GetCode290Slot36() {
        return crav;
    }
    public void SetCode290Slot36(CadBoolEntry value) {
        crav = value;
    }
    public CadBoolEntry GetCode290Slot37() {
        return craw;
    }
    public void SetCode290Slot37(CadBoolEntry value) {
        craw = value;
    }
    public CadBoolEntry GetCode290Slot38() {
        return crax;
    }
    public void SetCode290Slot38(CadBoolEntry value) {
        crax = value;
    }
    public CadDoubleProperty GetCode040Slot39() {
        return cray;
    }
    public void SetCode040Slot39(CadDoubleProperty value) {
        cray = value;
    }
    public CadDoubleProperty GetCode040Slot40() {
        return craz;
    }
    public void SetCode040Slot40(CadDoubleProperty value) {
        craz = value;
    }
    public CadDoubleProperty GetCode040Slot41() {
        return crba;
    }
    public void SetCode040Slot41(CadDoubleProperty value) {
        crba = value;
    }
    public CadShortEntry GetCode070Slot42() {
        return crbb;
    }
    public void SetCode070Slot42(CadShortEntry value) {
        crbb = value;
    }
    public CadShortEntry GetCode070Slot43() {
        return crbc;
    }
    public void SetCode070Slot43(CadShortEntry value) {
        crbc = value;
    }
    public CadDoubleProperty GetCode040Slot44() {
        return crbd;
    }
    public void SetCode040Slot44(CadDoubleProperty value) {
        crbd = value;
    }
    public CadShortEntry GetCode070Slot45() {
        return crbe;
    }
    public void SetCode070Slot45(CadShortEntry value) {
        crbe = value;
    }
    public CadShortEntry GetCode070Slot46() {
        return crbf;
    }
    public void SetCode070Slot46(CadShortEntry value) {
        crbf = value;
    }
    /// <summary>
    /// Slot47 and Slot51 return CadShortEntry, while their names carry the 290 and 090 codes. In
    /// each name the number matches the attribute the constructor passed, and the return type gives
    /// the entry class.
    /// </summary>
    public CadShortEntry GetCode290Slot47() {
        return crbg;
    }
    public void SetCode290Slot47(CadShortEntry value) {
        crbg = value;
    }
    public CadStringEntry GetCode001Slot48() {
        return crbh;
    }
    public void SetCode001Slot48(CadStringEntry value) {
        crbh = value;
    }
    public CadInt32EntityProperty GetCode090Slot49() {
        return crbi;
    }
    public void SetCode090Slot49(CadInt32EntityProperty value) {
        crbi = value;
    }
    public CadShortEntry GetCode070Slot50() {
        return crbj;
    }
    public void SetCode070Slot50(CadShortEntry value) {
        crbj = value;
    }
    public CadShortEntry GetCode090Slot51() {
        return crbk;
    }
    public void SetCode090Slot51(CadShortEntry value) {
        crbk = value;
    }
    public CadBoolEntry GetCode290Slot52() {
        return crbl;
    }
    public void SetCode290Slot52(CadBoolEntry value) {
        crbl = value;
    }
    public CadDoubleProperty GetCode040Slot53() {
        return crbm;
    }
    public void SetCode040Slot53(CadDoubleProperty value) {
        crbm = value;
    }
    /// <summary>
    /// Double dispatch: a visitor walking entities calls AcceptPrimary, and this override routes
    /// the call to VisitEntity36, passing this instance.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor) {
        visitor.VisitEntity36(this);
    }
}
/// <summary>
/// Reads and writes the pair of child nodes of an EMF+ region node, handing each child to
/// RegionNodeSerializer.
/// </summary>
internal static class RegionNodeChildNodesCodec {
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes ReadChildNodes(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes.NodesOperation operation, System.IO.BinaryReader reader) {
        // Left is read before Right because object initializers run in the order written, which
        // matches WriteChildNodes writing Left then Right. The operation is not read from the
        // stream; the caller supplies it.
        return new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes(){Left = RegionNodeSerializer.ReadRegionNode(reader), Right = RegionNodeSerializer.ReadRegionNode(reader), Operation = operation};
    }
    /// <summary>
    /// Only the two children are written, and the operation is left to the caller, mirroring
    /// ReadChildNodes, which takes it as a parameter. Swapping these two calls would make a written
    /// region read back with its children exchanged.
    /// </summary>
    public static void WriteChildNodes(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodeChildNodes nodes, System.IO.BinaryWriter writer) {
        RegionNodeSerializer.WriteRegionNode(nodes.Left, writer);
        RegionNodeSerializer.WriteRegionNode(nodes.Right, writer);
    }
}
/// <summary>
/// Process-wide cache from a CLR type to the ISerializer that writes and reads it. It is filled
/// with defaults when the class is first used and extended on demand by ResolveSerializer.
/// </summary>
internal static class SerializerRegistry2 {
    /// <summary>
    /// Shared by all threads. In this class, entries are only added through TryAdd, so once a type
    /// is stored, later lookups keep returning that same instance.
    /// </summary>
    private static readonly ThreadSafeDictionary2<System.Type, ISerializer> serializers;
    // Bag serializers whose properties are still being added.
    private static readonly System.Collections.Generic.Dictionary<System.Type, PropertyBagSerializer> pendingSerializers = new System.Collections.Generic.Dictionary<System.Type, PropertyBagSerializer>();
    /// <summary>
    /// The dictionary exists before RegisterDefaults runs, so any RegisterSerializer call made
    /// during default registration finds it. pendingSerializers is ready as well, since static
    /// field initializers run before the static constructor body.
    /// </summary>
    static SerializerRegistry2() {
        serializers = new ThreadSafeDictionary2<System.Type, ISerializer>();
        RegisterDefaults();
    }
    /// <summary>
    /// The TryAdd result is discarded, so a second registration for the same T leaves the first
    /// serializer in place without throwing.
    /// </summary>
    public static void RegisterSerializer<T>(ISerializer serializer) {
        System.Type type = typeof(T);
        serializers.TryAdd(type, serializer);
    }
    /// <summary>
    /// Wraps a writer and reader pair in a DelegateSerializer and registers it under T with the
    /// same first-one-wins rule.
    /// </summary>
    public static void RegisterDelegates<T>(SerializerRegistry2.ValueWriter writer, SerializerRegistry2.ValueReader reader) {
        RegisterSerializer<T>(new DelegateSerializer(writer, reader));
    }
    /// <summary>
    /// Resolves and caches a serializer for any type. Lookups go through the thread-safe
    /// dictionary, and every add uses TryAdd. When two threads race to build an array or list one
    /// for the same type, the first one stored stays registered, although each caller still gets
    /// back the instance it built. Property bag serializers are built by one thread at a time.
    /// </summary>
    public static ISerializer ResolveSerializer(System.Type type) {
        // An enum resolves to its underlying integral type. An enum backed by byte is handled by
        // the byte serializer, and nothing is cached under the enum type itself.
        if (type.IsEnum) {
            return ResolveSerializer(System.Enum.GetUnderlyingType(type));
        }
        // A type implementing IRecordWriter is resolved as its base type. The recursion repeats up
        // the chain while each base type still implements the interface, and the result is not
        // cached under the derived type.
        if (TypeDefaults.ImplementsInterface(type, typeof(IRecordWriter))) {
            return ResolveSerializer(type.BaseType);
        }
        ISerializer serializer;
        // Registered defaults and anything resolved earlier return here without taking the lock.
        if (serializers.TryGetValue(type, out serializer)) {
            return serializer;
        }
        // Each array type gets its own ArrayBinarySerializer, so int[] and int[][] are separate
        // entries. Building one takes no lock, which is where the race described above can occur.
        if (type.IsArray) {
            serializer = CreateArraySerializer(type);
            serializers.TryAdd(type, serializer);
            return serializer;
        }
        // Among interfaces, only generic list interfaces get a serializer; any other interface
        // type throws a plain System.Exception.
        if (type.IsInterface) {
            if (TypedObjectSerializer.IsGenericList(type)) {
                serializer = CreateListSerializer(type);
                serializers.TryAdd(type, serializer);
                return serializer;
            }
            throw new System.Exception(StringTable.GetString(1522911437));
        }
        // The lock on pendingSerializers lets one thread build bags at a time. C# locks are
        // reentrant, so a nested ResolveSerializer call on the building thread enters again and
        // reaches the pending lookup below.
        lock (pendingSerializers) {
            // Checked again under the lock, because another thread may have finished and cached
            // this type while this one waited.
            if (serializers.TryGetValue(type, out serializer)) {
                return serializer;
            }
            PropertyBagSerializer pending;
            // Other threads are held at the lock, so only the building thread can reach this
            // return for a pending type.
            if (pendingSerializers.TryGetValue(type, out pending)) {
                return pending;
            }
            // The bag serializer is seen only by the building thread until its properties are
            // added. A property whose type leads back to this type then finds this same instance
            // instead of recursing without end; other threads wait and get the complete one.
            PropertyBagSerializer bagSerializer = new PropertyBagSerializer(type);
            pendingSerializers.Add(type, bagSerializer);
            // Two passes over the same property list. The first adds every writable property that
            // is not simple; the second adds every simple property, writable or not. For a type
            // with properties A (simple) and B (complex), AddProperty is called for B, then A.
            foreach (System.Reflection.PropertyInfo property in DynamicProxyBuilder.agpn(type)) {
                if (property.CanWrite && !DynamicProxyBuilder.IsSimpleProperty(property)) {
                    bagSerializer.AddProperty(property);
                }
            }
            foreach (System.Reflection.PropertyInfo simpleProperty in DynamicProxyBuilder.agpn(type)) {
                if (DynamicProxyBuilder.IsSimpleProperty(simpleProperty)) {
                    bagSerializer.AddProperty(simpleProperty);
                }
            }
            // The bag is cached before it leaves the pending map, so inside the lock the type is
            // found in one of the two maps from the moment building starts.
            serializers.TryAdd(type, bagSerializer);
            pendingSerializers.Remove(type);
            return bagSerializer;
        }
    }
    /// <summary>
    /// Runs once, from the static constructor. If two of these classes register the same type
    /// through RegisterSerializer, the one called earlier here keeps its serializer.
    /// </summary>
    private static void RegisterDefaults() {
        BinarySerializers.RegisterSerializers();
        SerializerRegistration.RegisterSerializers();
        SerializerRegistry.RegisterSerializers();
    }
    private static ISerializer CreateArraySerializer(System.Type type) {
        return new ArrayBinarySerializer(type);
    }
    /// <summary>
    /// For a generic list interface whose element type is Point, the first generic argument closes
    /// SerializedList&lt;&gt;, giving SerializedList&lt;Point&gt;. Its public static write and read
    /// methods are then found by name and bound into a DelegateSerializer.
    /// </summary>
    private static ISerializer CreateListSerializer(System.Type type) {
        SerializerRegistry2.ReflectedAccessors accessors = new SerializerRegistry2.ReflectedAccessors();
        System.Type listType = typeof(SerializedList<>).MakeGenericType(new System.Type[]{type.GetGenericArguments()[0]});
        accessors.WriteMethod = listType.GetMethod(StringTable.GetString(1522911372), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
        accessors.ReadMethod = listType.GetMethod(StringTable.GetString(1522912124), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
        return new DelegateSerializer(new SerializerRegistry2.ValueWriter(accessors.WriteValue), new SerializerRegistry2.ValueReader(accessors.ReadValue));
    }
    /// <summary>
    /// Holds the two MethodInfo objects. Its instance methods become the ValueWriter and
    /// ValueReader delegates, so each serializer built by CreateListSerializer keeps its own pair.
    /// </summary>
    private sealed class ReflectedAccessors {
        public System.Reflection.MethodInfo WriteMethod;
        public System.Reflection.MethodInfo ReadMethod;
        public ReflectedAccessors() {
        }
        internal void WriteValue(object value, System.IO.BinaryWriter writer) {
            // Static methods are invoked with a null target. Every call builds a new argument
            // array and goes through reflection, and an exception thrown inside the method reaches
            // the caller wrapped in TargetInvocationException.
            WriteMethod.Invoke(null, new object[]{value, writer});
        }
        internal object ReadValue(System.IO.BinaryReader reader) {
            // The read method's result is returned as object, as the ValueReader signature
            // requires.
            return ReadMethod.Invoke(null, new object[]{reader});
        }
    }
    /// <summary>
    /// Signatures that DelegateSerializer wraps: a reader produces one value from the stream, and a
    /// writer puts one value into it.
    /// </summary>
    public delegate object ValueReader(System.IO.BinaryReader reader);
    public delegate void ValueWriter(object value, System.IO.BinaryWriter writer);
}
/// <summary>
/// Converts an int pixel array into a byte buffer block by block. The two public methods differ
/// only in the block routine they pass to ProcessBlocks.
/// </summary>
internal static class PixelBufferConverter {
    public static void CopyInt32ToBytes(int[] pixels, byte[] buffer, SelneNo.Rectangle rectangle) {
        // The null checks run before ProcessBlocks, so a missing array fails with
        // ArgumentNullException before any byte of the buffer is written.
        if (pixels == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522916605));
        }
        if (buffer == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522916582));
        }
        // ColorQuantizer2.Quantize is the per-block routine. It receives the shared writer, the
        // block coordinates, the rectangle and the full source array.
        ProcessBlocks(pixels, buffer, rectangle, new PixelBufferConverter.PixelWriteAction(ColorQuantizer2.Quantize));
    }
    public static void CopyInt32ToBytesAlternate(int[] pixels, byte[] buffer, SelneNo.Rectangle rectangle) {
        if (pixels == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522916587));
        }
        if (buffer == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522916572));
        }
        // Same walk as CopyInt32ToBytes, but each block goes through
        // TextureBlockDecoder.DecodeBlock instead.
        ProcessBlocks(pixels, buffer, rectangle, new PixelBufferConverter.PixelWriteAction(TextureBlockDecoder.DecodeBlock));
    }
    /// <summary>
    /// The action receives block coordinates, not pixel coordinates. All blocks write through one
    /// BitStreamWriter over buffer, so output lands in row-major order: every block of row 0 left
    /// to right, then row 1. For a grid of 3 columns by 2 rows, the calls run (0,0), (1,0), (2,0),
    /// (0,1), (1,1), (2,1) as blockX, blockY.
    /// </summary>
    private static void ProcessBlocks(int[] pixels, byte[] buffer, SelneNo.Rectangle rectangle, PixelBufferConverter.PixelWriteAction action) {
        int row, column;
        int columnCount = GridIndexHelper.CountToBlocks(rectangle.Width);
        int rowCount = GridIndexHelper.CountToBlocks(rectangle.Height);
        // A single writer is created for the whole call, so each block continues where the
        // previous block stopped.
        BitStreamWriter writer = new BitStreamWriter(buffer);
        for (row = 0; row < rowCount; row++) {
            for (column = 0; column < columnCount; column++) {
                action.Invoke(writer, column, row, rectangle, pixels);
            }
        }
    }
    private delegate void PixelWriteAction(BitStreamWriter writer, int blockX, int blockY, SelneNo.Rectangle rectangle, int[] pixels);
}
/// <summary>
/// Row loader that turns each row of int pixels into bytes through the base class's ConvertRow
/// overload, reporting four channels.
/// </summary>
internal sealed class Int32PartialRawDataLoader : PngRowLoader {
    public Int32PartialRawDataLoader(SelneNo.IPartialRawDataLoader loader) : base(loader) {
    }
    /// <summary>
    /// Four channels per pixel, the same factor ConvertRow uses to size its output.
    /// </summary>
    public override int GetChannelCount() {
        return 4;
    }
    protected override byte[] ConvertRow(int[] pixels) {
        int count = pixels.Length;
        // A row of 100 pixels takes a 400-byte buffer from bufferPool. The overload then converts
        // all count pixels, starting at index 0 of both arrays.
        byte[] bytes = bufferPool.aego(count * 4);
        ConvertRow(pixels, 0, bytes, 0, count);
        return bytes;
    }
}
/// <summary>
/// Reads and writes a WMF pie record's three fields in the same order both ways: Radial2, then
/// Radial1, then the rectangle.
/// </summary>
internal sealed class WmfPieRecordHandler2 : WmfRecordHandler {
    public WmfPieRecordHandler2() {
    }
    public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record) {
        SelneNo.FileFormats.Wmf.Objects.WmfPie pie = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfPie;
        // The result of the as cast is used only after this type check, so an object of another
        // kind throws ArgumentException naming both this handler and the object's type.
        if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfPie)) {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }
        // Radial2 is read before Radial1, the reverse of their numbering, and SelectObjectHandle
        // writes them in that same order.
        pie.Radial2 = reader.ReadPointYX();
        pie.Radial1 = reader.ReadPointYX();
        pie.Rectangle = reader.ReadRectangleReversed();
    }
    /// <summary>
    /// Mirrors ProcessRecord field by field. Changing the order in one method but not the other
    /// would swap the radial points of a pie that is written and read back.
    /// </summary>
    public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer) {
        SelneNo.FileFormats.Wmf.Objects.WmfPie pie = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfPie;
        if (pie == null) {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        writer.cjgx(pie.Radial2);
        writer.cjgx(pie.Radial1);
        writer.cjha(pie.Rectangle);
    }
}
/// <summary>
/// Reads and writes a WMF flood-fill record: a color followed by the start point as two 16-bit
/// values.
/// </summary>
internal sealed class WmfFloodFillRecordHandler : WmfRecordHandler {
    public WmfFloodFillRecordHandler() {
    }
    public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record) {
        SelneNo.FileFormats.Wmf.Objects.WmfFloodFill floodFill = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfFloodFill;
        if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfFloodFill)) {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }
        floodFill.ColorRef = reader.ReadColorRef();
        // YStart is read before XStart, and SelectObjectHandle keeps that same Y-then-X order.
        floodFill.YStart = reader.ReadInt16();
        floodFill.XStart = reader.ReadInt16();
    }
    /// <summary>
    /// Mirrors ProcessRecord: the color goes first, then YStart and XStart through cjgo.
    /// </summary>
    public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer) {
        SelneNo.FileFormats.Wmf.Objects.WmfFloodFill floodFill = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfFloodFill;
        if (floodFill == null) {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        writer.cjhb(floodFill.ColorRef);
        writer.cjgo(floodFill.YStart);
        writer.cjgo(floodFill.XStart);
    }
}
/// <summary>
/// Holds two settings and exposes them to PropertyContainer through the entries list. Each setting
/// becomes a getter and setter working on object, together with its value type and two names.
/// </summary>
internal sealed class SettingsContainer : PropertyContainer {
    /// <summary>
    /// Both start at their defaults, 0 and false, until a setter runs.
    /// </summary>
    private int numericSetting;
    private bool flagSetting;
    public SettingsContainer() {
        // Each binding pairs a getter that boxes the field with a setter that unboxes it, and
        // names typeof(int) or typeof(bool) as the value type.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetNumericValue), new System.Action<object>(SetNumericValue), typeof(int), new string[]{StringTable.GetString(1522739034), StringTable.GetString(1522932355)}));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetFlagValue), new System.Action<object>(SetFlagValue), typeof(bool), new string[]{StringTable.GetString(1522739018), StringTable.GetString(1522929846)}));
    }
    public int GetNumericSetting() {
        return numericSetting;
    }
    public void SetNumericSetting(int value) {
        numericSetting = value;
    }
    public bool GetFlagSetting() {
        return flagSetting;
    }
    public void SetFlagSetting(bool value) {
        flagSetting = value;
    }
    private object GetNumericValue() {
        return GetNumericSetting();
    }
    /// <summary>
    /// The unboxing cast accepts only a boxed int. A boxed long or short throws
    /// InvalidCastException, and null throws NullReferenceException.
    /// </summary>
    private void SetNumericValue(object value) {
        SetNumericSetting((int)value);
    }
    private object GetFlagValue() {
        return GetFlagSetting();
    }
    /// <summary>
    /// The same rule applies to the flag: only a boxed bool is accepted, and null throws
    /// NullReferenceException.
    /// </summary>
    private void SetFlagValue(object value) {
        SetFlagSetting((bool)value);
    }
}
