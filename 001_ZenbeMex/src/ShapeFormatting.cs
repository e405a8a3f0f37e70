/// <summary>
/// Holds shape formatting that can be deep-copied, writes a class attribute, builds package parts
/// for a page, counts and clones runs, and compiles resolver trees into delegates with
/// System.Linq.Expressions. In PageWriter, BeginPart must run before ResolveText or ResolveBytes,
/// because both record their results in the part it made current. ExpressionCompiler turns each
/// resolver into a Func of ConversionInput; it compiles scope-lifetime resolvers once per scope key
/// and caches them, and their lambdas look up and fill a dictionary read from the input. All
/// compiled lambdas share one static parameter, and nested resolvers are wrapped in a fixed lambda
/// that accepts only that parameter.
/// </summary>
internal sealed class ShapeFormatting : CloneableNode
{
    private MarginSpec fill;
    private LineFormat line;
    private TextFormat textFormat;
    private EffectFormat effect;
    private ThreeDFormat threeD;

    /// <summary>
    /// MemberwiseClone shares every reference, so each non-null sub-format is replaced by its own
    /// clone; null ones stay null in the copy.
    /// </summary>
    internal ShapeFormatting Copy()
    {
        ShapeFormatting shape = (ShapeFormatting)MemberwiseClone();
        if (fill != null)
            shape.fill = fill.Clone();
        if (line != null)
            shape.line = line.Clone();
        if (textFormat != null)
            shape.textFormat = textFormat.Clone();
        if (effect != null)
            shape.effect = effect.Clone();
        if (threeD != null)
            shape.threeD = threeD.Clone();

        // The source is copied across through the base accessors after cloning, so the copy
        // reports the same source as the original.
        shape.SetSource(GetSource());
        return shape;
    }

    internal MarginSpec GetFill() { return fill; }
    internal void SetFill(MarginSpec value) { fill = value; }
    internal LineFormat GetLine() { return line; }
    internal void SetLine(LineFormat value) { line = value; }
    /// <summary>
    /// Creates the text format on first use and returns the same instance afterwards, so callers
    /// can change it in place.
    /// </summary>
    internal TextFormat EnsureTextFormat()
    {
        if (textFormat == null)
            textFormat = new TextFormat();

        return textFormat;
    }

    /// <summary>
    /// False when no fill is set, so HasRight and HasBottom are never called on null; otherwise
    /// true if either of them is set.
    /// </summary>
    internal bool HasFillPattern()
    {
        return HasFill() && (GetFill().HasRight() || GetFill().HasBottom());
    }

    /// <summary>
    /// Also reads the fill, not the line: true only when a fill exists and it has a top or a left.
    /// </summary>
    internal bool HasLinePattern()
    {
        return HasFill() && (GetFill().HasTop() || GetFill().HasLeft());
    }

    internal bool HasFill() { return GetFill() != null; }
    internal EffectFormat GetEffect() { return effect; }
    internal void SetEffect(EffectFormat value) { effect = value; }
    /// <summary>
    /// Lazily creates the 3D format in the same way as EnsureTextFormat.
    /// </summary>
    internal ThreeDFormat EnsureThreeD()
    {
        if (threeD == null)
            threeD = new ThreeDFormat();

        return threeD;
    }
}

internal sealed class ShapeFormattingWriter : AttributeWriter
{
    /// <summary>
    /// Ignores the node and sets one class attribute on the writer, with a table-string name and
    /// the Standard color kind.
    /// </summary>
    protected override void ApplyTo(DocumentContext5 node, FieldCollection writer)
    {
        writer.Set(new ClassAttribute(StringTable.GetString(1247615198), ColorKind2.Standard));
    }
}

internal sealed class PageWriter : ShapeWriterBase
{
    /// <summary>
    /// Document whose part list receives every folder this writer creates.
    /// </summary>
    private readonly Document3 owner;
    /// <summary>
    /// Set by BeginPart. ResolveText and ResolveBytes write into its properties, so calling either
    /// before any BeginPart dereferences null.
    /// </summary>
    private PackageFolder currentPart;
    private ImageBuilder listener;

