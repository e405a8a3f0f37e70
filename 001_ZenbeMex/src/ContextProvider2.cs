/*
 * Implements IMetadataReader by always returning the Context2 passed to the constructor, ignoring
 * the metadata argument.
 */
using System.Collections.Generic;

internal sealed class ContextProvider2 : IMetadataReader
{
    private readonly Context2 context;

    public ContextProvider2(Context2 context)
    {
        this.context = context;
    }

    public Context2 ReadMetadata(IDictionary<ContextKey, object> metadata)
    {
        return context;
    }
}
