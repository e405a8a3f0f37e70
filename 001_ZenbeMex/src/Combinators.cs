/*
 * Builds composite resolvers. Combine and CombineAll add each resolver to a ProviderChain and
 * unwrap the chain when it ends up with a single provider. Attach adds a callback to a resolver,
 * reusing an existing CallbackResolver rather than wrapping it again. GetEmpty returns one shared
 * NullResolver, and Matches asks a resolver whether a context is blocked.
 */
using System;

internal static class Combinators
{
    private static readonly ITypeResolver2 emptyResolver = new NullResolver();

    public static ITypeResolver2 Combine(ITypeResolver2[] resolvers)
    {
        if (resolvers == null)
        {
            // A null array is rejected here, before the cast and the loop can use it.
            Diagnostics2.ThrowArgumentNull(StringTable2.Lookup(-2077878537));
        }
        return CombineAll((ItemList<ITypeResolver2>)resolvers);
    }

    public static ITypeResolver2 CombineAll([ArgumentAttribute] params ItemList<ITypeResolver2> resolvers)
    {
        ProviderChain chain = new ProviderChain();
        int index = 0;
        while (index < resolvers.GetLength())
        {
            ITypeResolver2 resolver = resolvers[index];
            chain.AddProvider(resolver);
            index++;
        }
        // With exactly one provider, that provider is returned itself, so a single resolver is not
        // wrapped. With zero or two or more, the chain is returned, so an empty input gives an
        // empty chain rather than null.
        return (chain.Count != 1) ? chain : chain[0];
    }

    public static ITypeResolver2 Attach(this ITypeResolver2 resolver, System.Action<CallState> callback)
    {
        if (resolver == null)
        {
            Diagnostics2.ThrowArgumentNull(StringTable2.Lookup(-2077878553));
        }
        if (callback == null)
        {
            Diagnostics2.ThrowArgumentNull(StringTable2.Lookup(-2077882096));
        }
        CallbackResolver callbackResolver = resolver as CallbackResolver;
        // A resolver that is already a CallbackResolver gets the callback through AddCallback. Any
        // other resolver is wrapped in a new CallbackResolver holding just this callback.
        return (callbackResolver != null) ? callbackResolver.AddCallback(callback) : new CallbackResolver(resolver, new System.Action<CallState>[] { callback });
    }

    internal static ITypeResolver2 GetEmpty()
    {
        return emptyResolver;
    }

    internal static bool Matches(this ITypeResolver2 resolver, SerializationContext context)
    {
        IBlockChecker checker = resolver as IBlockChecker;
        // Resolvers that do not implement IBlockChecker always give false.
        return checker != null && checker.IsBlocked(context);
    }
}
