/*
 * Holds an enabled flag and a list of child codec factories.
 */
using System.Collections.Generic;

internal sealed class CompositeNode : CodecFactoryBase
{
    private bool enabled;
    private List<CodecFactoryBase> children = new List<CodecFactoryBase>();
}
