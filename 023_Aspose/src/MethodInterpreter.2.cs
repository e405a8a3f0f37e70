/*
 * Builds a lookup table from integer codes to CacheEntry objects. Each key is the result of Code()
 * on one descriptor read from the supplied ItemCatalog, and each value pairs that descriptor with
 * a handler delegate. The delegates live in static HandlerCache fields. The first build fills each
 * field, and every later build reuses the stored delegate instead of making a new one. As a
 * result, every table shares its delegates, while each call still gets its own dictionary and its
 * own CacheEntry objects. Two descriptors that yield the same code make the build throw rather
 * than return a table.
 */
#pragma warning disable
#nullable enable
using System.Collections.Generic;

internal sealed partial class MethodInterpreter
{
    /// <summary>
    /// Static, so it reads no instance state. The only state it touches outside its own locals is
    /// HandlerCache, whose fields it fills lazily. The catalog parameter is declared non-nullable.
    /// If a null reference were passed anyway, the first descriptor read would fail before any
    /// HandlerCache field is written, because each Add evaluates the key before the handler.
    /// </summary>
    private static Dictionary<int, CacheEntry> BuildDispatchTable(ItemCatalog catalog)
    {
        // The preset capacity of 256 is above the number of Add calls below, which is a little
        // over two hundred. The table therefore fills without resizing its buckets. Adding entries
        // beyond 256 would still work and would only cost one internal resize.
        Dictionary<int, CacheEntry> dictionary = new Dictionary<int, CacheEntry>(256);
        // This shape repeats on every following line. On the first build, DispatchEntry041 is
        // null, so the parenthesised assignment converts OpSetFalse to a delegate, stores it in
        // the field and yields it to CacheEntry. On later builds the field is non-null, so the
        // stored delegate is passed and nothing new is created.
        dictionary.Add(catalog.Descriptor005.Code(), new CacheEntry(catalog.Descriptor005, HandlerCache.DispatchEntry041 ?? (HandlerCache.DispatchEntry041 = OpSetFalse)));
        // Field numbers and descriptor numbers are unrelated; for example, Descriptor099 pairs
        // with DispatchEntry128. When editing a line, change the descriptor, the field and the
        // handler together. Once the field has been set in a running process, changing only the
        // handler name on that line has no effect until the static field is empty again.
        dictionary.Add(catalog.Descriptor099.Code(), new CacheEntry(catalog.Descriptor099, HandlerCache.DispatchEntry128 ?? (HandlerCache.DispatchEntry128 = PushNativeIntValue)));
        // CacheEntry receives the descriptor object itself, not just its code. A single lookup by
        // code therefore yields both the descriptor and the handler meant for it, with no second
        // search through the catalog.
        dictionary.Add(catalog.Descriptor109.Code(), new CacheEntry(catalog.Descriptor109, HandlerCache.DispatchEntry065 ?? (HandlerCache.DispatchEntry065 = OpPushFour)));
        // Dictionary.Add throws ArgumentException when the key already exists. If
        // Descriptor102.Code() returned the same integer as any earlier descriptor, the build
        // would stop here and no dictionary would be returned. HandlerCache fields assigned on the
        // earlier lines would stay set.
        dictionary.Add(catalog.Descriptor102.Code(), new CacheEntry(catalog.Descriptor102, HandlerCache.DispatchEntry048 ?? (HandlerCache.DispatchEntry048 = HandleCompareUnsignedTrue)));
        dictionary.Add(catalog.Descriptor045.Code(), new CacheEntry(catalog.Descriptor045, HandlerCache.DispatchEntry046 ?? (HandlerCache.DispatchEntry046 = HandleCompareUnsignedFalse)));
        // A HandlerCache field must not be shared by two different handlers. Suppose another line
        // used DispatchEntry047 with some other method, and this line had already run. That line
        // would receive HandleDescriptor105's delegate from the field and silently pair its own
        // descriptor with the wrong handler.
        dictionary.Add(catalog.Descriptor105.Code(), new CacheEntry(catalog.Descriptor105, HandlerCache.DispatchEntry047 ?? (HandlerCache.DispatchEntry047 = HandleDescriptor105)));
        // The handler is only turned into a delegate here and is not invoked. Anything it does,
        // including any exception it raises, happens later, when code holding the returned table
        // calls the entry's handler.
        dictionary.Add(catalog.Descriptor154.Code(), new CacheEntry(catalog.Descriptor154, HandlerCache.DispatchEntry031 ?? (HandlerCache.DispatchEntry031 = HandleThrowOperation)));
        dictionary.Add(catalog.Descriptor166.Code(), new CacheEntry(catalog.Descriptor166, HandlerCache.DispatchEntry089 ?? (HandlerCache.DispatchEntry089 = StoreConvertedUInt)));
        // BuildDispatchTable has no instance, so every handler named in these lines must be
        // reachable without a MethodInterpreter object. That is what lets one cached delegate
        // serve every table, whichever catalog it was built from.
        dictionary.Add(catalog.Descriptor215.Code(), new CacheEntry(catalog.Descriptor215, HandlerCache.DispatchEntry173 ?? (HandlerCache.DispatchEntry173 = SetStaticFieldValue)));
        dictionary.Add(catalog.Descriptor026.Code(), new CacheEntry(catalog.Descriptor026, HandlerCache.DispatchEntry022 ?? (HandlerCache.DispatchEntry022 = OpPushOneInt)));
        dictionary.Add(catalog.Descriptor038.Code(), new CacheEntry(catalog.Descriptor038, HandlerCache.DispatchEntry102 ?? (HandlerCache.DispatchEntry102 = HandleConvertToDouble)));
        // The key is computed from the descriptor object held by the catalog passed in, while the
        // handler comes from the shared cache. Tables built from two different catalogs therefore
        // hold the same delegate for this slot, keyed by whatever Code() returns for each
        // catalog's Descriptor020.
        dictionary.Add(catalog.Descriptor020.Code(), new CacheEntry(catalog.Descriptor020, HandlerCache.DispatchEntry086 ?? (HandlerCache.DispatchEntry086 = OpBranchIfSameValue)));
        dictionary.Add(catalog.Descriptor121.Code(), new CacheEntry(catalog.Descriptor121, HandlerCache.DispatchEntry156 ?? (HandlerCache.DispatchEntry156 = HandleDescriptor121)));
        dictionary.Add(catalog.Descriptor092.Code(), new CacheEntry(catalog.Descriptor092, HandlerCache.DispatchEntry144 ?? (HandlerCache.DispatchEntry144 = HandleLoadFieldAddress)));
        // Worked example: if Descriptor096.Code() returned 40, the table would map key 40 to a
        // CacheEntry holding Descriptor096 and the delegate stored in DispatchEntry093. Looking up
        // 40 in the returned dictionary is then the way to reach that pair.
        dictionary.Add(catalog.Descriptor096.Code(), new CacheEntry(catalog.Descriptor096, HandlerCache.DispatchEntry093 ?? (HandlerCache.DispatchEntry093 = OpBranchIfEqualValues)));
        dictionary.Add(catalog.Descriptor144.Code(), new CacheEntry(catalog.Descriptor144, HandlerCache.DispatchEntry118 ?? (HandlerCache.DispatchEntry118 = SetFlagFalse)));
        dictionary.Add(catalog.Descriptor028.Code(), new CacheEntry(catalog.Descriptor028, HandlerCache.DispatchEntry121 ?? (HandlerCache.DispatchEntry121 = ConvToInt16)));
        // Insertion order has no effect on lookups. These lines can be moved around without
        // changing which handler a code reaches, as long as no two keys collide. Enumerating the
        // dictionary is not something to rely on for reproducing this order.
        dictionary.Add(catalog.Descriptor012.Code(), new CacheEntry(catalog.Descriptor012, HandlerCache.DispatchEntry130 ?? (HandlerCache.DispatchEntry130 = CastOrThrow)));
        dictionary.Add(catalog.Descriptor034.Code(), new CacheEntry(catalog.Descriptor034, HandlerCache.DispatchEntry054 ?? (HandlerCache.DispatchEntry054 = PushBoolFalse)));
        // Within one Add, the key expression runs before the handler expression. If
        // Descriptor146.Code() threw, DispatchEntry042 would stay as it was for this line, while
        // fields filled by the lines above would already be set.
        dictionary.Add(catalog.Descriptor146.Code(), new CacheEntry(catalog.Descriptor146, HandlerCache.DispatchEntry042 ?? (HandlerCache.DispatchEntry042 = HandleDescriptor146)));
        dictionary.Add(catalog.Descriptor067.Code(), new CacheEntry(catalog.Descriptor067, HandlerCache.DispatchEntry050 ?? (HandlerCache.DispatchEntry050 = OpPushBoolPair)));
        dictionary.Add(catalog.Descriptor208.Code(), new CacheEntry(catalog.Descriptor208, HandlerCache.DispatchEntry106 ?? (HandlerCache.DispatchEntry106 = PushFalse)));
        dictionary.Add(catalog.Descriptor119.Code(), new CacheEntry(catalog.Descriptor119, HandlerCache.DispatchEntry163 ?? (HandlerCache.DispatchEntry163 = HandleLoadUInt16)));
        dictionary.Add(catalog.Descriptor104.Code(), new CacheEntry(catalog.Descriptor104, HandlerCache.DispatchEntry026 ?? (HandlerCache.DispatchEntry026 = HandleLoadOperand)));
        // Reading the field and assigning it are separate steps. Two threads running their first
        // build at the same moment could each create a delegate for PopAndDiscard. Whichever one
        // ends up stored or passed to CacheEntry refers to that same method.
        dictionary.Add(catalog.Descriptor097.Code(), new CacheEntry(catalog.Descriptor097, HandlerCache.DispatchEntry059 ?? (HandlerCache.DispatchEntry059 = PopAndDiscard)));
        dictionary.Add(catalog.Descriptor016.Code(), new CacheEntry(catalog.Descriptor016, HandlerCache.DispatchEntry020 ?? (HandlerCache.DispatchEntry020 = HandleLoadIndexedInt)));
        dictionary.Add(catalog.Descriptor190.Code(), new CacheEntry(catalog.Descriptor190, HandlerCache.DispatchEntry190 ?? (HandlerCache.DispatchEntry190 = HandleUnsupportedCall)));
        dictionary.Add(catalog.Descriptor103.Code(), new CacheEntry(catalog.Descriptor103, HandlerCache.DispatchEntry192 ?? (HandlerCache.DispatchEntry192 = ThrowNotSupportedC)));
        dictionary.Add(catalog.Descriptor194.Code(), new CacheEntry(catalog.Descriptor194, HandlerCache.DispatchEntry061 ?? (HandlerCache.DispatchEntry061 = PushZero)));
        dictionary.Add(catalog.Descriptor019.Code(), new CacheEntry(catalog.Descriptor019, HandlerCache.DispatchEntry127 ?? (HandlerCache.DispatchEntry127 = HandleConvertToUInt64)));
        dictionary.Add(catalog.Descriptor051.Code(), new CacheEntry(catalog.Descriptor051, HandlerCache.DispatchEntry005 ?? (HandlerCache.DispatchEntry005 = HandleLoadIntZero)));
        // The right operand of ?? is evaluated only when the field is null. The conversion of
        // OpNop to a delegate therefore happens only while DispatchEntry001 is still empty, and
        // never again once it holds a value.
        dictionary.Add(catalog.Descriptor122.Code(), new CacheEntry(catalog.Descriptor122, HandlerCache.DispatchEntry001 ?? (HandlerCache.DispatchEntry001 = OpNop)));
        dictionary.Add(catalog.Descriptor089.Code(), new CacheEntry(catalog.Descriptor089, HandlerCache.DispatchEntry025 ?? (HandlerCache.DispatchEntry025 = LoadMethodHandle)));
        dictionary.Add(catalog.Descriptor030.Code(), new CacheEntry(catalog.Descriptor030, HandlerCache.DispatchEntry029 ?? (HandlerCache.DispatchEntry029 = HandleDescriptor030)));
        dictionary.Add(catalog.Descriptor152.Code(), new CacheEntry(catalog.Descriptor152, HandlerCache.DispatchEntry136 ?? (HandlerCache.DispatchEntry136 = HandleReturn)));
        dictionary.Add(catalog.Descriptor149.Code(), new CacheEntry(catalog.Descriptor149, HandlerCache.DispatchEntry172 ?? (HandlerCache.DispatchEntry172 = HandleStoreField)));
        dictionary.Add(catalog.Descriptor074.Code(), new CacheEntry(catalog.Descriptor074, HandlerCache.DispatchEntry164 ?? (HandlerCache.DispatchEntry164 = OpPushUInt32Token)));
        dictionary.Add(catalog.Descriptor159.Code(), new CacheEntry(catalog.Descriptor159, HandlerCache.DispatchEntry141 ?? (HandlerCache.DispatchEntry141 = HandleLoadField)));
        dictionary.Add(catalog.Descriptor009.Code(), new CacheEntry(catalog.Descriptor009, HandlerCache.DispatchEntry184 ?? (HandlerCache.DispatchEntry184 = OpLoadMethodRef)));
        // Only the codes produced by descriptors named in these lines become keys. Any other
        // integer, such as a code from a descriptor left out of this list, is simply absent from
        // the returned table.
        dictionary.Add(catalog.Descriptor203.Code(), new CacheEntry(catalog.Descriptor203, HandlerCache.DispatchEntry006 ?? (HandlerCache.DispatchEntry006 = HandleLoadConstant1)));
        dictionary.Add(catalog.Descriptor055.Code(), new CacheEntry(catalog.Descriptor055, HandlerCache.DispatchEntry028 ?? (HandlerCache.DispatchEntry028 = HandlePop)));
        dictionary.Add(catalog.Descriptor110.Code(), new CacheEntry(catalog.Descriptor110, HandlerCache.DispatchEntry179 ?? (HandlerCache.DispatchEntry179 = HandleDescriptor110)));
        dictionary.Add(catalog.Descriptor184.Code(), new CacheEntry(catalog.Descriptor184, HandlerCache.DispatchEntry043 ?? (HandlerCache.DispatchEntry043 = PushFalseFalse)));
        dictionary.Add(catalog.Descriptor128.Code(), new CacheEntry(catalog.Descriptor128, HandlerCache.DispatchEntry036 ?? (HandlerCache.DispatchEntry036 = PopValueB)));
        dictionary.Add(catalog.Descriptor037.Code(), new CacheEntry(catalog.Descriptor037, HandlerCache.DispatchEntry030 ?? (HandlerCache.DispatchEntry030 = PopValueD)));
        dictionary.Add(catalog.Descriptor124.Code(), new CacheEntry(catalog.Descriptor124, HandlerCache.DispatchEntry166 ?? (HandlerCache.DispatchEntry166 = HandleLoadDouble)));
        dictionary.Add(catalog.Descriptor043.Code(), new CacheEntry(catalog.Descriptor043, HandlerCache.DispatchEntry015 ?? (HandlerCache.DispatchEntry015 = PushInt2)));
        dictionary.Add(catalog.Descriptor168.Code(), new CacheEntry(catalog.Descriptor168, HandlerCache.DispatchEntry014 ?? (HandlerCache.DispatchEntry014 = PushInt1)));
        dictionary.Add(catalog.Descriptor066.Code(), new CacheEntry(catalog.Descriptor066, HandlerCache.DispatchEntry016 ?? (HandlerCache.DispatchEntry016 = OpPushMethodById)));
        // To add a new pairing, write one more Add line with the catalog's descriptor, a
        // HandlerCache field that no other line uses, and the handler. The field's number does not
        // need to follow any sequence, because only its uniqueness matters.
        dictionary.Add(catalog.Descriptor008.Code(), new CacheEntry(catalog.Descriptor008, HandlerCache.DispatchEntry186 ?? (HandlerCache.DispatchEntry186 = ApplyMethodHandle)));
        dictionary.Add(catalog.Descriptor123.Code(), new CacheEntry(catalog.Descriptor123, HandlerCache.DispatchEntry055 ?? (HandlerCache.DispatchEntry055 = PushTrueValue2)));
        dictionary.Add(catalog.Descriptor180.Code(), new CacheEntry(catalog.Descriptor180, HandlerCache.DispatchEntry107 ?? (HandlerCache.DispatchEntry107 = HandleDescriptor180)));
        dictionary.Add(catalog.Descriptor111.Code(), new CacheEntry(catalog.Descriptor111, HandlerCache.DispatchEntry011 ?? (HandlerCache.DispatchEntry011 = OpPushIntegerToken)));
        dictionary.Add(catalog.Descriptor214.Code(), new CacheEntry(catalog.Descriptor214, HandlerCache.DispatchEntry098 ?? (HandlerCache.DispatchEntry098 = HandleNewObject)));
        dictionary.Add(catalog.Descriptor213.Code(), new CacheEntry(catalog.Descriptor213, HandlerCache.DispatchEntry120 ?? (HandlerCache.DispatchEntry120 = ConvertToSByte)));
        dictionary.Add(catalog.Descriptor179.Code(), new CacheEntry(catalog.Descriptor179, HandlerCache.DispatchEntry033 ?? (HandlerCache.DispatchEntry033 = HandleDescriptor179)));
        dictionary.Add(catalog.Descriptor041.Code(), new CacheEntry(catalog.Descriptor041, HandlerCache.DispatchEntry171 ?? (HandlerCache.DispatchEntry171 = LoadTokenHandle)));
        dictionary.Add(catalog.Descriptor010.Code(), new CacheEntry(catalog.Descriptor010, HandlerCache.DispatchEntry181 ?? (HandlerCache.DispatchEntry181 = OpPushNullType)));
        dictionary.Add(catalog.Descriptor084.Code(), new CacheEntry(catalog.Descriptor084, HandlerCache.DispatchEntry067 ?? (HandlerCache.DispatchEntry067 = HandleLoadConstant6)));
        dictionary.Add(catalog.Descriptor053.Code(), new CacheEntry(catalog.Descriptor053, HandlerCache.DispatchEntry152 ?? (HandlerCache.DispatchEntry152 = PushUInt16Type)));
        dictionary.Add(catalog.Descriptor002.Code(), new CacheEntry(catalog.Descriptor002, HandlerCache.DispatchEntry154 ?? (HandlerCache.DispatchEntry154 = PushFloatType)));
        dictionary.Add(catalog.Descriptor052.Code(), new CacheEntry(catalog.Descriptor052, HandlerCache.DispatchEntry196 ?? (HandlerCache.DispatchEntry196 = PushTypeToken)));
        dictionary.Add(catalog.Descriptor133.Code(), new CacheEntry(catalog.Descriptor133, HandlerCache.DispatchEntry051 ?? (HandlerCache.DispatchEntry051 = PushTrueTrue)));
        dictionary.Add(catalog.Descriptor212.Code(), new CacheEntry(catalog.Descriptor212, HandlerCache.DispatchEntry160 ?? (HandlerCache.DispatchEntry160 = PushInt32Type2)));
        // Removing a line drops its code from every table built afterwards. A HandlerCache field
        // filled by an earlier build keeps its delegate, but nothing here reads it any more.
        dictionary.Add(catalog.Descriptor047.Code(), new CacheEntry(catalog.Descriptor047, HandlerCache.DispatchEntry008 ?? (HandlerCache.DispatchEntry008 = HandleLoadConstant3)));
        dictionary.Add(catalog.Descriptor063.Code(), new CacheEntry(catalog.Descriptor063, HandlerCache.DispatchEntry176 ?? (HandlerCache.DispatchEntry176 = StoreShortArrayElement)));
        dictionary.Add(catalog.Descriptor061.Code(), new CacheEntry(catalog.Descriptor061, HandlerCache.DispatchEntry115 ?? (HandlerCache.DispatchEntry115 = OpPushTrue)));
        dictionary.Add(catalog.Descriptor024.Code(), new CacheEntry(catalog.Descriptor024, HandlerCache.DispatchEntry122 ?? (HandlerCache.DispatchEntry122 = HandleDescriptor024)));
        dictionary.Add(catalog.Descriptor182.Code(), new CacheEntry(catalog.Descriptor182, HandlerCache.DispatchEntry149 ?? (HandlerCache.DispatchEntry149 = PushInt32Type)));
        dictionary.Add(catalog.Descriptor058.Code(), new CacheEntry(catalog.Descriptor058, HandlerCache.DispatchEntry123 ?? (HandlerCache.DispatchEntry123 = ConvertToNativeInt)));
        dictionary.Add(catalog.Descriptor201.Code(), new CacheEntry(catalog.Descriptor201, HandlerCache.DispatchEntry058 ?? (HandlerCache.DispatchEntry058 = OpDuplicate)));
        dictionary.Add(catalog.Descriptor192.Code(), new CacheEntry(catalog.Descriptor192, HandlerCache.DispatchEntry169 ?? (HandlerCache.DispatchEntry169 = CreateArrayValue)));
        dictionary.Add(catalog.Descriptor131.Code(), new CacheEntry(catalog.Descriptor131, HandlerCache.DispatchEntry023 ?? (HandlerCache.DispatchEntry023 = HandleDescriptor131)));
        dictionary.Add(catalog.Descriptor029.Code(), new CacheEntry(catalog.Descriptor029, HandlerCache.DispatchEntry125 ?? (HandlerCache.DispatchEntry125 = HandleConvertToUInt16)));
        dictionary.Add(catalog.Descriptor013.Code(), new CacheEntry(catalog.Descriptor013, HandlerCache.DispatchEntry124 ?? (HandlerCache.DispatchEntry124 = HandleConvertToByte)));
        dictionary.Add(catalog.Descriptor147.Code(), new CacheEntry(catalog.Descriptor147, HandlerCache.DispatchEntry189 ?? (HandlerCache.DispatchEntry189 = OpBreak)));
        dictionary.Add(catalog.Descriptor014.Code(), new CacheEntry(catalog.Descriptor014, HandlerCache.DispatchEntry109 ?? (HandlerCache.DispatchEntry109 = ConvertToDouble)));
        dictionary.Add(catalog.Descriptor139.Code(), new CacheEntry(catalog.Descriptor139, HandlerCache.DispatchEntry185 ?? (HandlerCache.DispatchEntry185 = LoadFunctionPointer)));
        dictionary.Add(catalog.Descriptor205.Code(), new CacheEntry(catalog.Descriptor205, HandlerCache.DispatchEntry131 ?? (HandlerCache.DispatchEntry131 = CastToType)));
        // The delegate given to this CacheEntry is the same object stored in DispatchEntry057.
        // Entries for Descriptor173 in tables built at different times therefore hold
        // reference-identical handlers, even though the CacheEntry objects themselves are new each
        // time.
        dictionary.Add(catalog.Descriptor173.Code(), new CacheEntry(catalog.Descriptor173, HandlerCache.DispatchEntry057 ?? (HandlerCache.DispatchEntry057 = PushValue)));
        dictionary.Add(catalog.Descriptor187.Code(), new CacheEntry(catalog.Descriptor187, HandlerCache.DispatchEntry060 ?? (HandlerCache.DispatchEntry060 = PushValue2)));
        dictionary.Add(catalog.Descriptor185.Code(), new CacheEntry(catalog.Descriptor185, HandlerCache.DispatchEntry070 ?? (HandlerCache.DispatchEntry070 = HandlePushMinusOne)));
        dictionary.Add(catalog.Descriptor177.Code(), new CacheEntry(catalog.Descriptor177, HandlerCache.DispatchEntry139 ?? (HandlerCache.DispatchEntry139 = LoadArrayElementAddress)));
        dictionary.Add(catalog.Descriptor018.Code(), new CacheEntry(catalog.Descriptor018, HandlerCache.DispatchEntry092 ?? (HandlerCache.DispatchEntry092 = CallOnEquality)));
        dictionary.Add(catalog.Descriptor093.Code(), new CacheEntry(catalog.Descriptor093, HandlerCache.DispatchEntry100 ?? (HandlerCache.DispatchEntry100 = HandleBranchIfZero)));
        dictionary.Add(catalog.Descriptor171.Code(), new CacheEntry(catalog.Descriptor171, HandlerCache.DispatchEntry069 ?? (HandlerCache.DispatchEntry069 = HandleLoadConstant8)));
        dictionary.Add(catalog.Descriptor191.Code(), new CacheEntry(catalog.Descriptor191, HandlerCache.DispatchEntry103 ?? (HandlerCache.DispatchEntry103 = ClearFlag)));
        dictionary.Add(catalog.Descriptor162.Code(), new CacheEntry(catalog.Descriptor162, HandlerCache.DispatchEntry113 ?? (HandlerCache.DispatchEntry113 = PushTrueValue)));
        dictionary.Add(catalog.Descriptor178.Code(), new CacheEntry(catalog.Descriptor178, HandlerCache.DispatchEntry040 ?? (HandlerCache.DispatchEntry040 = MultiplyOp)));
        // Each handler must match the delegate type of its HandlerCache field for the method-group
        // conversion to compile. A method with an incompatible signature is rejected at build
        // time, not when the table is constructed.
        dictionary.Add(catalog.Descriptor206.Code(), new CacheEntry(catalog.Descriptor206, HandlerCache.DispatchEntry187 ?? (HandlerCache.DispatchEntry187 = InvokeWithArguments)));
        dictionary.Add(catalog.Descriptor155.Code(), new CacheEntry(catalog.Descriptor155, HandlerCache.DispatchEntry007 ?? (HandlerCache.DispatchEntry007 = OpPushTwo)));
        dictionary.Add(catalog.Descriptor094.Code(), new CacheEntry(catalog.Descriptor094, HandlerCache.DispatchEntry119 ?? (HandlerCache.DispatchEntry119 = OpPushTrueValue)));
        dictionary.Add(catalog.Descriptor011.Code(), new CacheEntry(catalog.Descriptor011, HandlerCache.DispatchEntry095 ?? (HandlerCache.DispatchEntry095 = HandleConditionalBranch)));
        dictionary.Add(catalog.Descriptor073.Code(), new CacheEntry(catalog.Descriptor073, HandlerCache.DispatchEntry147 ?? (HandlerCache.DispatchEntry147 = HandleDescriptor073)));
        dictionary.Add(catalog.Descriptor085.Code(), new CacheEntry(catalog.Descriptor085, HandlerCache.DispatchEntry034 ?? (HandlerCache.DispatchEntry034 = HandleDescriptor085)));
        dictionary.Add(catalog.Descriptor181.Code(), new CacheEntry(catalog.Descriptor181, HandlerCache.DispatchEntry162 ?? (HandlerCache.DispatchEntry162 = PushByteType)));
        dictionary.Add(catalog.Descriptor186.Code(), new CacheEntry(catalog.Descriptor186, HandlerCache.DispatchEntry024 ?? (HandlerCache.DispatchEntry024 = HandleStoreAtIndex)));
        // OpEmptyHandler is cached in DispatchEntry202.
        dictionary.Add(catalog.Descriptor006.Code(), new CacheEntry(catalog.Descriptor006, HandlerCache.DispatchEntry202 ?? (HandlerCache.DispatchEntry202 = OpEmptyHandler)));
        // On the very first build, the fields are filled in the order of these lines. If that
        // build throws partway through, the fields already set keep their delegates, and a later
        // successful build fills only the fields that are still null.
        dictionary.Add(catalog.Descriptor189.Code(), new CacheEntry(catalog.Descriptor189, HandlerCache.DispatchEntry205 ?? (HandlerCache.DispatchEntry205 = OpPopScope)));
        dictionary.Add(catalog.Descriptor080.Code(), new CacheEntry(catalog.Descriptor080, HandlerCache.DispatchEntry201 ?? (HandlerCache.DispatchEntry201 = SetFieldType)));
        dictionary.Add(catalog.Descriptor071.Code(), new CacheEntry(catalog.Descriptor071, HandlerCache.DispatchEntry170 ?? (HandlerCache.DispatchEntry170 = ArrayLength)));
        dictionary.Add(catalog.Descriptor079.Code(), new CacheEntry(catalog.Descriptor079, HandlerCache.DispatchEntry087 ?? (HandlerCache.DispatchEntry087 = CompareAndStore)));
        dictionary.Add(catalog.Descriptor042.Code(), new CacheEntry(catalog.Descriptor042, HandlerCache.DispatchEntry168 ?? (HandlerCache.DispatchEntry168 = OpPushModuleType)));
        dictionary.Add(catalog.Descriptor070.Code(), new CacheEntry(catalog.Descriptor070, HandlerCache.DispatchEntry112 ?? (HandlerCache.DispatchEntry112 = PushTrueBool)));
        dictionary.Add(catalog.Descriptor134.Code(), new CacheEntry(catalog.Descriptor134, HandlerCache.DispatchEntry044 ?? (HandlerCache.DispatchEntry044 = HandleCompareEqualFlags)));
        dictionary.Add(catalog.Descriptor050.Code(), new CacheEntry(catalog.Descriptor050, HandlerCache.DispatchEntry138 ?? (HandlerCache.DispatchEntry138 = DuplicateValue)));
        dictionary.Add(catalog.Descriptor164.Code(), new CacheEntry(catalog.Descriptor164, HandlerCache.DispatchEntry027 ?? (HandlerCache.DispatchEntry027 = InvokeMethodDispatch)));
        dictionary.Add(catalog.Descriptor160.Code(), new CacheEntry(catalog.Descriptor160, HandlerCache.DispatchEntry142 ?? (HandlerCache.DispatchEntry142 = OpLoadField)));
        // Keys use ordinary int equality, so zero, negative numbers and any other int value work
        // as keys. Two descriptors differ in the table only if their codes differ.
        dictionary.Add(catalog.Descriptor141.Code(), new CacheEntry(catalog.Descriptor141, HandlerCache.DispatchEntry204 ?? (HandlerCache.DispatchEntry204 = LoadLocalBlock)));
        dictionary.Add(catalog.Descriptor207.Code(), new CacheEntry(catalog.Descriptor207, HandlerCache.DispatchEntry104 ?? (HandlerCache.DispatchEntry104 = DisableFlag)));
        dictionary.Add(catalog.Descriptor015.Code(), new CacheEntry(catalog.Descriptor015, HandlerCache.DispatchEntry145 ?? (HandlerCache.DispatchEntry145 = NewArrayFromSize)));
        dictionary.Add(catalog.Descriptor112.Code(), new CacheEntry(catalog.Descriptor112, HandlerCache.DispatchEntry188 ?? (HandlerCache.DispatchEntry188 = HandleCheckFiniteFloat)));
        dictionary.Add(catalog.Descriptor170.Code(), new CacheEntry(catalog.Descriptor170, HandlerCache.DispatchEntry073 ?? (HandlerCache.DispatchEntry073 = CompareEqual)));
        dictionary.Add(catalog.Descriptor136.Code(), new CacheEntry(catalog.Descriptor136, HandlerCache.DispatchEntry078 ?? (HandlerCache.DispatchEntry078 = OpPopToStack)));
        dictionary.Add(catalog.Descriptor054.Code(), new CacheEntry(catalog.Descriptor054, HandlerCache.DispatchEntry094 ?? (HandlerCache.DispatchEntry094 = OpBranchIfFalse)));
        dictionary.Add(catalog.Descriptor057.Code(), new CacheEntry(catalog.Descriptor057, HandlerCache.DispatchEntry158 ?? (HandlerCache.DispatchEntry158 = HandleLoadSByte)));
        dictionary.Add(catalog.Descriptor059.Code(), new CacheEntry(catalog.Descriptor059, HandlerCache.DispatchEntry191 ?? (HandlerCache.DispatchEntry191 = InitObject)));
        dictionary.Add(catalog.Descriptor157.Code(), new CacheEntry(catalog.Descriptor157, HandlerCache.DispatchEntry198 ?? (HandlerCache.DispatchEntry198 = HandleUnsupportedOpcode)));
        dictionary.Add(catalog.Descriptor083.Code(), new CacheEntry(catalog.Descriptor083, HandlerCache.DispatchEntry074 ?? (HandlerCache.DispatchEntry074 = OpCompareNotEqual)));
        dictionary.Add(catalog.Descriptor098.Code(), new CacheEntry(catalog.Descriptor098, HandlerCache.DispatchEntry039 ?? (HandlerCache.DispatchEntry039 = PushTypeOfValue)));
        dictionary.Add(catalog.Descriptor062.Code(), new CacheEntry(catalog.Descriptor062, HandlerCache.DispatchEntry019 ?? (HandlerCache.DispatchEntry019 = OpPushIntegerValue)));
        dictionary.Add(catalog.Descriptor107.Code(), new CacheEntry(catalog.Descriptor107, HandlerCache.DispatchEntry146 ?? (HandlerCache.DispatchEntry146 = HandleDescriptor107)));
        dictionary.Add(catalog.Descriptor142.Code(), new CacheEntry(catalog.Descriptor142, HandlerCache.DispatchEntry137 ?? (HandlerCache.DispatchEntry137 = HandleDescriptor142)));
        // Nothing here checks that a handler suits its descriptor. The pairing of Descriptor199
        // with StoreIntValue exists only because this line states it, so a mistake in these lines
        // shows up only when the entry is used.
        dictionary.Add(catalog.Descriptor199.Code(), new CacheEntry(catalog.Descriptor199, HandlerCache.DispatchEntry003 ?? (HandlerCache.DispatchEntry003 = StoreIntValue)));
        dictionary.Add(catalog.Descriptor211.Code(), new CacheEntry(catalog.Descriptor211, HandlerCache.DispatchEntry178 ?? (HandlerCache.DispatchEntry178 = OpStoreArrayElement)));
        dictionary.Add(catalog.Descriptor001.Code(), new CacheEntry(catalog.Descriptor001, HandlerCache.DispatchEntry143 ?? (HandlerCache.DispatchEntry143 = OpLoadStaticField)));
        dictionary.Add(catalog.Descriptor069.Code(), new CacheEntry(catalog.Descriptor069, HandlerCache.DispatchEntry091 ?? (HandlerCache.DispatchEntry091 = CompareAndStoreFlag)));
        dictionary.Add(catalog.Descriptor017.Code(), new CacheEntry(catalog.Descriptor017, HandlerCache.DispatchEntry108 ?? (HandlerCache.DispatchEntry108 = HandleDescriptor017)));
        dictionary.Add(catalog.Descriptor156.Code(), new CacheEntry(catalog.Descriptor156, HandlerCache.DispatchEntry071 ?? (HandlerCache.DispatchEntry071 = OpCompareLess)));
        dictionary.Add(catalog.Descriptor145.Code(), new CacheEntry(catalog.Descriptor145, HandlerCache.DispatchEntry157 ?? (HandlerCache.DispatchEntry157 = PushObjectType)));
        dictionary.Add(catalog.Descriptor196.Code(), new CacheEntry(catalog.Descriptor196, HandlerCache.DispatchEntry114 ?? (HandlerCache.DispatchEntry114 = SetFlagTrue)));
        dictionary.Add(catalog.Descriptor106.Code(), new CacheEntry(catalog.Descriptor106, HandlerCache.DispatchEntry200 ?? (HandlerCache.DispatchEntry200 = HandleUnsupportedStore)));
        dictionary.Add(catalog.Descriptor137.Code(), new CacheEntry(catalog.Descriptor137, HandlerCache.DispatchEntry077 ?? (HandlerCache.DispatchEntry077 = HandleDescriptor137)));
        dictionary.Add(catalog.Descriptor090.Code(), new CacheEntry(catalog.Descriptor090, HandlerCache.DispatchEntry197 ?? (HandlerCache.DispatchEntry197 = PopValueC)));
        dictionary.Add(catalog.Descriptor130.Code(), new CacheEntry(catalog.Descriptor130, HandlerCache.DispatchEntry117 ?? (HandlerCache.DispatchEntry117 = HandleCheckOverflow)));
        dictionary.Add(catalog.Descriptor077.Code(), new CacheEntry(catalog.Descriptor077, HandlerCache.DispatchEntry096 ?? (HandlerCache.DispatchEntry096 = LoadVirtualFunction)));
        dictionary.Add(catalog.Descriptor176.Code(), new CacheEntry(catalog.Descriptor176, HandlerCache.DispatchEntry066 ?? (HandlerCache.DispatchEntry066 = HandleDescriptor176)));
        dictionary.Add(catalog.Descriptor076.Code(), new CacheEntry(catalog.Descriptor076, HandlerCache.DispatchEntry159 ?? (HandlerCache.DispatchEntry159 = HandleLoadInt16)));
        // Every handler delegate is created during the first build, whether or not its code is
        // ever looked up afterwards. Later builds skip that work entirely.
        dictionary.Add(catalog.Descriptor132.Code(), new CacheEntry(catalog.Descriptor132, HandlerCache.DispatchEntry049 ?? (HandlerCache.DispatchEntry049 = OpPushFalseBool)));
        dictionary.Add(catalog.Descriptor138.Code(), new CacheEntry(catalog.Descriptor138, HandlerCache.DispatchEntry116 ?? (HandlerCache.DispatchEntry116 = OpPushTrueFlag)));
        dictionary.Add(catalog.Descriptor088.Code(), new CacheEntry(catalog.Descriptor088, HandlerCache.DispatchEntry012 ?? (HandlerCache.DispatchEntry012 = PushEnumValue)));
        dictionary.Add(catalog.Descriptor120.Code(), new CacheEntry(catalog.Descriptor120, HandlerCache.DispatchEntry063 ?? (HandlerCache.DispatchEntry063 = HandleLoadConstant2)));
        dictionary.Add(catalog.Descriptor114.Code(), new CacheEntry(catalog.Descriptor114, HandlerCache.DispatchEntry004 ?? (HandlerCache.DispatchEntry004 = HandleLoadIndexedOperand)));
        dictionary.Add(catalog.Descriptor091.Code(), new CacheEntry(catalog.Descriptor091, HandlerCache.DispatchEntry080 ?? (HandlerCache.DispatchEntry080 = SwapPop)));
        dictionary.Add(catalog.Descriptor197.Code(), new CacheEntry(catalog.Descriptor197, HandlerCache.DispatchEntry062 ?? (HandlerCache.DispatchEntry062 = OpPushOne)));
        dictionary.Add(catalog.Descriptor023.Code(), new CacheEntry(catalog.Descriptor023, HandlerCache.DispatchEntry182 ?? (HandlerCache.DispatchEntry182 = HandlePushTypeConstant)));
        dictionary.Add(catalog.Descriptor033.Code(), new CacheEntry(catalog.Descriptor033, HandlerCache.DispatchEntry018 ?? (HandlerCache.DispatchEntry018 = PushIntConstant)));
        dictionary.Add(catalog.Descriptor040.Code(), new CacheEntry(catalog.Descriptor040, HandlerCache.DispatchEntry165 ?? (HandlerCache.DispatchEntry165 = PushFloatType2)));
        dictionary.Add(catalog.Descriptor108.Code(), new CacheEntry(catalog.Descriptor108, HandlerCache.DispatchEntry017 ?? (HandlerCache.DispatchEntry017 = HandleDescriptor108)));
        dictionary.Add(catalog.Descriptor095.Code(), new CacheEntry(catalog.Descriptor095, HandlerCache.DispatchEntry153 ?? (HandlerCache.DispatchEntry153 = OpPushUInt32Type)));
        dictionary.Add(catalog.Descriptor115.Code(), new CacheEntry(catalog.Descriptor115, HandlerCache.DispatchEntry132 ?? (HandlerCache.DispatchEntry132 = OpPushNull)));
        dictionary.Add(catalog.Descriptor021.Code(), new CacheEntry(catalog.Descriptor021, HandlerCache.DispatchEntry195 ?? (HandlerCache.DispatchEntry195 = ThrowNotSupportedD)));
        dictionary.Add(catalog.Descriptor198.Code(), new CacheEntry(catalog.Descriptor198, HandlerCache.DispatchEntry126 ?? (HandlerCache.DispatchEntry126 = HandleDescriptor198)));
        // catalog.Descriptor148 is read twice, once for the key and once for the CacheEntry. The
        // stored descriptor is the one whose code became the key only if both reads give the same
        // object.
        dictionary.Add(catalog.Descriptor148.Code(), new CacheEntry(catalog.Descriptor148, HandlerCache.DispatchEntry110 ?? (HandlerCache.DispatchEntry110 = PushTrueBranch)));
        dictionary.Add(catalog.Descriptor183.Code(), new CacheEntry(catalog.Descriptor183, HandlerCache.DispatchEntry088 ?? (HandlerCache.DispatchEntry088 = OpBranchIfSame)));
        dictionary.Add(catalog.Descriptor153.Code(), new CacheEntry(catalog.Descriptor153, HandlerCache.DispatchEntry151 ?? (HandlerCache.DispatchEntry151 = HandleLoadTypeByte)));
        dictionary.Add(catalog.Descriptor081.Code(), new CacheEntry(catalog.Descriptor081, HandlerCache.DispatchEntry072 ?? (HandlerCache.DispatchEntry072 = OpCompareEqual)));
        dictionary.Add(catalog.Descriptor204.Code(), new CacheEntry(catalog.Descriptor204, HandlerCache.DispatchEntry064 ?? (HandlerCache.DispatchEntry064 = OpPushInt3)));
        dictionary.Add(catalog.Descriptor209.Code(), new CacheEntry(catalog.Descriptor209, HandlerCache.DispatchEntry150 ?? (HandlerCache.DispatchEntry150 = HandleLoadTypeLong)));
        dictionary.Add(catalog.Descriptor202.Code(), new CacheEntry(catalog.Descriptor202, HandlerCache.DispatchEntry021 ?? (HandlerCache.DispatchEntry021 = PushNullRef)));
        dictionary.Add(catalog.Descriptor036.Code(), new CacheEntry(catalog.Descriptor036, HandlerCache.DispatchEntry199 ?? (HandlerCache.DispatchEntry199 = ThrowNotSupportedA)));
        dictionary.Add(catalog.Descriptor163.Code(), new CacheEntry(catalog.Descriptor163, HandlerCache.DispatchEntry052 ?? (HandlerCache.DispatchEntry052 = PushFalseBranch)));
        dictionary.Add(catalog.Descriptor167.Code(), new CacheEntry(catalog.Descriptor167, HandlerCache.DispatchEntry101 ?? (HandlerCache.DispatchEntry101 = HandleConvertToFloat32)));
        dictionary.Add(catalog.Descriptor082.Code(), new CacheEntry(catalog.Descriptor082, HandlerCache.DispatchEntry085 ?? (HandlerCache.DispatchEntry085 = HandleBoxOperation)));
        dictionary.Add(catalog.Descriptor125.Code(), new CacheEntry(catalog.Descriptor125, HandlerCache.DispatchEntry010 ?? (HandlerCache.DispatchEntry010 = PushThisCall)));
        dictionary.Add(catalog.Descriptor210.Code(), new CacheEntry(catalog.Descriptor210, HandlerCache.DispatchEntry183 ?? (HandlerCache.DispatchEntry183 = OpSizeOfType)));
        dictionary.Add(catalog.Descriptor039.Code(), new CacheEntry(catalog.Descriptor039, HandlerCache.DispatchEntry097 ?? (HandlerCache.DispatchEntry097 = PushFalseBranchAlt)));
        dictionary.Add(catalog.Descriptor101.Code(), new CacheEntry(catalog.Descriptor101, HandlerCache.DispatchEntry090 ?? (HandlerCache.DispatchEntry090 = CompareAndStoreUInt)));
        // Each line after the first build costs one Code() call, one static field read, one
        // CacheEntry allocation and one insertion. No delegate is created for
        // HandleUnsupportedLoad or any other handler once its field is set.
        dictionary.Add(catalog.Descriptor025.Code(), new CacheEntry(catalog.Descriptor025, HandlerCache.DispatchEntry193 ?? (HandlerCache.DispatchEntry193 = HandleUnsupportedLoad)));
        dictionary.Add(catalog.Descriptor113.Code(), new CacheEntry(catalog.Descriptor113, HandlerCache.DispatchEntry099 ?? (HandlerCache.DispatchEntry099 = OpConvertInt32Unchecked)));
        dictionary.Add(catalog.Descriptor068.Code(), new CacheEntry(catalog.Descriptor068, HandlerCache.DispatchEntry203 ?? (HandlerCache.DispatchEntry203 = MemoryBarrier)));
        dictionary.Add(catalog.Descriptor035.Code(), new CacheEntry(catalog.Descriptor035, HandlerCache.DispatchEntry068 ?? (HandlerCache.DispatchEntry068 = PushInt7)));
        dictionary.Add(catalog.Descriptor056.Code(), new CacheEntry(catalog.Descriptor056, HandlerCache.DispatchEntry075 ?? (HandlerCache.DispatchEntry075 = HandleCompareEqualResult)));
        dictionary.Add(catalog.Descriptor100.Code(), new CacheEntry(catalog.Descriptor100, HandlerCache.DispatchEntry053 ?? (HandlerCache.DispatchEntry053 = HandleBinarySignedOperation)));
        dictionary.Add(catalog.Descriptor007.Code(), new CacheEntry(catalog.Descriptor007, HandlerCache.DispatchEntry084 ?? (HandlerCache.DispatchEntry084 = HandleDescriptor007)));
        dictionary.Add(catalog.Descriptor165.Code(), new CacheEntry(catalog.Descriptor165, HandlerCache.DispatchEntry056 ?? (HandlerCache.DispatchEntry056 = PassValue)));
        dictionary.Add(catalog.Descriptor027.Code(), new CacheEntry(catalog.Descriptor027, HandlerCache.DispatchEntry148 ?? (HandlerCache.DispatchEntry148 = PushInt16Type)));
        dictionary.Add(catalog.Descriptor086.Code(), new CacheEntry(catalog.Descriptor086, HandlerCache.DispatchEntry035 ?? (HandlerCache.DispatchEntry035 = PopValue)));
        dictionary.Add(catalog.Descriptor151.Code(), new CacheEntry(catalog.Descriptor151, HandlerCache.DispatchEntry083 ?? (HandlerCache.DispatchEntry083 = NewArray)));
        dictionary.Add(catalog.Descriptor117.Code(), new CacheEntry(catalog.Descriptor117, HandlerCache.DispatchEntry133 ?? (HandlerCache.DispatchEntry133 = StoreNullUInt)));
        dictionary.Add(catalog.Descriptor022.Code(), new CacheEntry(catalog.Descriptor022, HandlerCache.DispatchEntry155 ?? (HandlerCache.DispatchEntry155 = PushDoubleType)));
        dictionary.Add(catalog.Descriptor169.Code(), new CacheEntry(catalog.Descriptor169, HandlerCache.DispatchEntry079 ?? (HandlerCache.DispatchEntry079 = CompareValues)));
        dictionary.Add(catalog.Descriptor172.Code(), new CacheEntry(catalog.Descriptor172, HandlerCache.DispatchEntry135 ?? (HandlerCache.DispatchEntry135 = EmptyArrayCache)));
        // Calling the method twice with the same catalog gives two separate dictionaries with
        // separate CacheEntry objects. Each pair of matching entries holds the same descriptor
        // object, provided the catalog returns the same one, and the same cached delegate.
        dictionary.Add(catalog.Descriptor150.Code(), new CacheEntry(catalog.Descriptor150, HandlerCache.DispatchEntry111 ?? (HandlerCache.DispatchEntry111 = OpConvertInt16Checked)));
        dictionary.Add(catalog.Descriptor195.Code(), new CacheEntry(catalog.Descriptor195, HandlerCache.DispatchEntry105 ?? (HandlerCache.DispatchEntry105 = HandleLoadBoolFalse)));
        dictionary.Add(catalog.Descriptor046.Code(), new CacheEntry(catalog.Descriptor046, HandlerCache.DispatchEntry161 ?? (HandlerCache.DispatchEntry161 = PushInt64Type)));
        dictionary.Add(catalog.Descriptor004.Code(), new CacheEntry(catalog.Descriptor004, HandlerCache.DispatchEntry134 ?? (HandlerCache.DispatchEntry134 = HandlePopAndPush)));
        dictionary.Add(catalog.Descriptor044.Code(), new CacheEntry(catalog.Descriptor044, HandlerCache.DispatchEntry194 ?? (HandlerCache.DispatchEntry194 = ThrowNotSupportedB)));
        dictionary.Add(catalog.Descriptor143.Code(), new CacheEntry(catalog.Descriptor143, HandlerCache.DispatchEntry129 ?? (HandlerCache.DispatchEntry129 = PushNativeUIntValue)));
        dictionary.Add(catalog.Descriptor174.Code(), new CacheEntry(catalog.Descriptor174, HandlerCache.DispatchEntry002 ?? (HandlerCache.DispatchEntry002 = MarkDeferredOp)));
        dictionary.Add(catalog.Descriptor048.Code(), new CacheEntry(catalog.Descriptor048, HandlerCache.DispatchEntry081 ?? (HandlerCache.DispatchEntry081 = HandleCompareValues)));
        dictionary.Add(catalog.Descriptor032.Code(), new CacheEntry(catalog.Descriptor032, HandlerCache.DispatchEntry045 ?? (HandlerCache.DispatchEntry045 = PushTrueTrue2)));
        dictionary.Add(catalog.Descriptor065.Code(), new CacheEntry(catalog.Descriptor065, HandlerCache.DispatchEntry180 ?? (HandlerCache.DispatchEntry180 = HandleDescriptor065)));
        // A descriptor that appears in the catalog but not in this list has no handler. It can be
        // reached through a table only after a matching line is added here.
        dictionary.Add(catalog.Descriptor126.Code(), new CacheEntry(catalog.Descriptor126, HandlerCache.DispatchEntry174 ?? (HandlerCache.DispatchEntry174 = OpLoadTypeByToken)));
        dictionary.Add(catalog.Descriptor161.Code(), new CacheEntry(catalog.Descriptor161, HandlerCache.DispatchEntry038 ?? (HandlerCache.DispatchEntry038 = PushUInt32Value)));
        dictionary.Add(catalog.Descriptor075.Code(), new CacheEntry(catalog.Descriptor075, HandlerCache.DispatchEntry076 ?? (HandlerCache.DispatchEntry076 = HandleDescriptor075)));
        dictionary.Add(catalog.Descriptor087.Code(), new CacheEntry(catalog.Descriptor087, HandlerCache.DispatchEntry009 ?? (HandlerCache.DispatchEntry009 = HandleLoadLocalIndex)));
        dictionary.Add(catalog.Descriptor200.Code(), new CacheEntry(catalog.Descriptor200, HandlerCache.DispatchEntry167 ?? (HandlerCache.DispatchEntry167 = PushCachedType)));
        dictionary.Add(catalog.Descriptor118.Code(), new CacheEntry(catalog.Descriptor118, HandlerCache.DispatchEntry177 ?? (HandlerCache.DispatchEntry177 = StoreArrayElement2)));
        dictionary.Add(catalog.Descriptor060.Code(), new CacheEntry(catalog.Descriptor060, HandlerCache.DispatchEntry013 ?? (HandlerCache.DispatchEntry013 = OpPushZero)));
        dictionary.Add(catalog.Descriptor140.Code(), new CacheEntry(catalog.Descriptor140, HandlerCache.DispatchEntry032 ?? (HandlerCache.DispatchEntry032 = HandleEndFinally)));
        dictionary.Add(catalog.Descriptor072.Code(), new CacheEntry(catalog.Descriptor072, HandlerCache.DispatchEntry082 ?? (HandlerCache.DispatchEntry082 = OpPushReference)));
        dictionary.Add(catalog.Descriptor188.Code(), new CacheEntry(catalog.Descriptor188, HandlerCache.DispatchEntry175 ?? (HandlerCache.DispatchEntry175 = StoreArrayElement)));
        dictionary.Add(catalog.Descriptor049.Code(), new CacheEntry(catalog.Descriptor049, HandlerCache.DispatchEntry140 ?? (HandlerCache.DispatchEntry140 = LoadGlobal)));
        // This is the final insertion. Add throws rather than overwrites on a repeated key, so a
        // completed build holds exactly one entry per Add call in this method.
        dictionary.Add(catalog.Descriptor003.Code(), new CacheEntry(catalog.Descriptor003, HandlerCache.DispatchEntry037 ?? (HandlerCache.DispatchEntry037 = HandleDescriptor003)));
        // The caller receives the only reference to the new dictionary, because nothing here keeps
        // it. Changes a caller makes to its table do not reach tables from other calls, although
        // they share handler delegates through HandlerCache.
        return dictionary;
    }
}
