/*
 * Holds watermark-applying strategies in a three-level map (watermark type, then key, then
 * content-part type), plus an optional default key per watermark type and a list of searchers.
 * Registration methods return the registry so calls can be chained. Searching walks a content-part
 * tree and asks each searcher whose result type fits the part. Applying walks the tree too,
 * running every strategy whose part type fits and recursing only into the children selected by the
 * watermark's page setup. Strategy lookup for a watermark type falls back along its base types.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Watermarks.Results;

internal sealed class WatermarkStrategyRegistry<TKey> : IWatermarkApplier where TKey : struct
{
    private readonly IHostContext _context;
    private readonly List<IWatermarkSearcher> _searchers = new List<IWatermarkSearcher>();
    /// <summary>
    /// Records, per watermark type, the key of the most recent registration made with isDefault
    /// set. A later default registration overwrites it.
    /// </summary>
    private readonly IDictionary<Type, TKey> _defaultKeys = new Dictionary<Type, TKey>();
    private readonly IDictionary<Type, IDictionary<TKey, IDictionary<Type, IWatermarkApplierBase>>> _strategies = new Dictionary<Type, IDictionary<TKey, IDictionary<Type, IWatermarkApplierBase>>>();

    public WatermarkStrategyRegistry()
    {
    }

    public WatermarkStrategyRegistry(IHostContext context)
    {
        _context = context;
    }

    public WatermarkStrategyRegistry<TKey> RegisterDefaultStrategy<TWatermark, TPart>(TKey key, IWatermarkApplier2<TWatermark, TPart> strategy, bool isDefault) where TWatermark : GalnoRas.Watermark.Watermark where TPart : GalnoRas.Watermark.Contents.ContentPart
    {
        Type watermarkType = typeof(TWatermark);
        if (!_strategies.ContainsKey(watermarkType))
        {
            _strategies.Add(watermarkType, new Dictionary<TKey, IDictionary<Type, IWatermarkApplierBase>>());
        }

        if (!_strategies[watermarkType].ContainsKey(key))
        {
            _strategies[watermarkType].Add(key, new Dictionary<Type, IWatermarkApplierBase>());
        }

        Type partType = typeof(TPart);
        // Only one strategy is allowed per combination of watermark type, key and part type. A
        // second registration throws, although the outer maps created above remain.
        if (_strategies[watermarkType][key].ContainsKey(partType))
        {
            throw new InvalidOperationException("Strategy of this type has been already added with the same key.");
        }

        _strategies[watermarkType][key].Add(partType, (IWatermarkApplierBase)strategy);
        if (isDefault)
        {
            _defaultKeys[watermarkType] = key;
        }

        return this;
    }

    public WatermarkStrategyRegistry<TKey> RegisterStrategy<TWatermark, TPart>(TKey key, IWatermarkApplier2<TWatermark, TPart> strategy) where TWatermark : GalnoRas.Watermark.Watermark where TPart : GalnoRas.Watermark.Contents.ContentPart
    {
        return RegisterDefaultStrategy(key, strategy, false);
    }

    public WatermarkStrategyRegistry<TKey> AddContentHandler(IWatermarkSearcher searcher)
    {
        _searchers.Add(searcher);
        return this;
    }

    public IWatermarkApplier2<TWatermark, TPart> GetStrategy<TWatermark, TPart>(TKey key) where TWatermark : GalnoRas.Watermark.Watermark where TPart : GalnoRas.Watermark.Contents.ContentPart
    {
        // Lookup here is exact. Unlike GetStrategiesFor, it does not walk base types. A missing
        // watermark type, key or part type makes the dictionary throw KeyNotFoundException.
        return (IWatermarkApplier2<TWatermark, TPart>)_strategies[typeof(TWatermark)][key][typeof(TPart)];
    }

    private void SearchPart(ContentPart part, SearchCriteria criteria, SearchableObjects searchableObjects, PossibleWatermarkCollection result)
    {
        foreach (IWatermarkSearcher item in _searchers)
        {
            if (!item.GetSearchResultType().IsInstanceOfType(part))
            {
                continue;
            }

            // Only the PdfVectorWatermarkSearch searcher receives the caller's criteria unchanged.
            // Every other searcher is further limited to text or image objects.
            SearchCriteria searcherCriteria = ((item is PdfVectorWatermarkSearch) ? criteria : criteria.And(new IsTextSearchCriteria().Or(new IsImageSearchCriteria())));
            result.AddRange(item.FindWatermarks(part, searcherCriteria, searchableObjects));
        }

        // Children are searched only when the part reports itself watermarkable. A part that is
        // not watermarkable is still searched itself, but its children are not.
        if (part.GetChildren() != null && part.IsWatermarkable())
        {
            for (int i = 0; i < part.GetChildren().Count; i++)
            {
                SearchPart(part.GetChildren()[i], criteria, searchableObjects, result);
            }
        }
    }

    private AddWatermarkResult ApplyToPart(ContentPart part, GalnoRas.Watermark.Watermark watermark, SettingsCollection settings, IDictionary<Type, IWatermarkApplierBase> strategies)
    {
        // Every strategy whose part type is the part's type or one of its bases runs, so several
        // strategies can apply to one part.
        foreach (KeyValuePair<Type, IWatermarkApplierBase> item in strategies)
        {
            if (!item.Key.IsInstanceOfType(part))
            {
                continue;
            }

            item.Value.ApplyTo(watermark, part, settings);
        }

        if (part.GetChildren() != null)
        {
            int count = part.GetChildren().Count;
            // Selects child positions from the watermark's page setup against the child count. A
            // child is visited only if its zero-based index appears in the returned list.
            List<int> list = PageSelector2.SelectPagesFromArray(false, watermark.PagesSetup, count, null, false);
            for (int i = 0; i < part.GetChildren().Count; i++)
            {
                if (list.Contains(i))
                {
                    ApplyToPart(part.GetChildren()[i], watermark, settings, strategies);
                }
            }
        }

        AddWatermarkResult addWatermarkResult = new AddWatermarkResult();
        addWatermarkResult.SetSucceeded(watermark.GetResults());
        return addWatermarkResult;
    }

    private IDictionary<Type, IWatermarkApplierBase> GetStrategiesFor(Type watermarkType, TKey key)
    {
        Type type = typeof(GalnoRas.Watermark.Watermark);
        // Walks up the base types until one has registered strategies, so a subclass of a
        // registered watermark type uses that type's map. The walk ends on reaching the Watermark
        // root, or on a type with no base.
        while (watermarkType != type && !_strategies.ContainsKey(watermarkType))
        {
            watermarkType = watermarkType.BaseType ?? type;
        }

        // Strategies registered directly for the root Watermark type are never returned here. The
        // walk stops at that type and throws.
        if (watermarkType == type)
        {
            throw new NotSupportedException("Watermark type is not supported for this content format.");
        }

        // The key must exist for the found watermark type, or the dictionary throws
        // KeyNotFoundException.
        return _strategies[watermarkType][key];
    }
}