    internal PageWriter(Document3 owner, int bookmarkId, IWarningHandler warningHandler, bool createdBefore)
        : base(StringTable.GetString(1247092365), bookmarkId, warningHandler, createdBefore)
    {
        this.owner = owner;
    }

    /// <summary>
    /// Lets the base resolve the text, stores it in the current part's properties under the text
    /// options key with false as the third argument, and returns it unchanged.
    /// </summary>
    internal override string ResolveText(Font2 view)
    {
        string bookmarkXmlStart = base.ResolveText(view);
        currentPart.GetProperties().Set(GetTextOptions().GetKey(), bookmarkXmlStart, false);

        return bookmarkXmlStart;
    }

    /// <summary>
    /// Follows the same pattern as ResolveText, but records the resolved part's name rather than
    /// its data.
    /// </summary>
    internal override StreamPart ResolveBytes(byte[] clsid, CryptoOptions stateFlags)
    {
        StreamPart result = base.ResolveBytes(clsid, stateFlags);
        currentPart.GetProperties().Set(GetTextOptions().GetKey(), result.GetName(), false);

        return result;
    }

    /// <summary>
    /// First adds one document for each run cache entry, loaded from its value and key, then one
    /// folder for each result cache entry, so the parts keep that order in the owner's list.
    /// </summary>
    internal override void WriteParts()
    {
        foreach (var prop in GetRunCache())
        {
            owner.GetParts().Add(ProtectedFileLoader.LoadDocument(prop.Value, prop.Key));
        }

        for (int i = 0; i < GetResultCache().Count(); i++)
        {
            PackageFolder summ = CreatePart(GetResultCache().Get(i));
            owner.GetParts().Add(summ);
        }
    }

    /// <summary>
    /// Each call adds a new folder named from the id and makes it current; earlier folders stay in
    /// the list but receive no further properties.
    /// </summary>
    internal void BeginPart(int id)
    {
        PackageFolder summ = new PackageFolder(string.Format(StringTable.GetString(1247205986), id), StringTable.GetString(1247205959));
        owner.GetParts().Add(summ);

        currentPart = summ;
    }

    /// <summary>
    /// Names the folder after the stream part, takes its program name from the compression method
    /// detected in the data, and writes all of the bytes from offset 0.
    /// </summary>
    private static PackageFolder CreatePart(StreamPart clsId)
    {
        CompressionMethod clsIdEnum = BytesHelper.DetectMethod(clsId.GetData());
        PackageFolder childStorage = new PackageFolder(clsId.GetName(), GetProgramName(clsIdEnum));
        childStorage.GetStream().Write(clsId.GetData(), 0, clsId.GetData().Length);

        return childStorage;
    }

    /// <summary>
    /// Only the three Word document methods have a program name; any other value throws
    /// InvalidOperationException, which also aborts CreatePart and WriteParts.
    /// </summary>
    private static string GetProgramName(CompressionMethod clsIdEnum)
    {
        switch (clsIdEnum)
        {
            case CompressionMethod.MicrosoftWordDocument:
                return StringTable.GetString(1247037113);
            case CompressionMethod.MicrosoftWordDocument8:
                return StringTable.GetString(1247037158);
            case CompressionMethod.MicrosoftWordDocument12:
                return StringTable.GetString(1247037234);
            default:
                throw new System.InvalidOperationException(StringTable.GetString(1247205908));
        }
    }

    internal Document3 GetOwner() { return owner; }
    internal PackageFolder GetCurrentPart() { return currentPart; }
    internal ImageBuilder GetListener() { return listener; }
    internal void SetListener(ImageBuilder value) { listener = value; }
    internal override bool IsComplex() { return true; }
}

internal sealed class RunCollection : RunCollectionBase
{
    internal RunCollection() : base(9245)
    {
    }

