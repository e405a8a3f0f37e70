/*
 * Wraps another type resolver and runs a list of callbacks on what it resolves. ResolveType asks
 * the inner resolver first, then applies each callback in array order to that same result;
 * WithCallback builds a new pipeline that shares the inner resolver.
 */
using System;

internal sealed class ActionPipeline : ITypeResolver
{
    private readonly ITypeResolver theConverterProvider;
    private readonly Action<DelegateFactories>[] theConverterInitialzer;

    public ActionPipeline(ITypeResolver provider, Action<DelegateFactories>[] converterInitializer)
    {
        theConverterProvider = provider;
        theConverterInitialzer = converterInitializer;
    }

    public ActionPipeline WithCallback(Action<DelegateFactories> initializer)
    {
        // Copies into a fresh array one slot longer, so this pipeline's callback list stays as it
        // was.
        var newConverterInitializer = new Action<DelegateFactories>[theConverterInitialzer.Length + 1];
        theConverterInitialzer.CopyTo(newConverterInitializer, 0);
        newConverterInitializer[theConverterInitialzer.Length] = initializer;

        return new ActionPipeline(theConverterProvider, newConverterInitializer);
    }

    public DelegateFactories ResolveType(Type srcType, SerializationContext settings)
    {
        var result = theConverterProvider.ResolveType(srcType, settings);
        // A null result skips every callback and is returned as is.
        if (result != null)
        {
            foreach (Action<DelegateFactories> converterInitializer in theConverterInitialzer)
            {
                converterInitializer(result);
            }
        }
        return result;
    }
}
