/*
 * Turns resolution requests into expression trees over a NodeData parameter and compiles them into
 * Func<NodeData, object> delegates. Each visitor method produces one node kind. Nested requests
 * are visited recursively or, for delegate calls, compiled separately and invoked. For
 * scope-lifetime registrations the body wraps a lookup in a per-context dictionary: on a miss it
 * computes and stores the value, inside a try/finally around a Monitor.TryEnter on the context's
 * scope object. Their delegates are cached per registration key. All generated lambdas share one
 * static parameter, and GetLambdaFor depends on that.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

/// <summary>
/// Holds the NodeData of the source it was created from. Service requests met while building are
/// resolved against that data once and become constants in the delegate.
/// </summary>
internal sealed class RecalveRixpressionBuilder : IExpressionVisitor<object, Expression>
{
    private readonly NodeData                                                    rootData;

    /// <summary>
    /// Keyed by registration key and filled only for scope-lifetime requests. Every other lifetime
    /// is recompiled on each GetOrCreateDelegate call.
    /// </summary>
    private readonly ConcurrentDictionary<CacheKey2, Func<NodeData, object>>     delegateCache;

    /// <summary>
    /// Points at CreateForKey, which ignores the key and compiles from the request captured by the
    /// caller's lambda.
    /// </summary>
    private readonly Func<CacheKey2, ConversionContext2, Func<NodeData, object>> delegateFactory;

    public RecalveRixpressionBuilder(IContainerSource source)
    {
        rootData = source.GetNodeData();
        delegateCache = new ConcurrentDictionary<CacheKey2, Func<NodeData, object>>();
        delegateFactory = CreateForKey;
    }

    /// <summary>
    /// Every lambda built here uses this single parameter object. Fragments built from it, such as
    /// ResolveLambda, can be spliced into any of those lambdas because they refer to the same
    /// instance.
    /// </summary>
    private static readonly ParameterExpression ContextParameter = Expression.Parameter(typeof(NodeData));
    /// <summary>
    /// Both variables are declared and assigned only in the scope-lifetime block from BuildLambda.
    /// The expression from BuildScopedExpression reads them, so it is valid only inside that block.
    /// </summary>
    private static readonly ParameterExpression CacheVariable = Expression.Variable(typeof(IDictionary<CacheKey2, object>), $"{ContextParameter.Name}{StringTable2.Lookup(-2076529887)}");
    private static readonly ParameterExpression ScopeDataVariable = Expression.Variable(typeof(object), $"{ContextParameter.Name}{StringTable2.Lookup(-2076529846)}");
    /// <summary>
    /// Both assignments read non-public NodeData properties found by reflection. If a property is
    /// not found, Expression.Property throws here, during type initialization.
    /// </summary>
    private static readonly BinaryExpression    AssignCache = Expression.Assign(CacheVariable, Expression.Property(ContextParameter, typeof(NodeData).GetProperty(StringTable2.Lookup(-2076529849), BindingFlags.Instance | BindingFlags.NonPublic)!));
    private static readonly BinaryExpression    AssignScopeData = Expression.Assign(ScopeDataVariable, Expression.Property(ContextParameter, typeof(NodeData).GetProperty(StringTable2.Lookup(-2076529816), BindingFlags.Instance | BindingFlags.NonPublic)!));
    private static readonly ParameterExpression ValueParameter = Expression.Parameter(typeof(object));
    /// <summary>
    /// A one-argument lambda that passes its argument to the ReflectionCache.NodeDataResolve
    /// method, called on ContextParameter. Because it closes over that parameter, it only makes
    /// sense invoked inside a lambda whose parameter is ContextParameter.
    /// </summary>
    private static readonly LambdaExpression    ResolveLambda = Expression.Lambda(Expression.Call(ContextParameter, ReflectionCache.NodeDataResolve, ValueParameter), ValueParameter);
    private static readonly ConstantExpression  ValueBuilderConstant = Expression.Constant(ValueBuilder2.GetInstance(), typeof(ValueBuilder2));

    /// <summary>
    /// Scope-lifetime requests are compiled once per registration key. Under contention GetOrAdd
    /// may run the factory more than once, but only one delegate is kept and every caller gets that
    /// one.
    /// </summary>
    public Func<NodeData, object> GetOrCreateDelegate(ConversionContext2 request)
    {
        if (request.GetRegistration().GetLifetime() == LifetimeKind.Scope)
        {
            return delegateCache.GetOrAdd(request.GetRegistration().GetKey(), key => delegateFactory(key, request));
        }
        return CompileDelegate(request);
    }

    public Func<NodeData, object> CompileDelegate(ConversionContext2 request)
    {
        Expression<Func<NodeData, object>> expression = BuildLambda(request);

        // The expression is logged before compiling, so it is recorded even if Compile throws.
        ExpressionLog.Write(ExpressionLogKind.Compile, rootData.GetName(), request.ExpressionType(), expression);
        return expression.Compile();
    }

    private Expression<Func<NodeData, object>> BuildLambda(ConversionContext2 request)
    {
        if (request.GetRegistration().GetLifetime() == LifetimeKind.Scope)
        {
            // Scope lifetime: the block first loads the context's cache dictionary and scope
            // object into locals, then evaluates the cached lookup.
            return Expression.Lambda<Func<NodeData, object>>(Expression.Block(new[] { CacheVariable, ScopeDataVariable }, new Expression[] { AssignCache, AssignScopeData, BuildScopedExpression(request) }), ContextParameter);
        }
        return Expression.Lambda<Func<NodeData, object>>(ConvertIfNeeded(Visit(request, null), typeof(object), true), ContextParameter);
    }

    protected override Expression VisitServiceRequest(ConversionContext2 request, object context)
    {
        // Resolved once, at build time, against rootData. Every call of the compiled delegate
        // returns this same value, whatever NodeData it receives.
        return Expression.Constant(ValueBuilder2.GetInstance().Resolve(request, rootData));
    }

    protected override Expression VisitValueRequest(ConstantExpression2 constantData, object context)
    {
        return Expression.Constant(constantData.GetValue());
    }

    protected override Expression VisitScopeRequest(ContextNode contextNode, object context)
    {
        return ContextParameter;
    }

    protected override Expression VisitDelegateRequest(DelegateRequest delegateRequest, object context)
    {
        return Expression.Invoke(Expression.Constant(delegateRequest.GetDelegate()), ContextParameter);
    }

    protected override Expression VisitArrayRequest(ArrayNode2 arrayRequest, object context)
    {
        if (arrayRequest.GetItems().Length == 0)
        {
            // Empty arrays come from the generic empty-array method in ReflectionCache. It is
            // invoked statically, once, while building, and its result is embedded as a constant.
            return Expression.Constant(ReflectionCache.MakeArrayEmpty(arrayRequest.GetElementType()).Invoke(null, Array.Empty<object>()));
        }
        // No conversion is added to the items, so each item expression must already be assignable
        // to the element type, or NewArrayInit throws.
        return Expression.NewArrayInit(arrayRequest.GetElementType(), arrayRequest.GetItems().Select(item => Visit(item, context)));
    }

    protected override Expression VisitResolveArgument(ConversionContext2 request, object context)
    {
        return InvokeIfNeeded(request, ContextParameter, VisitInner(request, context));
    }

    /// <summary>
    /// When the request is invokable, the inner expression is passed through ResolveLambda;
    /// otherwise it is used as is.
    /// </summary>
    private Expression InvokeIfNeeded(ConversionContext2 request, ParameterExpression contextParameter, Expression invokableFunctionData)
    {
        if (!request.IsInvokable())
        {
            return invokableFunctionData;
        }
        return Expression.Invoke(GetLambdaFor(contextParameter), new[] { invokableFunctionData });
    }

    protected override Expression VisitConstructorRequest(BlockNode2 constructorRequest, object context)
    {
        ParameterInfo[] parameters = constructorRequest.GetConstructor().GetParameters();
        Expression[] arguments;

        if (constructorRequest.GetArguments().Length == 0)
        {
            arguments = Array.Empty<Expression>();
        }
        else
        {
            arguments = new Expression[constructorRequest.GetArguments().Length];

            for (int i = 0; i < arguments.Length; i++)
            {
                // Arguments are paired with parameters by index and converted with tryUnbox false.
                // An expression already assignable to the parameter type passes through unchanged.
                // An object-typed expression for an int parameter becomes an unboxing Convert.
                arguments[i] = ConvertIfNeeded(Visit(constructorRequest.GetArguments()[i], context), parameters[i].ParameterType, false);
            }
        }
        return Expression.New(constructorRequest.GetConstructor(), arguments);
    }

    /// <summary>
    /// With tryUnbox true, a value-type expression is always converted, even when assignable; int
    /// to object becomes a boxing Convert, which a lambda returning object needs. A reference-type
    /// expression already assignable to type is returned unchanged whatever the flag.
    /// </summary>
    private static Expression ConvertIfNeeded(Expression expression, Type type, bool tryUnbox)
    {
        if (type.IsAssignableFrom(expression.Type))
        {
            if (!expression.Type.IsValueType || !tryUnbox)
            {
                return expression;
            }
        }
        return Expression.Convert(expression, type);
    }

    protected override Expression VisitDelegateCall(ConversionContext2 request, object context)
    {
        // A nested request becomes a separately compiled delegate invoked with the current
        // context. A scope-lifetime dependency therefore reuses the cached delegate and the
        // context's dictionary.
        Func<NodeData, object> func = GetOrCreateDelegate(request);

        return Expression.Invoke(Expression.Constant(func), ContextParameter);
    }

    private Expression BuildScopedExpression(ConversionContext2 request)
    {
        ConstantExpression scopeTypeName = Expression.Constant(request, typeof(ConversionContext2));

        // When the public NodeData property tested by the final Condition is true, this call is
        // the whole result. ValueBuilder2 then resolves the request with the context, and the
        // dictionary and monitor are skipped.
        MethodCallExpression useCache = Expression.Call(ValueBuilderConstant, ReflectionCache.ValueBuilderResolve, scopeTypeName, ContextParameter);
        ConstantExpression cacheKey = Expression.Constant(request.GetRegistration().GetKey(), typeof(CacheKey2));
        ParameterExpression cacheValue = Expression.Variable(typeof(object), StringTable2.Lookup(-2076529819));
        ParameterExpression cacheSource = CacheVariable;

        // TryGetValue writes into cacheValue. On a miss the value is built, invoked if needed, and
        // stored under the registration key. The block returns cacheValue in both cases.
        MethodCallExpression containsKey = Expression.Call(cacheSource, ReflectionCache.DictionaryTryGetValue, cacheKey, cacheValue);

        Expression invokeFunctionData = InvokeIfNeeded(request, ContextParameter, VisitInner(request, null));
        BinaryExpression assignCacheValue = Expression.Assign(cacheValue, invokeFunctionData);
        MethodCallExpression setValue = Expression.Call(cacheSource, ReflectionCache.DictionarySetItem, cacheKey, cacheValue);

        BlockExpression ifThenFalse = Expression.Block(typeof(object), new[] { cacheValue }, new Expression[] { Expression.IfThen(Expression.Not(containsKey), Expression.Block(assignCacheValue, setValue)), cacheValue });

        ParameterExpression tryVariable = Expression.Variable(typeof(bool), StringTable2.Lookup(-2076529770));
        ParameterExpression tryFinallyParam = ScopeDataVariable;

        // The bool variable starts false and is passed to the TryEnter method along with the scope
        // object. The finally calls Monitor.Exit only when that flag is true, so Exit never runs
        // for an acquire that did not happen.
        MethodCallExpression assignTryValue = Expression.Call(ReflectionCache.MonitorTryEnter, tryFinallyParam, tryVariable);
        MethodCallExpression restoreScopeData = Expression.Call(typeof(System.Threading.Monitor).GetMethod(nameof(System.Threading.Monitor.Exit), new[] { typeof(object) })!, tryFinallyParam);

        BlockExpression tryFinally = Expression.Block(assignTryValue, ifThenFalse);
        ConditionalExpression finallyExpression = Expression.IfThen(tryVariable, restoreScopeData);
        return Expression.Condition(Expression.Property(ContextParameter, typeof(NodeData).GetProperty(StringTable2.Lookup(-2076529733), BindingFlags.Instance | BindingFlags.Public)!),
                                    useCache,
                                    Expression.Block(typeof(object), new[] { tryVariable }, new Expression[] { Expression.TryFinally(tryFinally, finallyExpression) }));
    }

    public Expression GetLambdaFor(ParameterExpression parameter)
    {
        // ResolveLambda is bound to ContextParameter. Any other parameter is rejected rather than
        // returning a lambda that refers to a parameter out of scope.
        if (parameter != ContextParameter)
        {
            throw new NotSupportedException(ResourceFormatter.UnexpectedParameter());
        }
        return ResolveLambda;
    }

    private Func<NodeData, object> CreateForKey(CacheKey2 key, ConversionContext2 request)
    {
        return CompileDelegate(request);
    }
}
