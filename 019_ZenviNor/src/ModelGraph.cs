/*
 * Graph node that, once every node is loaded, turns the ids it references into typed lists through
 * Resolve. Resolution runs in stages that feed each other. It first takes the owners reached from
 * this node's own indices, following them recursively. It then takes the modules referenced by
 * those owners, then the items, links, constraints and anchors referenced by the modules, and last
 * the route links referenced by linked items. Each stage also sets back-references on the objects
 * it finds: descriptor, owner, start or end block, layer or parent. Equality compares every list
 * in order, along with the recursion flag.
 */
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class ModelGraph : ValueNode
{
    /// <summary>
    /// Set once ResolveOwner meets an owner it has already collected; after that, ResolveOwner does
    /// nothing for this graph.
    /// </summary>
    private bool _recursionOccured;
    private readonly List<OwnerLink2> _owners = new List<OwnerLink2>();
    private readonly List<TraceEntity> _modules = new List<TraceEntity>();
    private readonly List<DirectedPointEntity> _links = new List<DirectedPointEntity>();
    private readonly List<LinkedItem2> _linkedItems = new List<LinkedItem2>();
    private readonly List<CadInsertEntity> _routeLinks = new List<CadInsertEntity>();
    private readonly List<CadEllipse2> _constraints = new List<CadEllipse2>();
    private readonly List<MatrixBlock> _anchors = new List<MatrixBlock>();

    public ModelGraph()
    {
    }

    /// <summary>
    /// The getters return the live lists, so changes made by callers alter this graph and its
    /// equality.
    /// </summary>
    public List<DirectedPointEntity> GetLinks()
    {
        return _links;
    }

    public List<CadEllipse2> GetConstraints()
    {
        return _constraints;
    }

    public List<MatrixBlock> GetAnchors()
    {
        return _anchors;
    }

    public List<CadInsertEntity> GetRouteLinks()
    {
        return _routeLinks;
    }

    public List<TraceEntity> GetModules()
    {
        return _modules;
    }

    public override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923330645);
    }

    public void Resolve(Dictionary<int, ValueNode> instanceById)
    {
        // Ids missing from the map are skipped; only nodes whose exact runtime type is OwnerLink2
        // start an owner chain.
        foreach (int id in GetIndices())
        {
            if (!instanceById.ContainsKey(id))
            {
                continue;
            }

            ValueNode instance = instanceById[id];

            if (instance.GetType() != typeof(OwnerLink2))
            {
                continue;
            }

            OwnerLink2 owner = (OwnerLink2)instance;
            AddToResolved(owner, _owners);
            owner.SetDescriptor(this);
            ResolveOwner(instanceById, owner);
        }

        // Covers owners added by the recursive walk as well as the direct ones.
        for (int i = 0; i < _owners.Count; i++)
        {
            foreach (int id in _owners[i].GetIndices())
            {
                if (instanceById.ContainsKey(id))
                {
                    // The as-cast accepts subclasses for SetOwner, but AddToResolved lists only
                    // exact TraceEntity instances.
                    TraceEntity module = instanceById[id] as TraceEntity;
                    if (module != null)
                    {
                        AddToResolved(instanceById[id], _modules);
                        _owners[i].SetOwner(module);
                    }
                }
            }
        }

        for (int i = 0; i < _modules.Count; i++)
        {
            foreach (int id in _modules[i].GetIndices())
            {
                if (instanceById.ContainsKey(id))
                {
                    ValueNode node = instanceById[id];
                    // Each node is offered to four lists; the exact-type check in AddToResolved
                    // lets it enter at most one of them.
                    AddToResolved(node, _linkedItems);
                    AddToResolved(node, _links);
                    AddToResolved(node, _constraints);
                    AddToResolved(node, _anchors);

                    if (node is LinkedItem2 linkedItem)
                    {
                        // The first LinkedItem2 becomes the start block and every later one
                        // overwrites the end block, so with three items the third is the end.
                        if (_modules[i].GetStartBlock() == null)
                        {
                            _modules[i].SetStartBlock(linkedItem);
                        }
                        else
                        {
                            _modules[i].SetEndBlock(linkedItem);
                        }
                    }
                    else if (node is ResultHolderBase layer)
                    {
                        _modules[i].SetLayer(layer);
                    }
                }
            }
        }

        for (int i = 0; i < _linkedItems.Count; i++)
        {
            foreach (int id in _linkedItems[i].GetIndices())
            {
                if (instanceById.ContainsKey(id))
                {
                    CadInsertEntity insert = instanceById[id] as CadInsertEntity;
                    if (insert != null)
                    {
                        AddToResolved(instanceById[id], _routeLinks);
                        _linkedItems[i].SetParent(insert);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds item only when its runtime type is exactly T, so subclasses are rejected, and only when
    /// it is not already present by Equals.
    /// </summary>
    private void AddToResolved<T>(ValueNode item, List<T> collection) where T : class
    {
        if (item.GetType() != typeof(T))
        {
            return;
        }

        if (collection.Contains(item as T))
        {
            return;
        }

        collection.Add(item as T);
    }

    /// <summary>
    /// Depth-first walk over OwnerLink2 children. Example: A references B and B references A. A is
    /// collected, B is added and walked, A is found in _owners, the flag is set and the walk stops
    /// for good.
    /// </summary>
    private void ResolveOwner(Dictionary<int, ValueNode> instanceById, OwnerLink2 owner)
    {
        if (!_recursionOccured)
        {
            foreach (int id in owner.GetIndices())
            {
                if (!instanceById.ContainsKey(id) || instanceById[id].GetType() != typeof(OwnerLink2))
                {
                    continue;
                }

                OwnerLink2 child = (OwnerLink2)instanceById[id];
                if (_owners.Contains(child))
                {
                    _recursionOccured = true;
                    break;
                }

                _owners.Add(child);
                child.SetDescriptor(this);
                ResolveOwner(instanceById, child);
            }
        }
    }

    /// <summary>
    /// Appends without removing duplicates; a null graph is ignored.
    /// </summary>
    public void MergeConstraints(ModelGraph node)
    {
        if (node != null)
        {
            _constraints.AddRange(node._constraints);
        }
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }

        ModelGraph objToCompare = obj as ModelGraph;
        if (objToCompare == null)
        {
            return false;
        }

        return SequenceEquals<OwnerLink2>(_owners, objToCompare._owners) &&
               SequenceEquals<TraceEntity>(_modules, objToCompare._modules) &&
               SequenceEquals<DirectedPointEntity>(_links, objToCompare._links) &&
               SequenceEquals<LinkedItem2>(_linkedItems, objToCompare._linkedItems) &&
               SequenceEquals<CadInsertEntity>(_routeLinks, objToCompare._routeLinks) &&
               SequenceEquals<CadEllipse2>(_constraints, objToCompare._constraints) &&
               SequenceEquals<MatrixBlock>(_anchors, objToCompare._anchors) &&
               _recursionOccured == objToCompare._recursionOccured;
    }

    /// <summary>
    /// Equal graphs must already pass base.Equals, so the base hash stays consistent with this
    /// Equals as long as the base pair is.
    /// </summary>
    public override int GetHashCode()
    {
        int result = base.GetHashCode();
        return result;
    }
}
