/*
 * Rewrites bound method calls. A one-argument call on an enumerable target becomes an
 * EnumerableCall when its method name matches and its argument compiles to a lambda. A call on a
 * target typed exactly as EnumerableWrapper becomes an ObjectCall. The binding-level hooks move
 * one source between two views: Transform turns an EnumerableSource binding into an
 * EnumerableWrapper binding, Retarget does the reverse, and Transform and Resolve pass an
 * EnumerableWrapper binding's pair result to the type converter registry. All hooks share the
 * single Instance, and each returns null for input it does not match.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed partial class ExpressionProvider : ITokenRewriter
{
    private ExpressionProvider()
    {
    }

    /// <summary>
    /// Both names are decoded once, when the type initialises, and are compared ordinally, so
    /// matching is case-sensitive.
    /// </summary>
    private static readonly string EnumerableMethodName = NameDecoder.Decode(StringTable.Get(1247197123));
    private static readonly string ObjectMethodName = NameDecoder.Decode(StringTable.Get(1247197117));
    internal static readonly ITokenRewriter Instance = new ExpressionProvider();

    IBindingDetails ITokenRewriter.Transform(IBindingDetails target, string methodName, IBindingDetails[] arguments, EvaluationContext context)
    {
        // The target is wrapped before any check. The arguments array must really be a
        // BindingSource3 array, or the cast throws InvalidCastException.
        return TransformEnumerableCall(SortableWrapper.Wrap((BindingSource3)target, context), methodName, (BindingSource3[])arguments);
    }

    private static IBindingDetails TransformEnumerableCall(BindingSource3 target, string methodName, BindingSource3[] arguments)
    {
        if (!typeof(IEnumerable).IsAssignableFrom(target.GetSourceType()))
        {
            return null;
        }
        if (arguments.Length != 1)
        {
            return null;
        }
        if (!string.Equals(methodName, EnumerableMethodName, StringComparison.Ordinal))
        {
            return null;
        }
        // Compilation runs only after type, arity and name all match. A null from the compiler
        // also yields null.
        SourceWithItems lambda = ExpressionCompiler.TryCompile(arguments[0]);
        if (lambda == null)
        {
            return null;
        }
        // Transform and Resolve later cast an EnumerableWrapper binding's source to ArgumentPair,
        // so that is the shape those bindings must carry.
        ArgumentPair pair = new ArgumentPair(lambda.GetSource(), target);
        return new EnumerableCall(target, lambda, pair);
    }

    IBindingDetails ITokenRewriter.Transform(IBindingDetails target, string methodName, EvaluationContext context)
    {
        return TransformObjectCall((BindingSource3)target, methodName);
    }

    private static IBindingDetails TransformObjectCall(BindingSource3 target, string methodName)
    {
        // The type must match exactly; a type that is merely assignable to EnumerableWrapper does
        // not qualify.
        if (target.GetSourceType() != typeof(EnumerableWrapper))
        {
            return null;
        }
        if (!string.Equals(methodName, ObjectMethodName, StringComparison.Ordinal))
        {
            return null;
        }
        return new ObjectCall(target);
    }

    IBindingInfo ITokenRewriter.Transform(IBindingInfo binding, EvaluationContext context)
    {
        if (binding.GetSourceType() == typeof(EnumerableSource))
        {
            return BinderHelper.Create(typeof(EnumerableWrapper), binding.GetSource());
        }
        if (binding.GetSourceType() == typeof(EnumerableWrapper))
        {
            // Assumes the source is an ArgumentPair; any other source throws InvalidCastException.
            return TypeConverterRegistry.Convert(((ArgumentPair)binding.GetSource()).GetResultSource(), context);
        }
        return null;
    }

    IBindingInfo ITokenRewriter.Retarget(IBindingInfo binding, EvaluationContext context)
    {
        if (binding.GetSourceType() == typeof(EnumerableWrapper))
        {
            return BinderHelper.Create(typeof(EnumerableSource), binding.GetSource());
        }
        return null;
    }

    IBindingInfo ITokenRewriter.Resolve(IBindingInfo binding, EvaluationContext context)
    {
        if (binding.GetSourceType() == typeof(EnumerableSource))
        {
            // An EnumerableSource binding needs no further resolution and is returned unchanged.
            return binding;
        }
        if (binding.GetSourceType() == typeof(EnumerableWrapper))
        {
            return TypeConverterRegistry.Resolve(((ArgumentPair)binding.GetSource()).GetResultSource(), context);
        }
        return null;
    }

    private sealed partial class EnumerableCall : IBindingDetails, IBindingInfo
    {
        private readonly BindingSource3 target;
        private readonly SourceWithItems lambda;
        private readonly ArgumentPair arguments;

        internal EnumerableCall(BindingSource3 target, SourceWithItems lambda, ArgumentPair arguments)
        {
            this.target = target;
            this.lambda = lambda;
            this.arguments = arguments;
        }
    }

    private sealed partial class ObjectCall : IBindingDetails, IBindingInfo
    {
        private readonly BindingSource3 target;

        internal ObjectCall(BindingSource3 target)
        {
            this.target = target;
        }
    }

    private sealed partial class ArgumentPair
    {
        private readonly ArgumentSpec lambdaSource;
        private readonly ArgumentSpec collectionSource;

        internal ArgumentPair(ArgumentSpec lambdaSource, ArgumentSpec collectionSource)
        {
            this.lambdaSource = lambdaSource;
            this.collectionSource = collectionSource;
        }
    }

    private sealed partial class EnumerableWrapper : IEnumerable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object owner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable items;

        internal EnumerableWrapper(object owner, IEnumerable items)
        {
            this.owner = owner;
            this.items = items;
        }
    }
}
