/*
 * Maps a node to a value handler. Depth 0x0C returns a fixed void handler, and depth 0x23 looks up
 * the node's label in the table a subclass supplies. Every other depth falls back to the base
 * resolver.
 */
using SelneNo.Exceptions;
using SelneNo.FileFormats.Emf.EmfPlus.Constants;

using System.Runtime.CompilerServices;

internal abstract class ObjectsMapBase : ResolverBase2
{
    //
    // Gets the object handlers Id/Function code table.
    //
    public abstract NamedDictionary<ValueCodeBase> GetTypeResolvers();

    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectsMapBase"/> class.
    /// </summary>
    protected ObjectsMapBase() : base()
    {
    }

    public override ValueCodeBase Resolve(INodeTree idAndFlags, StyleResolver emfContext)
    {
        switch (idAndFlags.GetDepth())
        {
            case 0x0C:
                return CssValues.CssValueSet.voidHandler;
            case 0x23:
                {
                    // A label that is missing from the subclass table throws the exception built
                    // by CreateName, so every label that appears at this depth must be registered.
                    ValueCodeBase val = this.GetTypeResolvers().Get(idAndFlags.GetLabel());
                    if (val == null)
                        throw CreateName(idAndFlags.GetLabel());
                    return val;
                }
            default:
                return base.Resolve(idAndFlags, emfContext);
        }
    }
}
