/*
 * Holds a layout's styled nodes, keyed entries, extent limits, transitions and anchors, and
 * applies them through the context's run walker. Nodes are stored by format code and entries by a
 * string key built from four parts of a FormatKey; ResolveEntry chooses between the two by level.
 * ProcessAll walks transition chains from every node and entry and hides each cycle whose factors
 * multiply to less than 1. ApplyAll shows everything, commits runs in a fixed order, enforces
 * extent limits, and then repeats transition propagation until nothing changes or a pass cap is
 * reached.
 */
using ZenbeMex.XAttr;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

internal sealed class ElementGraph
{
    /// <summary>
    /// Indexed by the int value of a FormatCode.
    /// </summary>
    private readonly NodeList2<IPoint> nodes;
    private readonly StringKeyedDictionary<ILineStyled> entries;
    private readonly List<ExtentLimit> connectors;
    private readonly List<StyleTransition> transitions;
    private readonly List<AnchorPoint> anchors;

    /// <summary>
    /// Used as the owner of new nodes and to pick out the walker runs that belong to this graph.
    /// </summary>
    [BackReference]
    private readonly ILayoutInfo layout;

    private readonly DrawingContext context;

    public ElementGraph(ILayoutInfo layout, DrawingContext context)
    {
        this.layout = layout;
        this.context = context;
        this.nodes = new NodeList2<IPoint>();
        this.entries = new StringKeyedDictionary<ILineStyled>();
        this.connectors = new List<ExtentLimit>();
        this.transitions = new List<StyleTransition>();
        this.anchors = new List<AnchorPoint>();
    }

    public IPoint GetNode(FormatCode code)
    {
        return this.GetNodes()[((int)code)];
    }

    public IPoint AddNode(FormatCode code)
    {
        // A new IPoint is created on every call, so any node already stored for the code is
        // replaced; the stored instance is read back and returned.
        this.GetNodes()[((int)code)] = new IPoint(code, this.layout);
        return this.GetNodes()[((int)code)];
    }

    public ILineStyled GetEntry(FormatKey key)
    {
        string text = ElementGraph.BuildKey(key);
        // The key is rebuilt exactly as StoreEntry builds it, so an entry is found only when all
        // four key parts match.
        return this.GetEntries()[text];
    }

    public void StoreEntry(ILineStyled entry)
    {
        string text = ElementGraph.BuildKey(entry.GetProperties());
        // A second entry with the same key overwrites the first.
        this.GetEntries()[text] = entry;
    }

    public IShapeStyled ResolveEntry(FormatKey key)
    {
        // An Inherit level resolves to the per-code node, so only the key's code is used and its
        // other parts are ignored.
        if (key.GetLevel() == AlignKind.Inherit)
        {
            return this.GetNode(key.GetCode());
        }

        return this.GetEntry(key);
    }

    public static string BuildKey(FormatKey key)
    {
        // Code, level as int, tag, and option as int are placed in this order, so the format's
        // placeholders 0 to 3 refer to them.
        object[] array = {
            key.GetCode(),
            (int)key.GetLevel(),
            key.GetTag(),
            (int)key.GetOption()
        };

        string format = StringTable.Get(1247161943);
        return string.Format(format, array);
    }

    public void ProcessAll()
    {
        // Each walk starts from a one-element path with full weight 1.
        foreach (IPoint node in this.GetNodes().GetItems())
        {
            List<IShapeStyled> list = new List<IShapeStyled>() { (IShapeStyled)node };
            this.Traverse(list, 1f);
        }

        foreach (ILineStyled entry in this.GetEntries().Values())
        {
            List<IShapeStyled> list = new List<IShapeStyled>() { entry };
            this.Traverse(list, 1f);
        }
    }

    /// <summary>
    /// Depth-first search in which path is the current chain and weight is the product of the
    /// factors along it. A chain that returns to its first element is a cycle; the walk stops
    /// there, and the cycle is hidden only when the product is below 1. Example: A to B with factor
    /// 0.5 and B back to A with factor 1 gives the path A, B, A with weight 0.5, so A and B are
    /// hidden. The inner loop also stops a chain whose last element already sits at one of the
    /// interior positions it checks.
    /// </summary>
    private void Traverse(List<IShapeStyled> path, float weight)
    {
        IShapeStyled first;
        IShapeStyled last;
        first = path[0];
        last = path[(path.Count - 1)];
        if ((path.Count != 1))
        {
            if ((last == first))
            {
                if ((weight < 1f))
                {
                    ElementGraph.HideAll(path);
                }

                return;
            }

            for (int i = 1; (i < (path.Count - 2)); i = (i + 1))
            {
                if ((path[i] == last))
                {
                    return;
                }
            }
        }

        foreach (StyleTransition transition in this.GetTransitionsFrom(last))
        {
            path.Add(transition.GetTarget());
            this.Traverse(path, (weight * transition.GetFactor()));
            // The same list is shared by every recursion level, so the added target is removed
            // after each call to restore the path for the next transition.
            path.RemoveAt((path.Count - 1));
        }
    }

    private static void HideAll(List<IShapeStyled> path)
    {
        foreach (IShapeStyled item in path)
        {
            item.Hide();
        }
    }

