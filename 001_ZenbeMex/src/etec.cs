/*
 * Groups several independent internal helpers: a chunk reader that turns a stream of tagged
 * records into nodes, type compatibility and numeric widening rules, a line range tied to a
 * textbox, recursive JSON schema generation from serialization contracts, a drawing anchor reader
 * that positions shapes, and a font size-metrics table. The schema generator is the most involved
 * part. One SchemaWriter is threaded by reference through every recursive BuildSchema call, and
 * every path segment it pushes is popped before the call returns. The chunk reader pulls kind
 * codes from a shared source record, and each node constructor reads its own data from that same
 * record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads nodes one at a time from a wrapped record source, choosing the node type from the chunk
/// kind it reports; ReadNext returns null at end of input, which is what stops both ReadAll loops.
/// </summary>
internal sealed class ChunkReader
{
    /// <summary>
    /// Shared by every node constructor below, which read their own payloads from it, so nodes must
    /// be read strictly in order.
    /// </summary>
    private readonly ISourceRecord source;

    public ChunkReader(Stream stream)
    {
        source = ISourceRecord.csie(stream);
    }

    /// <summary>
    /// Wraps the array in a read-only MemoryStream, so the bytes are never written through the
    /// reader.
    /// </summary>
    public ChunkReader(byte[] d) : this((System.IO.Stream)new System.IO.MemoryStream(d, false))
    {
    }

    /// <summary>
    /// Dispatches on source.csij(): kinds 2 and 4 gather a run of consecutive records into one
    /// node, the other known kinds build exactly one node, and a kind with no branch throws
    /// IOException.
    /// </summary>
    public BaseNode ReadNext()
    {
        ChunkKind2 kind = source.csij();
        // A kind of -1 is the end marker, and ReadAll and ReadAll<T> rely on the null returned
        // here to stop.
        if (kind == (ChunkKind2)(-1))
        {
            return null;
        }

        switch (kind)
        {
        case (ChunkKind2)2:
        {
            // Collects records for as long as the source keeps reporting kind 2, then wraps the
            // whole run in one cci node.
            List<Attribute3> attributes = new List<Attribute3>();
            while (source.csij() == (ChunkKind2)2)
            {
                // An attribute whose constructor throws AppException is dropped and the loop moves
                // on to the next record, while a WriteException ends the whole read as an
                // IOException.
                try
                {
                    attributes.Add(new Attribute3(source));
                }
                catch (AppException)
                {
                }
                catch (WriteException ex)
                {
                    throw new IOException(jqq.cgza(1246073338) + ex.ToString());
                }
            }

            return new cci(attributes.ToArray());
        }
        case (ChunkKind2)5:
            try
            {
                // The cast requires the source record object to also be a Stream, otherwise it
                // throws InvalidCastException; kind 6 relies on the same cast.
                return new CompoundPackage((Stream)source);
            }
            catch (WriteException ex)
            {
                throw new IOException(jqq.cgza(1246073254) + ex.ToString());
            }
        case (ChunkKind2)6:
            return new EntryList((Stream)source);
        case (ChunkKind2)14:
            return EntryList.ReadEntry(source);
        case (ChunkKind2)8:
            return new ksk(source);
        case (ChunkKind2)11:
            return new llr(source);
        case (ChunkKind2)1:
        case (ChunkKind2)3:
            return new iul(source);
        case (ChunkKind2)4:
        {
            // Same grouping as kind 2, but every WriteException aborts the read and nothing is
            // skipped.
            List<NewlineWriter> writers = new List<NewlineWriter>();
            while (source.csij() == (ChunkKind2)4)
            {
                try
                {
                    writers.Add(new NewlineWriter(source));
                }
                catch (WriteException ex)
                {
                    throw new IOException(jqq.cgza(1246073215) + ex.ToString());
                }
            }

            return new pcq(writers.ToArray());
        }
        case (ChunkKind2)10:
            return new ssp(source);
        default:
            // The default branch still accepts the contiguous range 60 through 63 inclusive as mif
            // nodes, and every other kind falls through to the throw below.
            if ((int)kind >= 60 && (int)kind <= 63)
            {
                return new mif(source);
            }

            break;
        }

        // The message queries csij() again rather than reusing kind, so it shows whatever the
        // source reports at the moment of failure.
        throw new IOException(jqq.cgza(1246073160) + source.csij().ToString());
    }

    /// <summary>
    /// Reads until ReadNext returns null, so the result holds every node in stream order, and an
    /// empty list means the end marker came first.
    /// </summary>
    public IList<BaseNode> ReadAll()
    {
        List<BaseNode> d = new List<BaseNode>();
        BaseNode e;
        while ((e = ReadNext()) != null)
        {
            d.Add(e);
        }

        return d;
    }

    /// <summary>
    /// Every node is still read, but only those of type T are kept, so the underlying source is
    /// consumed to its end either way.
    /// </summary>
    public IList<T> ReadAll<T>() where T : BaseNode
    {
        List<T> d = new List<T>();
        BaseNode e;
        while ((e = ReadNext()) != null)
        {
            T x = e as T;
            if (x != null)
            {
                d.Add(x);
            }
        }

        return d;
    }
}

/// <summary>
/// Static-only rules for comparing ArgumentSpec values; the private constructor prevents instances.
/// </summary>
internal sealed class TypeCompatibility
{
    private TypeCompatibility()
    {
    }

    /// <summary>
    /// Answers whether two specs could refer to related types. Checks run in this order: the akyf
    /// special case, two bnsi specs, an owner check, assignability in either direction, and finally
    /// interface and sealed heuristics.
    /// </summary>
    internal static bool AreRelated(ArgumentSpec first, ArgumentSpec second)
    {
        // When first.akyf() holds, the answer depends on second alone.
        if (first.akyf())
        {
            return second.bnse();
        }

        if (first.bnsi() && second.bnsi())
        {
            return true;
        }

        // HaveSameOwner is asymmetric, so second having a null owner still passes this check.
        if (!HaveSameOwner(first, second))
        {
            return false;
        }

        // A result of (Assignability)2 in either direction means related. A result of 1 in either
        // direction, checked only after both directions are tried, means unrelated.
        Assignability forward = GetAssignability(first, second, true);
        if (forward == (Assignability)2)
        {
            return true;
        }

        Assignability backward = GetAssignability(second, first, true);
        if (backward == (Assignability)2)
        {
            return true;
        }

        if (forward == (Assignability)1 || backward == (Assignability)1)
        {
            return false;
        }

        // When neither direction decided the answer, interface types are treated as related to
        // each other and to any type that is not sealed, because a subclass could still implement
        // the interface.
        bool firstIsInterface = first.bcwo().IsInterface;
        bool secondIsInterface = second.bcwo().IsInterface;
        if (firstIsInterface & secondIsInterface)
        {
            return true;
        }

        if (firstIsInterface && !ReflectionTypeHelper.IsSealedType(second.bcwo()))
        {
            return true;
        }

        if (secondIsInterface && !ReflectionTypeHelper.IsSealedType(first.bcwo()))
        {
            return true;
        }

        return false;
    }

    internal static bool IsAssignableEitherWay(ArgumentSpec source, ArgumentSpec target)
    {
        // The second call swaps the assignability direction but passes reversed=true.
        // IsAssignableCore then still runs the owner check as HaveSameOwner(source, target), so
        // only target's owner may be null, just as in the forward call.
        return IsAssignable(source, target) || IsAssignableCore(target, source, true);
    }

    /// <summary>
    /// Tries the akyf special case first, then the aubh-to-bnsd pairing, then a constant that fits
    /// the target's range, and finally ordinary assignability.
    /// </summary>
    internal static bool IsImplicitlyConvertible(ArgumentSpec source, ArgumentSpec target)
    {
        if (source.akyf())
        {
            return target.bnse();
        }

        if (source.aubh() && target.bnsd())
        {
            return true;
        }

        if (IsConstantInTargetRange(source, target))
        {
            return true;
        }

        return IsAssignable(source, target);
    }

    /// <summary>
    /// Only applies when source.akye() holds, and reads the value through akyg(). An Int64 value
    /// qualifies only for UInt64 and only when it is not negative. An Int32 value qualifies when it
    /// fits the target's range. For example, 200 fits Byte, 300 does not fit Byte, and -1 fails
    /// every unsigned target.
    /// </summary>
    private static bool IsConstantInTargetRange(ArgumentSpec source, ArgumentSpec target)
    {
        if (!source.akye())
        {
            return false;
        }

        if (source.bnrz() == TypeCode.Int64 && target.bnrz() == TypeCode.UInt64)
        {
            return (long)source.akyg() >= 0L;
        }

        if (source.bnrz() != TypeCode.Int32)
        {
            return false;
        }

        // akyg() is unboxed as int here, which the TypeCode check just above permits.
        int value = (int)source.akyg();
        switch (target.bnrz())
        {
        case TypeCode.Byte:
            return value >= 0 && !(value > 255);
        case TypeCode.Int16:
            return value >= -32768 && !(value > 32767);
        case TypeCode.SByte:
            return value >= -128 && !(value > 127);
        case TypeCode.UInt16:
            return value >= 0 && !(value > 65535);
        // Any non-negative Int32 fits both 32-bit and 64-bit unsigned types, so no upper bound is
        // needed.
        case TypeCode.UInt32:
        case TypeCode.UInt64:
            return value >= 0;
        default:
            return false;
        }
    }

    internal static bool IsAssignable(ArgumentSpec source, ArgumentSpec target)
    {
        return IsAssignableCore(source, target, false);
    }

    /// <summary>
    /// The reversed flag only chooses which spec's owner HaveSameOwner compares against; the
    /// assignability test itself always runs source to target.
    /// </summary>
    private static bool IsAssignableCore(ArgumentSpec source, ArgumentSpec target, bool reversed)
    {
        // A bnsb source is never assignable to a bnsf target, and this check takes precedence over
        // every other rule.
        if (source.bnsb() && target.bnsf())
        {
            return false;
        }

        // When both specs are bnsi and neither is bnsd, the answer comes only from the numeric
        // widening table, without any owner or reflection check.
        if (!source.bnsd() && !target.bnsd() && source.bnsi() && target.bnsi())
        {
            return IsWideningConversion(source.bnrz(), target.bnrz());
        }

        // HaveSameOwner lets only its second argument have a null owner, so this choice sets which
        // side that allowance applies to.
        ArgumentSpec owner = !reversed ? source : target;
        ArgumentSpec other = !reversed ? target : source;
        if (!HaveSameOwner(owner, other))
        {
            return false;
        }

        return GetAssignability(source, target, true) == (Assignability)2;
    }

    /// <summary>
    /// Stricter than IsAssignable. A bnsc spec on either side requires identical bcwo() types, and
    /// otherwise the check compares bcwo() rather than bcwp().
    /// </summary>
    internal static bool IsExactlyAssignable(ArgumentSpec source, ArgumentSpec target)
    {
        if (source.akyf())
        {
            return target.bnse();
        }

        if (source.bnsc() || target.bnsc())
        {
            return source.bcwo() == target.bcwo();
        }

        if (!HaveSameOwner(source, target))
        {
            return false;
        }

        return GetAssignability(source, target, false) == (Assignability)2;
    }

    /// <summary>
    /// Not symmetric: passes when the owners match or when target's owner is null, but a null owner
    /// on source alone does not pass.
    /// </summary>
    private static bool HaveSameOwner(ArgumentSpec source, ArgumentSpec target)
    {
        return source.abnl() == target.abnl() || target.abnl() == null;
    }

    /// <summary>
    /// A useDeclaredType value of true compares the bcwp() types, and false compares the bcwo()
    /// types. The abnm() values of both specs are passed along to
    /// ReflectionTypeHelper.CheckAssignable.
    /// </summary>
    private static Assignability GetAssignability(ArgumentSpec source, ArgumentSpec target, bool useDeclaredType)
    {
        Type sourceType = useDeclaredType ? source.bcwp() : source.bcwo();
        Type targetType = useDeclaredType ? target.bcwp() : target.bcwo();
        return ReflectionTypeHelper.CheckAssignable(sourceType, source.abnm(), targetType, target.abnm());
    }

    /// <summary>
    /// Encodes implicit numeric widening through TypeCode ordinals, where Char=4, SByte=5, Byte=6,
    /// Int16=7, UInt16=8, Int32=9, UInt32=10, Int64=11, UInt64=12, Single=13, Double=14 and
    /// Decimal=15. The same code on both sides always counts as widening.
    /// </summary>
    internal static bool IsWideningConversion(TypeCode source, TypeCode target)
    {
        if (source == target)
        {
            return true;
        }

        switch (source)
        {
        case TypeCode.Char:
            // The unsigned subtraction tests a closed range in one comparison. For Char it accepts
            // 8 to 15, from UInt16 to Decimal. A target below 8 wraps to a huge value: Int16 (7)
            // gives 7-8, which wraps to 4294967295 and fails.
            if ((uint)((int)target - 8) <= 7u)
            {
                return true;
            }

            return false;
        case TypeCode.Byte:
            // Accepts 7 to 15, so Byte widens to every integer type from Int16 up, and to Single,
            // Double and Decimal.
            if ((uint)((int)target - 7) <= 8u)
            {
                return true;
            }

            return false;
        case TypeCode.Int16:
            switch (target)
            {
            case TypeCode.Int32:
            case TypeCode.Int64:
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal:
                return true;
            default:
                return false;
            }
        case TypeCode.Int32:
            // Int32 widens to Int64 or to the range 13 to 15 (Single, Double, Decimal), but not to
            // either unsigned type.
            if (target == TypeCode.Int64 || (uint)((int)target - 13) <= 2u)
            {
                return true;
            }

            return false;
        case TypeCode.Int64:
            if ((uint)((int)target - 13) <= 2u)
            {
                return true;
            }

            return false;
        case TypeCode.Single:
            if (target == TypeCode.Double)
            {
                return true;
            }

            return false;
        case TypeCode.SByte:
            switch (target)
            {
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal:
                return true;
            default:
                return false;
            }
        case TypeCode.UInt16:
            // Accepts 9 to 15, from Int32 to Decimal.
            if ((uint)((int)target - 9) <= 6u)
            {
                return true;
            }

            return false;
        case TypeCode.UInt32:
            // Accepts 11 to 15, so UInt32 widens to Int64, UInt64, Single, Double and Decimal.
            if ((uint)((int)target - 11) <= 4u)
            {
                return true;
            }

            return false;
        case TypeCode.UInt64:
            if ((uint)((int)target - 13) <= 2u)
            {
                return true;
            }

            return false;
        default:
            return false;
        }
    }
}

/// <summary>
/// A node range that also accepts line cells belonging to one textbox's paragraph.
/// </summary>
internal sealed class TextboxLineRange : NodeRange4
{
    private readonly TextboxNode textbox;

    internal TextboxLineRange(CompositeNode5 node, TextboxNode textbox) : base(node)
    {
        this.textbox = textbox;
    }

    internal TextboxNode GetTextbox()
    {
        return textbox;
    }

    /// <summary>
    /// Keeps every cell the base range accepts and adds textbox lines on top.
    /// </summary>
    protected override bool ebhu(NodeRange4 range, LayoutCell cell)
    {
        return base.ebhu(range, cell) || IsTextboxLine(cell);
    }

    /// <summary>
    /// Accepts only cells whose aqhq() is Line. If the textbox has no paragraph context, every such
    /// line qualifies. Otherwise a line must share the paragraph's bdbl() and must not be the
    /// paragraph object itself.
    /// </summary>
    private bool IsTextboxLine(LayoutCell cell)
    {
        if (cell.aqhq() != DocumentPartKinds.Line)
        {
            return false;
        }

        ParagraphContext paragraph = GetTextbox().didd();
        if (paragraph == null)
        {
            return true;
        }

        // The object casts force reference comparison, so an overloaded equality operator on these
        // types cannot change the result.
        return (object)cell.bjur() == (object)paragraph.bdbl() && !((object)paragraph == (object)cell);
    }
}

internal static partial class SchemaGenerator
{
    /// <summary>
    /// Both null checks go through ErrorReporter3.epis before the context is used. The type is then
    /// resolved to a contract with awrh before the contract overload runs.
    /// </summary>
    public static JsonNode GenerateSchema(this SerializationContext context, Type type, pcu settings)
    {
        if (context == null)
        {
            ErrorReporter3.epis(jqq.cgza(1247368002));
        }

        if ((object)type == null)
        {
            ErrorReporter3.epis(jqq.cgza(1247136171));
        }

        EnsureContextReady(context);
        return GenerateSchema(context.awrh(type, true, new bool?(true), false, false), settings);
    }

    /// <summary>
    /// Entry point for a resolved contract. The context is checked and prepared, a missing settings
    /// object is replaced by pcu.dhtm(), and elcg() is called on the contract before a new
    /// SchemaWriter begins the recursion.
    /// </summary>
    public static JsonNode GenerateSchema(this DelegateFactories contract, pcu settings)
    {
        if (contract == null)
        {
            ErrorReporter3.epis(jqq.cgza(1246178213));
        }

        EnsureContextReady(contract.fkqa);
        if (settings == null)
        {
            settings = pcu.dhtm();
        }

        // Runs before the writer is created, so the contract is prepared before any schema is
        // built from it.
        contract.elcg();
        SchemaWriter writer = new SchemaWriter(contract.fkqa, settings);
        // The root call allows a reference and passes no member, base contract or discriminator;
        // the resulting schema is converted to a JsonNode with the same settings.
        return BuildSchema(ref writer, contract, null, null, null, null, false, false, null, true).ebiu(settings);
    }

    /// <summary>
    /// Builds one schema node and recurses for variants, key types, properties and element types.
    /// Every return goes through FinishSchema so that optional marking and path attachment happen
    /// in one place. The baseContract argument is non-null only inside a polymorphic expansion,
    /// which stops a variant from expanding again.
    /// </summary>
    private static JsonSchema BuildSchema(
        ref SchemaWriter writer,
        DelegateFactories contract,
        MemberWriter member,
        ValueConverter2 converter,
        SchemaContext? schemaContext,
        DelegateFactories baseContract,
        bool requireDiscriminator,
        bool parentMemberRequired,
        KeyValuePair<string, JsonSchema>? discriminator,
        bool allowReference)
    {
        SchemaFrame frame = default;
        frame.Member = member;
        frame.Contract = contract;
        frame.ParentMemberRequired = parentMemberRequired;
        // The path is computed before anything else, because both the reference lookup and
        // FinishSchema use it.
        frame.Path = writer.etdq(frame.Contract, frame.Member, baseContract);

        // When references are allowed, the contract's elbs() is non-zero and the writer already
        // maps this path to a reference, a schema holding only that reference is returned, so
        // repeated types are not expanded again.
        if (allowReference && (int)frame.Contract.elbs() != 0 && writer.etdq(in frame.Path, out string reference))
        {
            JsonSchema referenceSchema = new JsonSchema();
            referenceSchema.ebiu(reference);
            return FinishSchema(ref writer, referenceSchema, ref frame);
        }

        // An explicit converter argument takes precedence over the contract's own fkqc.
        ValueConverter2 effectiveConverter = converter ?? frame.Contract.fkqc;
        SchemaContext itemContext;
        if (schemaContext.HasValue)
        {
            itemContext = schemaContext.GetValueOrDefault();
        }
        else
        {
            // Context precedence is the explicit argument, then the contract's elbv(), then the
            // serialization context default from awry().
            SchemaContext? contractContext = frame.Contract.elbv();
            itemContext = contractContext.HasValue ? contractContext.GetValueOrDefault() : frame.Contract.fkqa.awry();
        }

        // A converter that supplies its own schema ends the build here, before any polymorphic or
        // structural handling.
        JsonSchema knownSchema = effectiveConverter.GetContract(itemContext);
        if (knownSchema != null)
        {
            return FinishSchema(ref writer, knownSchema, ref frame);
        }

        // Polymorphic expansion happens only at the top level of a contract, because each variant
        // below is built with frame.Contract as its baseContract.
        if (baseContract == null)
        {
            TypeOptions options = frame.Contract.elba();
            if (options != null)
            {
                IList<TypeObjectPair> knownTypes = options.aloz();
                if (knownTypes != null && knownTypes.Count > 0)
                {
                    string discriminatorName = options.alpd();
                    List<TypeObjectPair> candidates = new List<TypeObjectPair>(options.aloz());
                    // The contract's own type becomes an extra candidate when it is concrete and
                    // is not already listed among the known types.
                    if (!frame.Contract.fkqb.IsAbstract && !ContainsOwnType(frame.Contract))
                    {
                        candidates.Add(new TypeObjectPair(frame.Contract.fkqb));
                    }

                    // anyMatch comes from a cached predicate over the candidates. When it is
                    // false, the discriminator becomes required in each variant and in the union.
                    bool anyMatch = candidates.Exists(TypePairFilter.CachedPredicate ??
                        (TypePairFilter.CachedPredicate = new Predicate<TypeObjectPair>(TypePairFilter.Instance.etdl)));
                    SchemaKind commonKind = (SchemaKind)0;
                    List<JsonSchema> variants = new List<JsonSchema>(candidates.Count);
                    // This segment stays open across the loop and is closed by the etdt() after
                    // it, while each variant also pushes and pops its own index segment.
                    writer.etdq(jqq.cgza(1246178251));
                    foreach (TypeObjectPair candidate in candidates)
                    {
                        KeyValuePair<string, JsonSchema>? candidateDiscriminator = null;
                        object discriminatorValue = candidate.fkgh;
                        // Candidates without a discriminator value produce variants that have no
                        // discriminator property.
                        if (discriminatorValue != null)
                        {
                            string text = discriminatorValue as string;
                            JsonNode constant;
                            if (text != null)
                            {
                                constant = (JsonNode)text;
                            }
                            else
                            {
                                // Any discriminator value that is not a string is unboxed as int.
                                constant = (JsonNode)(int)discriminatorValue;
                            }

                            JsonSchema constantSchema = new JsonSchema();
                            constantSchema.ebiu(constant);
                            candidateDiscriminator = new KeyValuePair<string, JsonSchema>(discriminatorName, constantSchema);
                        }

                        // The candidate type is resolved to its own contract through the same
                        // context.
                        DelegateFactories candidateContract =
                            frame.Contract.fkqa.awrh(candidate.dbgo(), true, new bool?(true), false, false);
                        // The variant's index becomes its path segment, as 0, 1, 2 and so on,
                        // taken from how many variants have already been added.
                        writer.etdq(variants.Count.ToString(CultureInfo.InvariantCulture));
                        // Computed from the current member, then passed into each variant as
                        // parentMemberRequired, which FinishSchema uses to decide optional
                        // marking.
                        bool memberRequired = frame.Member != null && !frame.Member.dlqk() && !frame.Member.dlqm();
                        // Variants are built with allowReference false, so each one is expanded
                        // inline rather than replaced by a reference.
                        JsonSchema variant = BuildSchema(ref writer, candidateContract, null, null, null, frame.Contract,
                            !anyMatch, memberRequired, candidateDiscriminator, false);
                        writer.etdt();
                        // commonKind takes the first variant's kind and falls back to 0 as soon as
                        // any later variant differs.
                        if (variants.Count == 0)
                        {
                            commonKind = variant.ebix();
                        }
                        else if (commonKind != variant.ebix())
                        {
                            commonKind = (SchemaKind)0;
                        }

                        variants.Add(variant);
                    }

                    writer.etdt();
                    // When all variants share one kind, it moves to the union and is cleared on
                    // each variant. If a cleared variant then reports ebjn() of 0, the whole
                    // variant list is dropped and the union keeps only the shared kind.
                    if ((int)commonKind != 0)
                    {
                        foreach (JsonSchema variant in variants)
                        {
                            variant.ebiu((SchemaKind)0);
                            if (variant.ebjn() == 0)
                            {
                                variants = null;
                                break;
                            }
                        }
                    }

                    JsonSchema unionSchema = new JsonSchema();
                    unionSchema.ebiu(commonKind);
                    unionSchema.ebiu(variants);
                    List<string> unionRequired;
                    // The discriminator name is required on the union only when no candidate
                    // satisfied the predicate.
                    if (!anyMatch)
                    {
                        unionRequired = new List<string>(1);
                        unionRequired.Add(discriminatorName);
                    }
                    else
                    {
                        unionRequired = null;
                    }

                    unionSchema.ebiu(unionRequired);
                    return FinishSchema(ref writer, unionSchema, ref frame);
                }
            }
        }

        // When the converter exposes a key converter, the schema is built for that converter's
        // target type instead of the contract's structure. A null entry is then appended to the
        // ebjf() list when that list exists.
        ValueConverter2 keyConverter = effectiveConverter.GetKeyConverter();
        if (keyConverter != null)
        {
            DelegateFactories keyContract = frame.Contract.fkqa.awrh(keyConverter.GetTargetType());
            JsonSchema keySchema = BuildSchema(ref writer, keyContract, null, keyConverter, null, null, false, false, null, false);
            if (keySchema.ebjf() != null)
            {
                keySchema.ebjf().Add(null);
            }

            return FinishSchema(ref writer, keySchema, ref frame);
        }

        switch (frame.Contract.elbs())
        {
        case nq.Object:
        {
            List<KeyValuePair<string, JsonSchema>> properties = null;
            List<string> required = null;
            JsonSchema additionalProperties = null;
            coh? additionalMode = frame.Contract.elbx();
            // The contract's elbx() setting takes precedence over the context default from awsk().
            // Only the value (coh)1 sets additionalProperties to JsonSchema.ebip(); any other
            // value leaves it null.
            if ((additionalMode.HasValue ? additionalMode.GetValueOrDefault() : frame.Contract.fkqa.awsk()) == (coh)1)
            {
                additionalProperties = JsonSchema.ebip();
            }

            // A discriminator from the polymorphic caller is added as the first property, and it
            // is required only when requireDiscriminator is true.
            if (discriminator.HasValue)
            {
                KeyValuePair<string, JsonSchema> entry = discriminator.GetValueOrDefault();
                if (properties == null)
                {
                    properties = new List<KeyValuePair<string, JsonSchema>>();
                }

                properties.Add(entry);
                if (requireDiscriminator)
                {
                    if (required == null)
                    {
                        required = new List<string>();
                    }

                    required.Add(entry.Key);
                }
            }

            // One path segment wraps all properties, and each property adds its own name segment
            // inside it.
            writer.etdq(jqq.cgza(1247641807));
            foreach (MemberWriter property in frame.Contract.fkpx)
            {
                // A property is left out when both fkiy and fkiz are null, or when dlqn() is true.
                bool skipped = property != null && (property.fkiy == null && property.fkiz == null || property.dlqn());
                if (skipped)
                {
                    continue;
                }

                writer.etdq(property.dlrk());
                JsonSchema propertySchema = BuildSchema(ref writer, property.dlql(), property, property.dlpy(),
                    property.dlrx(), null, false, false, null, true);
                writer.etdt();
                ParameterDescriptor parameter = property.fkjd;
                // A property bound to an optional constructor parameter gets that parameter's
                // default value converted through ByteChecker.bsji. The schema is first passed by
                // ref to JsonSchema.ebiu before it is modified.
                if (parameter != null && parameter.IsOptional())
                {
                    JsonSchema.ebiu(ref propertySchema);
                    propertySchema.ebiw(ByteChecker.bsji(parameter.DefaultValue, property.dlql()));
                    propertySchema.ebiu(true);
                }

                if (properties == null)
                {
                    properties = new List<KeyValuePair<string, JsonSchema>>();
                }

                properties.Add(new KeyValuePair<string, JsonSchema>(property.dlrk(), propertySchema));
                // Required when dlqo() holds, or when the bound parameter reports IsPlain().
                bool isRequired = property != null &&
                    (property.dlqo() || property.fkjd != null && property.fkjd.IsPlain());
                if (isRequired)
                {
                    if (required == null)
                    {
                        required = new List<string>();
                    }

                    required.Add(property.dlrk());
                }
            }

            writer.etdt();
            JsonSchema objectSchema = new JsonSchema();
            objectSchema.ebiu((SchemaKind)32);
            objectSchema.ebiu(properties);
            objectSchema.ebiu(required);
            objectSchema.ebiw(additionalProperties);
            return FinishSchema(ref writer, objectSchema, ref frame);
        }
        case nq.Enumerable:
        {
            // Without a discriminator the result is a plain array schema, and an item schema for
            // which ebir() is true is left out of the array.
            if (!discriminator.HasValue)
            {
                writer.etdq(jqq.cgza(1247269026));
                JsonSchema itemSchema = BuildSchema(ref writer, frame.Contract.elbn(), null, null, itemContext, null,
                    false, false, null, true);
                writer.etdt();
                JsonSchema arraySchema = new JsonSchema();
                arraySchema.ebiu((SchemaKind)64);
                arraySchema.ebiu(itemSchema.ebir() ? null : itemSchema);
                return FinishSchema(ref writer, arraySchema, ref frame);
            }

            // With a discriminator, the array is wrapped in an object. Three nested segments are
            // pushed here and popped in reverse order after the element schema is built.
            writer.etdq(jqq.cgza(1247641807));
            writer.etdq(jqq.cgza(1247190720));
            writer.etdq(jqq.cgza(1247269026));
            JsonSchema elementSchema = BuildSchema(ref writer, frame.Contract.elbn(), null, null, itemContext, null,
                false, false, null, true);
            writer.etdt();
            writer.etdt();
            writer.etdt();
            JsonSchema wrapperSchema = new JsonSchema();
            wrapperSchema.ebiu((SchemaKind)32);
            // The discriminator is the wrapper's first property, followed by the array property.
            List<KeyValuePair<string, JsonSchema>> wrapperProperties =
                new List<KeyValuePair<string, JsonSchema>>(2)
                {
                    discriminator.Value
                };
            string valuesName = jqq.cgza(1247190720);
            JsonSchema valuesSchema = new JsonSchema();
            valuesSchema.ebiu((SchemaKind)64);
            valuesSchema.ebiu(elementSchema.ebir() ? null : elementSchema);
            wrapperProperties.Add(new KeyValuePair<string, JsonSchema>(valuesName, valuesSchema));
            wrapperSchema.ebiu(wrapperProperties);
            List<string> wrapperRequired;
            if (!requireDiscriminator)
            {
                wrapperRequired = null;
            }
            else
            {
                wrapperRequired = new List<string>(1);
                wrapperRequired.Add(discriminator.Value.Key);
            }

            wrapperSchema.ebiu(wrapperRequired);
            return FinishSchema(ref writer, wrapperSchema, ref frame);
        }
        case nq.Dictionary:
        {
            List<KeyValuePair<string, JsonSchema>> properties = null;
            List<string> required = null;
            // The discriminator handling matches the object case, but a new list is always created
            // because there are no other named properties.
            if (discriminator.HasValue)
            {
                KeyValuePair<string, JsonSchema> entry = discriminator.GetValueOrDefault();
                properties = new List<KeyValuePair<string, JsonSchema>>(1)
                {
                    entry
                };
                if (requireDiscriminator)
                {
                    required = new List<string>(1)
                    {
                        entry.Key
                    };
                }
            }

            // The value schema becomes the dictionary's additional-properties schema, and it is
            // left out when ebir() is true.
            writer.etdq(jqq.cgza(1246178289));
            JsonSchema valueSchema = BuildSchema(ref writer, frame.Contract.elbn(), null, null, itemContext, null,
                false, false, null, true);
            writer.etdt();
            JsonSchema dictionarySchema = new JsonSchema();
            dictionarySchema.ebiu((SchemaKind)32);
            dictionarySchema.ebiu(properties);
            dictionarySchema.ebiu(required);
            dictionarySchema.ebiw(valueSchema.ebir() ? null : valueSchema);
            return FinishSchema(ref writer, dictionarySchema, ref frame);
        }
        // Contract kinds without a branch get the generic schema from JsonSchema.ebiq().
        default:
            return FinishSchema(ref writer, JsonSchema.ebiq(), ref frame);
        }
    }

    /// <summary>
    /// Calls ErrorReporter3.epjv() when the context's fjtn is the same reference as qee.dolb(). The
    /// call to awri() comes after this check, so every GenerateSchema call runs both in this order.
    /// </summary>
    private static void EnsureContextReady(SerializationContext context)
    {
        if ((object)context.fjtn == (object)qee.dolb())
        {
            ErrorReporter3.epjv();
        }

        context.awri();
    }

    /// <summary>
    /// Reports whether the known-types list already names the contract's own type. The caller
    /// checks beforehand that elba() and its aloz() list are non-null.
    /// </summary>
    private static bool ContainsOwnType(DelegateFactories contract)
    {
        foreach (TypeObjectPair pair in contract.elba().aloz())
        {
            if (pair.dbgo() == contract.fkqb)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Common exit for every schema node. It may mark the node with ebiu() and may attach the frame
    /// path, then returns the same instance.
    /// </summary>
    private static JsonSchema FinishSchema(ref SchemaWriter writer, JsonSchema schema, ref SchemaFrame frame)
    {
        if (schema.ebit() == null)
        {
            // Applies only when ebit() is still null. With a member, the node is marked when
            // dlqk() or dlqm() holds. Without one, it is marked when the contract's elbl() holds,
            // the parent member is not required and writer.etds().dhtn() is false.
            if (frame.Member != null
                ? frame.Member.dlqk() || frame.Member.dlqm()
                : frame.Contract.elbl() && !frame.ParentMemberRequired && !writer.etds().dhtn())
            {
                schema.ebiu();
            }
        }

        // The path is attached only when writer.etds().fkic is set.
        if (writer.etds().fkic != null)
        {
            schema.ebiu(new SegmentParts?(frame.Path));
        }

        return schema;
    }

    private sealed partial class TypePairFilter
    {
        /// <summary>
        /// Created on first use and reused for every later polymorphic expansion.
        /// </summary>
        public static Predicate<TypeObjectPair> CachedPredicate;
        public static readonly TypePairFilter Instance = new TypePairFilter();
    }

    private readonly ref partial struct SchemaWriter
    {
        /// <summary>
        /// Stack of path segments, pushed by etdq(string) and popped by etdt(); each BuildSchema
        /// path keeps its pushes and pops balanced.
        /// </summary>
        private readonly List<string> path;
        /// <summary>
        /// Maps each contract and member pair to a stored path, which etdq(in path, out reference)
        /// consults when deciding whether to emit a reference.
        /// </summary>
        private readonly Dictionary<EndpointPair<DelegateFactories, MemberWriter>, string[]> definitionPaths;
        private readonly SerializationContext context;
        private readonly pcu settings;

        public SchemaWriter(SerializationContext context, pcu settings)
        {
            path = new List<string>();
            definitionPaths = new Dictionary<EndpointPair<DelegateFactories, MemberWriter>, string[]>();
            this.context = context;
            this.settings = settings;
        }
    }

    /// <summary>
    /// Per-call state for one BuildSchema invocation, passed by ref to FinishSchema.
    /// </summary>
    private struct SchemaFrame
    {
        public MemberWriter Member;
        public DelegateFactories Contract;
        public bool ParentMemberRequired;
        public SegmentParts Path;
    }
}

/// <summary>
/// Reads anchor elements from a document part and applies each anchor's points and kind to the
/// shape built inside it.
/// </summary>
internal sealed class DrawingAnchorReader : ParserBase2
{
    private readonly DocumentLoader5 loader;

    private DrawingAnchorReader(DocumentLoader5 loader)
    {
        this.loader = loader;
    }

    /// <summary>
    /// Pushes the part's context for the duration of the read and pops it afterwards, so GetReader
    /// sees this part while anchors are read.
    /// </summary>
    internal static void Read(DocumentLoader5 loader, string partName)
    {
        loader.PushPartContext(partName);
        ReadAnchors(loader);
        loader.PopContext();
    }

    /// <summary>
    /// One reader instance handles every anchor the current context yields.
    /// </summary>
    private static void ReadAnchors(DocumentLoader5 loader)
    {
        DrawingAnchorReader reader = new DrawingAnchorReader(loader);
        while (loader.CurrentContext().aaux(jqq.cgza(1247602385)))
        {
            reader.ReadAnchor();
        }
    }

    /// <summary>
    /// Walks the children of one anchor element. The first-point and second-point elements set the
    /// corner points, several element names build a shape through different builders, and every
    /// other element is skipped. If more than one shape element appears, only the last shape is
    /// positioned.
    /// </summary>
    private void ReadAnchor()
    {
        string anchorName = GetReader().aavj();
        ZenbeMex.Drawing.ShapeBase shape = null;
        System.Drawing.PointF firstPoint = System.Drawing.PointF.Empty;
        System.Drawing.PointF secondPoint = System.Drawing.PointF.Empty;
        while (GetReader().aaux(anchorName))
        {
            string name = GetReader().aavj();
            if (name == jqq.cgza(1247599218))
            {
                firstPoint = ReadPoint();
            }
            else if (name == jqq.cgza(1247599215) || name == jqq.cgza(1247603787))
            {
                secondPoint = ReadPoint();
            }
            else if (name == jqq.cgza(1247158665) || name == jqq.cgza(1247250057))
            {
                shape = qld.dqbv(loader);
            }
            else if (name == jqq.cgza(1247250053))
            {
                shape = GroupShapeBuilder.CreateGroupShapeWithLock(loader);
            }
            else if (name == jqq.cgza(1247250067))
            {
                shape = ShapeBuilder2.Build(loader);
            }
            else if (name == jqq.cgza(1247250002))
            {
                ParserBase2.csnu(GetReader());
            }
            else
            {
                ParserBase2.csnv(GetReader());
            }
        }

        // An anchor without a shape only consumes its elements, and missing points stay at
        // PointF.Empty, which is (0, 0).
        if (shape != null)
        {
            // A group with no children is removed rather than positioned.
            if (shape.IsGroup && !shape.HasChildNodes)
            {
                shape.Remove();
                return;
            }

            shape.fett(firstPoint);
            shape.feri(secondPoint);
            shape.fett(GetAnchorKind(anchorName));
        }
    }

    /// <summary>
    /// Reads x and y first from attributes, defaulting to 0, and then lets child elements override
    /// them. Each coordinate can come from either of two element names.
    /// </summary>
    private System.Drawing.PointF ReadPoint()
    {
        string elementName = GetReader().aavj();
        float x = (float)GetReader().aaux(jqq.cgza(1247210667), 0d);
        float y = (float)GetReader().aaux(jqq.cgza(1247210658), 0d);
        while (GetReader().aaux(elementName))
        {
            string name = GetReader().aavj();
            if (name == jqq.cgza(1247031777) || name == jqq.cgza(1247210667))
            {
                x = (float)FormatHelper.ParseDoubleOrZero(GetReader().aavc());
            }
            else if (name == jqq.cgza(1247022065) || name == jqq.cgza(1247210658))
            {
                y = (float)FormatHelper.ParseDoubleOrZero(GetReader().aavc());
            }
            else
            {
                ParserBase2.csnv(GetReader());
            }
        }

        return new System.Drawing.PointF(x, y);
    }

    /// <summary>
    /// A single anchor name maps to kind 0, and every other name maps to 1.
    /// </summary>
    private static uif GetAnchorKind(string anchorName)
    {
        if (anchorName == jqq.cgza(1247599206))
        {
            return (uif)0;
        }

        return (uif)1;
    }

    private TokenReader3 GetReader()
    {
        return loader.CurrentContext();
    }
}

/// <summary>
/// Three integers fixed at construction, because their setters are private.
/// </summary>
internal sealed class IntTriple
{
    private int first;
    private int second;
    private int third;

    internal IntTriple(int first, int second, int third)
    {
        SetFirst(first);
        SetSecond(second);
        SetThird(third);
    }

    /// <summary>
    /// Always returns IntPtr.Zero.
    /// </summary>
    public System.IntPtr GetHandle()
    {
        return System.IntPtr.Zero;
    }

    public int GetFirst()
    {
        return first;
    }

    private void SetFirst(int value)
    {
        first = value;
    }

    public int GetSecond()
    {
        return second;
    }

    private void SetSecond(int value)
    {
        second = value;
    }

    public int GetThird()
    {
        return third;
    }

    private void SetThird(int value)
    {
        third = value;
    }
}

internal sealed class UppercaseLetterParenFormat : DelimitedNumberFormat
{
    internal UppercaseLetterParenFormat() : base(ListFormatDefaults.bjnd, ')', ZenbeMex.NumberStyle.UppercaseLetter)
    {
    }
}

/// <summary>
/// Holds size-metrics entries and two averages computed from them when the table is read.
/// </summary>
internal sealed class SizeMetricsTable
{
    public bes[] Entries;
    private int averageAscent;
    private int averageDescent;

    public SizeMetricsTable()
    {
    }

    /// <summary>
    /// Entries must contain at least one element, because the first and last entries are indexed
    /// directly. Each entry's ahzi is written truncated to a byte.
    /// </summary>
    public void Write(ByteWriter writer)
    {
        writer.aonp(Entries.Length);
        writer.aonn((byte)Entries[0].ahzi);
        writer.aonn((byte)Entries[Entries.Length - 1].ahzi);
        foreach (bes entry in Entries)
        {
            entry.ahzl(writer);
        }
    }

    /// <summary>
    /// Reads a count and two stored values, then reads the entries and replaces both stored values
    /// with averages computed from them.
    /// </summary>
    public static SizeMetricsTable Read(BinaryInput input)
    {
        SizeMetricsTable table = new SizeMetricsTable();
        int i;
        ushort count = input.emrf();
        table.Entries = new bes[(int)count];
        table.averageAscent = input.emri();
        table.averageDescent = input.emri();
        int ascentSum = 0;
        int descentSum = 0;
        for (i = 0; i < count; i++)
        {
            table.Entries[i] = bes.ahzl(input);
            // Each entry's ahzj/ahzi ratio is taken in 16.16 fixed point, rounded by adding half
            // the divisor. For example, ahzj 800 and ahzi 1000 give (52428800+500)/1000 = 52429.
            ascentSum += ((table.Entries[i].ahzj << 16) + table.Entries[i].ahzi / 2) / table.Entries[i].ahzi;
            // Subtracting half the divisor rounds negative values away from zero before integer
            // division truncates. For example, ahzk -200 and ahzi 1000 give (-13107200-500)/1000 =
            // -13107.
            descentSum += ((table.Entries[i].ahzk << 16) - table.Entries[i].ahzi / 2) / table.Entries[i].ahzi;
        }

        // Averages the per-entry ratios with the same half-divisor rounding. With a single entry
        // the sums stay 52429 and -13107.
        ascentSum = (ascentSum + count / 2) / count;
        descentSum = (descentSum - count / 2) / count;
        // Adding 16 and shifting right by 5 converts 16.16 fixed point to units of 1/2048, with
        // rounding. For example, (52429+16)>>5 = 1638, and the negated descent gives (13107+16)>>5
        // = 410.
        table.averageAscent = ascentSum + 16 >> 5;
        table.averageDescent = -descentSum + 16 >> 5;
        return table;
    }

    internal int GetAverageAscent()
    {
        return averageAscent;
    }

    internal int GetAverageDescent()
    {
        return averageDescent;
    }
}
