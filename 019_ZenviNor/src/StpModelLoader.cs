/*
 * Runs a fixed STP loading sequence on top of abstract hooks. Subclasses supply the locator,
 * factory, source, decoder and context, and they implement name lookup, strategy creation and
 * facet reading. IsProcessing chains these steps and stops at the first failure. On success it
 * stores the chosen strategy and the facet queue.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Models;

/// <summary>
/// Base class for all interpreters.
/// </summary>
internal abstract class StpModelLoader
    : IFacetQueueHolder
{
    /// <summary>
    /// Only SetStrategy assigns this field, so any non-null value has been initialised with the
    /// decoder and context.
    /// </summary>
    private IStpInterpreterStrategy strategy;

    /// <summary>
    /// Set only after every step in IsProcessing succeeds; it stays null before that.
    /// </summary>
    private Queue<TriangularFacet> facetQueue;

    protected abstract IStpInterpreterHolder GetSource();

    protected abstract IStreamDecoder GetDecoder();

    protected abstract IBinaryStringParser GetContext();

    protected abstract ContentProcessor GetLocator();

    protected abstract IInterpreterLocator GetLoadOptions();

    protected abstract IStpStrategyFactory GetFormat();

    protected abstract bool TryReadFacets(IStpInterpreterHolder source, out Queue<TriangularFacet> facets);

    protected abstract bool TryCreateStrategy(string name, IStpStrategyFactory factory, out IStpInterpreterStrategy strategy);

    protected abstract bool TryGetStrategyName(ContentProcessor processor, out string name);

    /// <inheritdoc/>
    public virtual Queue<TriangularFacet> GetFacetQueue()
    {
        return this.facetQueue;
    }

    /// <summary>
    /// Sets the triangular facets.
    /// </summary>
    /// <param name="triangularFacets">The triangular facets.</param>
    private void SetFacetQueue(Queue<TriangularFacet> triangularFacets)
    {
        this.facetQueue = triangularFacets;
    }

    /// <summary>
    /// Gets a strategy.
    /// </summary>
    /// <returns>Interpreter strategy.</returns>
    protected IStpInterpreterStrategy GetStrategy()
    {
        return this.strategy;
    }

    /// <summary>
    /// Sets a strategy.
    /// </summary>
    /// <param name="strategy">Interpreter strategy.</param>
    protected void SetStrategy(IStpInterpreterStrategy strategy)
    {
        this.strategy = strategy;
        // A null strategy is stored without being initialised, which clears the previous one.
        if (this.strategy == null)
        {
            return;
        }

        this.strategy.Init(this.GetDecoder(), this.GetContext());
    }

    /// <summary>
    /// Loads the input STPFile into model space and creates a 3D presentation of it.
    /// </summary>
    /// <returns>True, if the interpreting succeeded.</returns>
    public bool IsProcessing()
    {
        if (!this.TryGetStrategyName(
            this.GetLocator(),
            out string functionCommonName))
        {
            return false;
        }

        if (!this.TryCreateStrategy(
            functionCommonName,
            this.GetFormat(),
            out IStpInterpreterStrategy strategy))
        {
            return false;
        }

        // The strategy is stored and initialised before facets are read. If reading then fails,
        // the strategy stays set and the previous facet queue is left unchanged.
        this.SetStrategy(strategy);
        if (!this.TryReadFacets(
            this.GetSource(),
            out Queue<TriangularFacet> facets))
        {
            return false;
        }

        this.SetFacetQueue(facets);
        return true;
    }

    /// <inheritdoc/>
    public virtual bool HasPending()
    {
        // Each call repeats the full name lookup, strategy creation and facet read and replaces
        // the stored queue. The answer therefore reflects a fresh load, not the earlier queue.
        if (!this.IsProcessing())
        {
            return false;
        }

        if (this.GetFacetQueue() is null)
        {
            return false;
        }

        return this.GetFacetQueue().Count > 0;
    }
}
