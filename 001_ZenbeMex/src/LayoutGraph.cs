/*
 * Holds one layout's nodes, links, port constraints and scale connections, all tied to one item
 * key. `Layout` runs a fixed sequence of steps: clear styles, commit commands, apply tolerances
 * and then scales. `Commit` and `Emit` push link points and pending paths into the shared command
 * list of the context. `Expand` walks every connection path depth-first and resets the styles
 * along any cycle whose combined scale is below 1.
 */
using System.Collections.Generic;

internal sealed class LayoutGraph
{
    /// <summary>
    /// Nodes are addressed by the integer value of their `OpCode3`.
    /// </summary>
    private readonly IndexedList<AnchorPoint> _nodes;
    /// <summary>
    /// Links are keyed by the string built in `KeyOf`, so two keys with equal format, version,
    /// label and options share one slot.
    /// </summary>
    private readonly LookupTable2<IShapeStroke> _links;
    private readonly List<PortConstraint> _ports;
    private readonly List<ScaleCalculator2> _connections;
    private readonly List<LayoutSnapshot> _labels;
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ItemKey _key;
    private readonly ContextSource _context;

    public LayoutGraph(ItemKey key, ContextSource context)
    {
        _key = key;
        _context = context;
        _nodes = new IndexedList<AnchorPoint>();
        _links = new LookupTable2<IShapeStroke>();
        _ports = new List<PortConstraint>();
        _connections = new List<ScaleCalculator2>();
        _labels = new List<LayoutSnapshot>();
    }

    public AnchorPoint GetNode(OpCode3 code)
    {
        return GetNodes()[(int)code];
    }

    public AnchorPoint SetNode(OpCode3 code)
    {
        // Always replaces whatever node was at that code with a new `AnchorPoint` bound to this
        // graph's key.
        GetNodes()[(int)code] = new AnchorPoint(code, _key);
        return GetNodes()[(int)code];
    }

    public IShapeStroke GetLink(FormatKey2 key)
    {
        return GetLinks()[KeyOf(key)];
    }

    public void SetLink(IShapeStroke link)
    {
        // Overwrites any link already stored under the same geometry key.
        GetLinks()[KeyOf(link.GetGeometry())] = link;
    }

    public IStrokeOptions ResolveTarget(FormatKey2 key)
    {
        // A key whose version is Derived is resolved through its format key instead of through
        // itself.
        if (key.GetVersion() == FlagSet08.Derived)
            return GetLink(key.GetFormat());
        return GetLink(key);
    }

    public static string KeyOf(FormatKey2 key)
    {
        return string.Format(StringTable2.Lookup(-2076767456), new object[] { key.GetFormat(), (int)key.GetVersion(), key.GetLabel(), (int)key.GetOptions() });
    }

    /// <summary>
    /// Starts a path of length one from every node and every link with a scale of 1.
    /// </summary>
    public void Expand()
    {
        foreach (AnchorPoint node in GetNodes().GetItems())
        {
            List<IStrokeOptions> path = new List<IStrokeOptions> { (IStrokeOptions)node };
            Propagate(path, 1f);
        }
        foreach (IShapeStroke link in GetLinks().GetValues())
        {
            List<IStrokeOptions> path = new List<IStrokeOptions> { link };
            Propagate(path, 1f);
        }
    }

    /// <summary>
    /// Extends the path depth-first along each outgoing connection, multiplying the scale by each
    /// connection's factor. The same list is reused by adding an item before recursing and removing
    /// it afterwards.
    /// </summary>
    private void Propagate(List<IStrokeOptions> path, float scale)
    {
        IStrokeOptions first = path[0];
        IStrokeOptions last = path[path.Count - 1];
        if (path.Count != 1)
        {
            // A path that returns to its first item closes a cycle. It is reset only when the
            // product of its scales is below 1: factors of 0.5 and 1.5 give 0.75, so the cycle is
            // reset.
            if ((object)last == (object)first)
            {
                if (scale < 1f)
                    ResetPath(path);
                return;
            }
            // Stops when the newest item already sits at an interior position from 1 up to `Count`
            // - 3, which keeps the recursion finite on cycles that do not pass through the start.
            for (int i = 1; i < path.Count - 2; i++)
            {
                if ((object)path[i] == (object)last)
                    return;
            }
        }
        foreach (ScaleCalculator2 connection in GetOutgoing(last))
        {
            path.Add(connection.Secondary());
            Propagate(path, scale * connection.Scale());
            path.RemoveAt(path.Count - 1);
        }
    }