    /// <summary>
    /// Scans every transition and returns a new list, so Traverse can change path while it iterates
    /// the result.
    /// </summary>
    private List<StyleTransition> GetTransitionsFrom(IShapeStyled source)
    {
        List<StyleTransition> list = new List<StyleTransition>();
        foreach (StyleTransition transition in this.GetTransitions())
        {
            if ((transition.GetSource() == source))
            {
                list.Add(transition);
            }
        }

        return list;
    }

    /// <summary>
    /// Runs in this order: show every node and entry, commit this layout's own runs that are not
    /// adjusters, commit the adjusters of the first shape and then the second, clamp the extent
    /// limits, and propagate transitions.
    /// </summary>
    public void ApplyAll()
    {
        this.ShowAll();
        this.ApplyOwnRuns();
        this.ApplyBoundedAdjusters();
        this.ApplyLimits();
        this.PropagateTransitions();
    }

    /// <summary>
    /// Two separate passes make every first-shape adjuster commit before any second-shape adjuster,
    /// whatever their order in the walker.
    /// </summary>
    private void ApplyBoundedAdjusters()
    {
        foreach (RunBase run in this.context.GetWalker().GetRuns())
        {
            if ((run.GetOwner() == this.layout.GetFirstShape()) && (run is BoundedAdjuster))
            {
                run.Commit();
            }
        }

        foreach (RunBase run in this.context.GetWalker().GetRuns())
        {
            if ((run.GetOwner() == this.layout.GetSecondShape()) && (run is BoundedAdjuster))
            {
                run.Commit();
            }
        }
    }

    private void ApplyOwnRuns()
    {
        foreach (RunBase run in this.context.GetWalker().GetRuns())
        {
            // Runs are matched by their owner's layout, and BoundedAdjuster runs are left for
            // ApplyBoundedAdjusters.
            if ((run.GetOwner().GetLayout() == this.layout) && ((run is BoundedAdjuster) == false))
            {
                run.Commit();
            }
        }
    }

    private void PropagateTransitions()
    {
        // Stops after the first pass that changes nothing. With n transitions at most n+1 passes
        // run; for example, 3 transitions allow passes 0 to 3, so propagation that keeps changing
        // still ends.
        int pass = 0;
        do
        {
            bool stable = true;
            foreach (StyleTransition transition in this.GetTransitions())
            {
                if (transition.Propagate())
                {
                    stable = false;
                }
            }

            if (stable)
            {
                break;
            }

            pass = (pass + 1);
        }
        while ((pass <= this.GetTransitions().Count));
    }

    private void ApplyLimits()
    {
        foreach (ExtentLimit limit in this.GetConnectors())
        {
            if ((limit.IsWithinBound() == false))
            {
                // A limit that is not within its bound sets its source's left indent to the bound
                // value.
                limit.Source().SetLeftIndent(limit.Bound());
            }
        }
    }

    private void ShowAll()
    {
        foreach (IPoint node in this.GetNodes().GetItems())
        {
            ((IShapeStyled)node).Show();
        }

        foreach (ILineStyled entry in this.GetEntries().Values())
        {
            entry.Show();
        }
    }

    public void ApplyChanges()
    {
        // Entries with IsDashed false add their dashes to the walker before dashed entries add
        // theirs, and both groups fall inside one Begin/End pair of the layout history.
        this.layout.GetHistory().Begin(this.layout);
        foreach (ILineStyled entry in this.GetEntries().Values())
        {
            if ((entry.IsDashed() == false))
            {
                this.context.GetWalker().AddRuns((IEnumerable<RunBase>)entry.GetDashes());
            }
        }

        foreach (ILineStyled entry in this.GetEntries().Values())
        {
            if (entry.IsDashed())
            {
                this.context.GetWalker().AddRuns((IEnumerable<RunBase>)entry.GetDashes());
            }
        }

        this.layout.GetHistory().End();
    }

    public void CommitByFlag(bool flag)
    {
        this.context.GetWalker().AddRuns(this.CollectPending(flag));
    }

    public bool HasPending(bool flag)
    {
        return (this.CollectPending(flag).Count > 0);
    }

    /// <summary>
    /// Collects the caps run of each entry whose default-style test equals flag, skipping null runs
    /// and runs the walker already holds. HasPending counts this list and CommitByFlag adds it to
    /// the walker.
    /// </summary>
    private List<RunBase> CollectPending(bool flag)
    {
        List<RunBase> list = new List<RunBase>();
        foreach (ILineStyled entry in this.GetEntries().Values())
        {
            if ((flag == StyleUtil.IsDefault(((IShapeStyled)entry).GetDefaultStyle())))
            {
                LayoutRun run = entry.GetCaps();
                if (((run != null) && this.context.GetWalker().ContainsRun(run).Equals(false)))
                {
                    list.Add((RunBase)run);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// These getters return the live collections, so callers that change them change what
    /// ProcessAll and ApplyAll work on.
    /// </summary>
    public NodeList2<IPoint> GetNodes()
    {
        return this.nodes;
    }

    public StringKeyedDictionary<ILineStyled> GetEntries()
    {
        return this.entries;
    }

    public List<ExtentLimit> GetConnectors()
    {
        return this.connectors;
    }

    public List<StyleTransition> GetTransitions()
    {
        return this.transitions;
    }

    public List<AnchorPoint> GetAnchors()
    {
        return this.anchors;
    }
}