    /// <summary>
    /// Returns zero when no runs exist yet, so callers need not check for null.
    /// </summary>
    internal override int ChildCount
    {
        get
        {
            if (GetRuns() == null)
                return 0;

            return GetRuns().GetCount();
        }
    }

    /// <summary>
    /// Starts from an empty collection and lets CopyTo fill it from this one.
    /// </summary>
    internal override IRunCollection CloneRuns()
    {
        IRunCollection clone = new RunCollection();
        CopyTo(clone);

        return clone;
    }
}

internal sealed class ExpressionCompiler : ExpressionVisitorBase<object, System.Linq.Expressions.Expression>
{
    /// <summary>
    /// Takes from the options the input used for compile-time resolution and for log names; each
    /// instance starts with an empty cache.
    /// </summary>
    public ExpressionCompiler(ResolverSource options)
    {
        m_Config = options.GetInput();
        m_Cache = new System.Collections.Concurrent.ConcurrentDictionary<ScopeKey, System.Func<ConversionInput, object>>();
        m_CompileThunk = CompileThunk;
    }

    /// <summary>
    /// The only parameter used by any compiled lambda. VisitParameter returns it so inner nodes
    /// read the same input, and GetLambda rejects any other parameter.
    /// </summary>
    private static readonly System.Linq.Expressions.ParameterExpression ReferenceParameter = System.Linq.Expressions.Expression.Parameter(typeof(ConversionInput));
    /// <summary>
    /// Block locals named after the shared parameter plus a suffix. CompileExpr declares them and
    /// assigns them from non-public ConversionInput properties, which reflection finds by name when
    /// the type loads.
    /// </summary>
    private static readonly System.Linq.Expressions.ParameterExpression s_DictParameter = System.Linq.Expressions.Expression.Variable(
        typeof(System.Collections.Generic.IDictionary<ScopeKey, object>),
        string.Concat(ReferenceParameter.Name, StringTable.GetString(1247510878)));
    private static readonly System.Linq.Expressions.ParameterExpression s_RefValueParameter = System.Linq.Expressions.Expression.Variable(
        typeof(object),
        string.Concat(ReferenceParameter.Name, StringTable.GetString(1247510855)));
    private static readonly System.Linq.Expressions.BinaryExpression s_AssignDictParameter = System.Linq.Expressions.Expression.Assign(s_DictParameter, System.Linq.Expressions.Expression.Property(ReferenceParameter,
        typeof(ConversionInput).GetProperty(StringTable.GetString(1247510844), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)));
    private static readonly System.Linq.Expressions.BinaryExpression s_AssignRefValueParameter = System.Linq.Expressions.Expression.Assign(s_RefValueParameter, System.Linq.Expressions.Expression.Property(ReferenceParameter,
        typeof(ConversionInput).GetProperty(StringTable.GetString(1247510821), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)));
    private static readonly System.Linq.Expressions.ParameterExpression s_NodeIdCacheParameter = System.Linq.Expressions.Expression.Parameter(typeof(object));
    /// <summary>
    /// A lambda of one object argument that calls a cached method on the shared input;
    /// NextOrDefault invokes it with a nested resolver's expression.
    /// </summary>
    private static readonly System.Linq.Expressions.LambdaExpression s_NodeIdCacheExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.Call(ReferenceParameter,
        ReflectionCache.OkxDdfcMethod, s_NodeIdCacheParameter), s_NodeIdCacheParameter);
    /// <summary>
    /// The default registry, captured once as a constant; the registry branch of
    /// BuildCacheStatement calls it.
    /// </summary>
    private static readonly System.Linq.Expressions.ConstantExpression s_DefaultRecalveRixpr = System.Linq.Expressions.Expression.Constant(ResolverRegistry.GetDefault(), typeof(ResolverRegistry));
    private readonly ConversionInput m_Config;

    /// <summary>
    /// Maps each scope key to its compiled delegate; only scope-lifetime resolvers are stored.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<ScopeKey, System.Func<ConversionInput, object>> m_Cache;
    private readonly System.Func<ScopeKey, ConverterSource, System.Func<ConversionInput, object>> m_CompileThunk;

    /// <summary>
    /// Scope-lifetime resolvers compile once per scope key and then reuse the delegate; every other
    /// kind compiles afresh on each call. Under a race, ConcurrentDictionary.GetOrAdd may run the
    /// factory more than once, but it stores only one delegate.
    /// </summary>
    public System.Func<ConversionInput, object> GetOrCompile(ConverterSource resolver)
    {
        if (resolver.GetLifetimeInfo().GetKind() == LifetimeKind.Scope)
        {
            return m_Cache.GetOrAdd(resolver.GetLifetimeInfo().GetScopeKey(), delegate { return CompileLambda(resolver); });
        }

        return CompileLambda(resolver);
    }

    /// <summary>
    /// Builds the expression, logs it with the input and resolver names, then compiles it; every
    /// call that the cache does not serve pays this compile cost.
    /// </summary>
    public System.Func<ConversionInput, object> CompileLambda(ConverterSource resolver)
    {
        System.Linq.Expressions.Expression<System.Func<ConversionInput, object>> funcExpr = CompileExpr(resolver);
        Logger.Write(LogMessages.CompiledExpression, m_Config.GetName(), resolver.GetName(), funcExpr);
        return funcExpr.Compile();
    }

    private System.Linq.Expressions.Expression<System.Func<ConversionInput, object>> CompileExpr(ConverterSource resolver)
    {
        // For scope lifetime the body is a block that loads the dictionary and ref-value locals
        // from the input first, because the cache statement that follows reads both.
        if (resolver.GetLifetimeInfo().GetKind() == LifetimeKind.Scope)
        {
            return System.Linq.Expressions.Expression.Lambda<System.Func<ConversionInput, object>>(System.Linq.Expressions.Expression.Block(
                    new System.Linq.Expressions.ParameterExpression[2]
                    {
                    s_DictParameter,
                    s_RefValueParameter
                    },
                    new System.Linq.Expressions.Expression[3]
                    {
                    s_AssignDictParameter,
                    s_AssignRefValueParameter,
                    BuildCacheStatement(resolver)
                    }), ReferenceParameter);
        }

        // Otherwise the visited tree is converted to object; passing true forces a Convert for
        // value-type results, so an int result gets boxed.
        return System.Linq.Expressions.Expression.Lambda<System.Func<ConversionInput, object>>(ConvertWithIfNotNull(Visit(resolver, null),
                typeof(object), true),
                ReferenceParameter);
    }

    protected override System.Linq.Expressions.Expression VisitRegistration(ConverterSource resolver, object state)
    {
        // Resolves once at compile time and embeds the result, so every call of the delegate
        // returns that same object.
        return System.Linq.Expressions.Expression.Constant(ResolverRegistry.GetDefault().Resolve(resolver, m_Config));
    }

    protected override System.Linq.Expressions.Expression VisitValue(ConstantNode resolver, object state)
    {
        return System.Linq.Expressions.Expression.Constant(resolver.GetValue());
    }

    protected override System.Linq.Expressions.Expression VisitParameter(ParameterNode resolver, object state)
    {
        return ReferenceParameter;
    }

    protected override System.Linq.Expressions.Expression VisitDelegate(DelegateNode resolver, object state)
    {
        // Embeds the delegate as a constant and calls it with the shared input on each invocation.
        return System.Linq.Expressions.Expression.Invoke(System.Linq.Expressions.Expression.Constant(resolver.GetDelegate()), ReferenceParameter);
    }

    protected override System.Linq.Expressions.Expression VisitArray(ArrayNode resolver, object state)
    {
        // With no items, invokes the cached empty-array method for the element type once and
        // embeds that array as a constant.
        if (resolver.GetItems().Length == 0)
            return System.Linq.Expressions.Expression.Constant(ReflectionCache.GetEmptyArrayMethod(resolver.GetElementType()).Invoke(null, System.Array.Empty<object>()));

        // Each item is visited and converted to the element type without forcing value-type
        // conversions.
        return System.Linq.Expressions.Expression.NewArrayInit(resolver.GetElementType(), System.Linq.Enumerable.Select(
                resolver.GetItems(), sub => ConvertWithIfNotNull(Visit(sub, state), resolver.GetElementType(), false)));
    }

    protected override System.Linq.Expressions.Expression VisitResolve(ConverterSource resolver, object state)
    {
        return NextOrDefault(resolver, ReferenceParameter, VisitCore(resolver, state));
    }

    private System.Linq.Expressions.Expression NextOrDefault(ConverterSource resolver, System.Linq.Expressions.ParameterExpression referenceParameter, System.Linq.Expressions.Expression thunk)
    {
        // Non-nested resolvers return the thunk as is; nested ones pass it as the argument to the
        // fixed node lambda.
        if (!resolver.IsNested())
            return thunk;

        return System.Linq.Expressions.Expression.Invoke(GetLambda(referenceParameter), thunk);
    }

    protected override System.Linq.Expressions.Expression VisitNew(NewNode resolver, object state)
    {
        System.Linq.Expressions.Expression[] arguments;
        // Arguments are matched to constructor parameters by position, so argument i is converted
        // to the type of parameter i.
        System.Reflection.ParameterInfo[] parameterInfo = resolver.GetConstructor().GetParameters();

        if (resolver.GetArguments().Length == 0)
            arguments = System.Array.Empty<System.Linq.Expressions.Expression>();
        else
        {
            arguments = new System.Linq.Expressions.Expression[resolver.GetArguments().Length];

            for (int i = 0; i < arguments.Length; i++)
                arguments[i] = ConvertWithIfNotNull(Visit(resolver.GetArguments()[i], state), parameterInfo[i].ParameterType, false);
        }

        return System.Linq.Expressions.Expression.New(resolver.GetConstructor(), arguments);
    }

    private static System.Linq.Expressions.Expression ConvertWithIfNotNull(System.Linq.Expressions.Expression expression, System.Type type, bool considerConditionalTypes)
    {
        // Returns the expression unchanged when the target type accepts it, unless it is a value
        // type and the flag is true. Example: an int expression converted to object stays as is
        // with false and is wrapped in Convert with true; a string to object stays as is either
        // way.
        if (type.IsAssignableFrom(expression.Type) && (!expression.Type.IsValueType || !considerConditionalTypes))
            return expression;

        return System.Linq.Expressions.Expression.Convert(expression, type);
    }

    protected override System.Linq.Expressions.Expression VisitInvoke(ConverterSource resolver, object state)
    {
        // Compiles or fetches the child's delegate while the parent is still being compiled, then
        // calls it with the shared input.
        System.Func<ConversionInput, object> thunk = GetOrCompile(resolver);

        return System.Linq.Expressions.Expression.Invoke(System.Linq.Expressions.Expression.Constant(thunk), ReferenceParameter);
    }

    private System.Linq.Expressions.Expression BuildCacheStatement(ConverterSource resolver)
    {
        System.Linq.Expressions.ParameterExpression otherRecalveRixpr;
        System.Linq.Expressions.ConstantExpression recalveRixpr;
        System.Linq.Expressions.ParameterExpression nodeIdCacheInMemberAccessExpression;

        System.Linq.Expressions.ConstantExpression recalveRixp = System.Linq.Expressions.Expression.Constant(resolver, typeof(ConverterSource));

        // Calls the default registry's cached resolve method with the resolver constant and the
        // input; this is the branch taken when the input property tested at the end is true.
        System.Linq.Expressions.MethodCallExpression referenceAssert = System.Linq.Expressions.Expression.Call(s_DefaultRecalveRixpr, ReflectionCache.ResolveMethod, recalveRixp, ReferenceParameter);

        // The scope key becomes a typed constant, used for both the lookup and the insert below.
        recalveRixpr = System.Linq.Expressions.Expression.Constant(resolver.GetLifetimeInfo().GetScopeKey(), typeof(ScopeKey));

        System.Linq.Expressions.ParameterExpression objParameter = System.Linq.Expressions.Expression.Variable(typeof(object), StringTable.GetString(1247510802));
        nodeIdCacheInMemberAccessExpression = s_DictParameter;

        // Calls the cached dictionary method with the scope key and the local. A false result
        // makes the block compute the value and add it under the key; either way the block's value
        // is the local.
        System.Linq.Expressions.MethodCallExpression checkIfExpr = System.Linq.Expressions.Expression.Call(nodeIdCacheInMemberAccessExpression, ReflectionCache.DictionaryRemove, recalveRixpr, objParameter);

        System.Linq.Expressions.Expression nestedExpr = NextOrDefault(resolver, ReferenceParameter, VisitCore(resolver, null));
        System.Linq.Expressions.BinaryExpression assingExp = System.Linq.Expressions.Expression.Assign(objParameter, nestedExpr);

        System.Linq.Expressions.MethodCallExpression insertExp = System.Linq.Expressions.Expression.Call(nodeIdCacheInMemberAccessExpression, ReflectionCache.DictionaryAdd, recalveRixpr, objParameter);
        System.Linq.Expressions.BlockExpression condExp = System.Linq.Expressions.Expression.Block(
                typeof(object),
                new System.Linq.Expressions.ParameterExpression[1]
                {
                objParameter
                },
                new System.Linq.Expressions.Expression[2]
                {
                System.Linq.Expressions.Expression.IfThen(System.Linq.Expressions.Expression.Not(checkIfExpr), System.Linq.Expressions.Expression.Block(assingExp, insertExp)),
                objParameter
                });

        // A bool local that is passed to the cached monitor try-enter call and tested in the
        // finally block.
        otherRecalveRixpr = System.Linq.Expressions.Expression.Variable(typeof(bool), StringTable.GetString(1247510787));

        System.Linq.Expressions.ParameterExpression valueInMemberAccessExpression = s_RefValueParameter;
        System.Linq.Expressions.MethodCallExpression valueSetExp = System.Linq.Expressions.Expression.Call(ReflectionCache.MonitorTryEnter, valueInMemberAccessExpression, otherRecalveRixpr);
        System.Linq.Expressions.MethodCallExpression valueGetExp = System.Linq.Expressions.Expression.Call(ReflectionCache.MonitorEnter, valueInMemberAccessExpression);

        System.Linq.Expressions.BlockExpression setValExp = System.Linq.Expressions.Expression.Block(valueSetExp, condExp);
        System.Linq.Expressions.ConditionalExpression getValExp = System.Linq.Expressions.Expression.IfThen(otherRecalveRixpr, valueGetExp);

        // A public ConversionInput property, chosen by name, selects the branch: when true, the
        // value is resolved through the registry on every call; when false, the dictionary lookup
        // runs inside the try/finally.
        return System.Linq.Expressions.Expression.Condition(
                System.Linq.Expressions.Expression.Property(ReferenceParameter, typeof(ConversionInput).GetProperty(StringTable.GetString(1247510768), System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.Instance)),
                referenceAssert,
                System.Linq.Expressions.Expression.Block(
                        typeof(object),
                        new System.Linq.Expressions.ParameterExpression[1]
                        {
                    otherRecalveRixpr
                        },
                        new System.Linq.Expressions.Expression[1]
                        {
                    System.Linq.Expressions.Expression.TryFinally(setValExp, getValExp)
                        }));
    }

    public System.Linq.Expressions.Expression GetLambda(System.Linq.Expressions.ParameterExpression referenceParameter)
    {
        // Compares references, so only the static shared parameter is accepted; any other throws
        // NotSupportedException.
        if (!object.ReferenceEquals(referenceParameter, ReferenceParameter))
            throw new System.NotSupportedException(ErrorMessages.UnsupportedParameter());

        return s_NodeIdCacheExpression;
    }

    private System.Func<ConversionInput, object> CompileThunk(ScopeKey eid, ConverterSource resolver)
    {
        return CompileLambda(resolver);
    }
}