    private static void ResetPath(List<IStrokeOptions> path)
    {
        foreach (IStrokeOptions item in path)
        {
            item.ResetStyle();
        }
    }

    private List<ScaleCalculator2> GetOutgoing(IStrokeOptions source)
    {
        List<ScaleCalculator2> result = new List<ScaleCalculator2>();
        foreach (ScaleCalculator2 connection in GetConnections())
        {
            if ((object)connection.Primary() == (object)source)
                result.Add(connection);
        }
        return result;
    }

    public void Layout()
    {
        // The order matters: styles are cleared first, so the commands, tolerances and scale
        // passes that follow all work on fresh styles.
        ClearStyles();
        ApplyOwnCommands();
        ApplyEndpoints();
        ApplyTolerances();
        ApplyScales();
    }

    private void ApplyEndpoints()
    {
        // Endpoint commands for the start target are committed before those for the end target.
        foreach (CommandBase command in _context.GetCommands().GetItems())
        {
            if ((object)command.GetTarget() == (object)_key.GetStart() && command is EndpointCommand)
                command.Commit();
        }
        foreach (CommandBase command in _context.GetCommands().GetItems())
        {
            if ((object)command.GetTarget() == (object)_key.GetEnd() && command is EndpointCommand)
                command.Commit();
        }
    }

    private void ApplyOwnCommands()
    {
        foreach (CommandBase command in _context.GetCommands().GetItems())
        {
            if ((object)command.GetTarget().GetKey() == (object)_key && !(command is EndpointCommand))
                command.Commit();
        }
    }

    private void ApplyScales()
    {
        // Repeats passes while any connection reports that it applied a scale, for at most `Count`
        // + 1 passes. With three connections, there are at most four passes.
        int pass = 0;
        do
        {
            bool done = true;
            foreach (ScaleCalculator2 connection in GetConnections())
            {
                if (connection.TryApplyScale())
                    done = false;
            }
            if (done)
                break;
            pass++;
        } while (pass <= GetConnections().Count);
    }

    private void ApplyTolerances()
    {
        foreach (PortConstraint port in GetPorts())
        {
            // A port outside its tolerance gets its fill alpha set to the tolerance value.
            if (!port.IsWithinTolerance())
                port.Value().SetFillAlpha(port.Tolerance());
        }
    }

    private void ClearStyles()
    {
        foreach (AnchorPoint node in GetNodes().GetItems())
        {
            ((IStrokeOptions)node).ClearStyle();
        }
        foreach (IShapeStroke link in GetLinks().GetValues())
        {
            link.ClearStyle();
        }
    }

    public void Commit()
    {
        // Link points are added between the owner's Begin and End calls: unlocked links first,
        // then locked ones, so locked points come later in the command list.
        _key.GetOwner().Begin(_key);
        foreach (IShapeStroke link in GetLinks().GetValues())
        {
            if (!link.IsLocked())
                _context.GetCommands().AddRange(link.GetPoints());
        }
        foreach (IShapeStroke link in GetLinks().GetValues())
        {
            if (link.IsLocked())
                _context.GetCommands().AddRange(link.GetPoints());
        }
        _key.GetOwner().End();
    }

    public void Emit(bool filled)
    {
        _context.GetCommands().AddRange(CollectPending(filled));
    }

    public bool HasFiltered(bool filled)
    {
        // Builds the same pending list as `Emit` and only tests whether it is empty.
        return CollectPending(filled).Count > 0;
    }

    /// <summary>
    /// Collects the path of each link whose fill-set state equals `filled`, skipping null paths and
    /// paths already in the command list.
    /// </summary>
    private List<CommandBase> CollectPending(bool filled)
    {
        List<CommandBase> result = new List<CommandBase>();
        foreach (IShapeStroke link in GetLinks().GetValues())
        {
            if (filled == FillUtil.IsSet(((IStrokeOptions)link).GetFill()))
            {
                NodeRecord path = link.GetPath();
                if (path != null && !_context.GetCommands().Contains(path))
                    result.Add((CommandBase)path);
            }
        }
        return result;
    }

    public IndexedList<AnchorPoint> GetNodes()
    {
        return _nodes;
    }

    public LookupTable2<IShapeStroke> GetLinks()
    {
        return _links;
    }

    public List<PortConstraint> GetPorts()
    {
        return _ports;
    }

    public List<ScaleCalculator2> GetConnections()
    {
        return _connections;
    }

    public List<LayoutSnapshot> GetLabels()
    {
        return _labels;
    }
}
