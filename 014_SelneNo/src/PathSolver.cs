internal sealed partial class PathSolver : SelneNo.DisposableObject
{
    /// <summary>
    /// Per-node and per-arc storage. Nodes are indexed up to GetWidth, each node's arcs are chained
    /// through GetPrimaryIndex and GetLevel, and GetTag gives each arc's paired reverse arc.
    /// </summary>
    private readonly PixelDataBlock data;
    /// <summary>
    /// Heads of two active-node queues. Index 0 is the queue being drained and index 1 collects
    /// newly activated nodes. Both are linked through run length, where -1 means not queued and a
    /// node pointing to itself marks the tail.
    /// </summary>
    private readonly int[] queueFirst;
    /// <summary>
    /// Tails of the two queues; -1 when a queue is empty.
    /// </summary>
    private readonly int[] queueLast;
    /// <summary>
    /// Nodes cut off from their tree, each flagged with parent -3 while listed and taken from index
    /// 0.
    /// </summary>
    private readonly System.Collections.Generic.List<int> orphans;
    /// <summary>
    /// Next free arc index; each AddConstraint call takes two.
    /// </summary>
    private int arcCount;
    /// <summary>
    /// Total flow pushed so far, including the terminal amounts that AdjustEdge cancels directly.
    /// </summary>
    private float flow;
    /// <summary>
    /// Number of completed Solve calls; zero forces a full Init.
    /// </summary>
    private int iteration;
    /// <summary>
    /// Stamp that validates cached distances: a node whose offset equals time has a current length.
    /// </summary>
    private int time;

    /// <summary>
    /// Starts an empty graph. time keeps its default here and is reset by Init on the first Solve.
    /// </summary>
    public PathSolver(int nodeCount, int edgeCount)
    {
        data = new PixelDataBlock(nodeCount, edgeCount);
        arcCount = 0;
        flow = 0.0f;
        iteration = 0;
        queueFirst = new int[2];
        queueLast = new int[2];
        orphans = new System.Collections.Generic.List<int>();
    }

    /// <summary>
    /// Restores state in exactly the order WriteTo writes it, so any change to one must be mirrored
    /// in the other.
    /// </summary>
    public PathSolver(System.IO.BinaryReader reader)
    {
        data = PixelDataBlock.Read(reader);
        queueFirst = (int[]) ObjectSerializer.ReadObject(typeof (int[]), reader);
        queueLast = (int[]) ObjectSerializer.ReadObject(typeof (int[]), reader);
        orphans = new System.Collections.Generic.List<int>((int[]) ObjectSerializer.ReadObject(typeof (int[]), reader));
        arcCount = reader.ReadInt32();
        flow = reader.ReadSingle();
        iteration = reader.ReadInt32();
        time = reader.ReadInt32();
    }

    public int GetNodeCount()
    {
        return data.GetWidth();
    }

    public int GetEdgeCount()
    {
        return data.GetHeight();
    }

    public void WriteTo(System.IO.BinaryWriter writer)
    {
        data.Write(writer);
        ObjectSerializer.WriteObject(queueFirst, typeof (int[]), writer);
        ObjectSerializer.WriteObject(queueLast, typeof (int[]), writer);
        ObjectSerializer.WriteObject(orphans.ToArray(), typeof (int[]), writer);
        writer.Write(arcCount);
        writer.Write(flow);
        writer.Write(iteration);
        writer.Write(time);
    }

    /// <summary>
    /// Stores a node's two terminal capacities as one signed weight: positive links the node to the
    /// source side and negative to the sink side. The common part of the two is counted straight
    /// into flow. Without overwrite the existing weight is folded in first. For an existing 3 with
    /// source 2 and sink 4, the sums are 5 and 4, flow grows by 4 and the weight becomes 1.
    /// </summary>
    public void AdjustEdge(int node, float sourceWeight, float sinkWeight, bool overwrite)
    {
        if (!overwrite)
        {
            float current = data.GetWeight(node);
            if (current > 0.0f)
                sourceWeight += current;
            else
                sinkWeight -= current;
        }
        flow += sourceWeight < sinkWeight ? sourceWeight : sinkWeight;
        data.SetWeight(node, sourceWeight - sinkWeight);
    }

    public void AddConstraint(int first, int second, float capacity)
    {
        AddConstraint(first, second, capacity, capacity);
    }

    /// <summary>
    /// Allocates two consecutive arcs, forward then reverse, and records each as the other's tag.
    /// Each arc is pushed onto the front of its tail node's list, and GetCount holds its head. The
    /// capacities are set independently, so a one-way link can pass zero as reverseCapacity.
    /// </summary>
    public void AddConstraint(int first, int second, float capacity, float reverseCapacity)
    {
        int num;
        arcCount = num = arcCount + 1;
        int forwardArc = num - 1;
        int num1;
        arcCount = num1 = arcCount + 1;
        int reverseArc = num1 - 1;
        data.SetTag(forwardArc, reverseArc);
        data.SetTag(reverseArc, forwardArc);
        data.SetLevel(forwardArc, data.GetPrimaryIndex(first));
        data.SetPrimaryIndex(first, forwardArc);
        data.SetLevel(reverseArc, data.GetPrimaryIndex(second));
        data.SetPrimaryIndex(second, reverseArc);
        data.SetCount(forwardArc, second);
        data.SetCount(reverseArc, first);
        data.SetOpacity(forwardArc, capacity);
        data.SetOpacity(reverseArc, reverseCapacity);
    }

    /// <summary>
    /// Computes maximum flow by growing two search trees from the terminal-linked nodes until they
    /// touch. It pushes flow along the joining path, then repairs the trees from the orphans the
    /// push leaves behind. With reuseTrees after a first run, only nodes queued by ActivateNode are
    /// re-examined, so earlier trees and flow carry over.
    /// </summary>
    public void Solve(bool reuseTrees)
    {
        // A first call has no trees to reuse.
        if (iteration == 0)
            reuseTrees = false;
        if (reuseTrees)
            ReuseTreesInit();
        else
            Init();
        int arc;
        int current;
        int lastActive = -1;
        while (true)
        {
            // After an augmentation the same node is tried again first. Its run length was set to
            // itself to keep it out of the queue and is cleared here. If the orphan pass freed the
            // node, a fresh one is taken instead.
            current = lastActive;
            if (current != -1)
            {
                data.SetRunLength(current, -1);
                if (data.GetSecondaryIndex(current) == -1)
                    current = -1;
            }
            if (current == -1 && (current = NextActive()) == -1)
                break;
            // Children take this node's stamp and one more than its distance.
            int stamp = data.GetOffset(current);
            int distance = data.GetLength(current);
            // Source-tree node: grow along arcs leaving it that still have residual capacity.
            if (!data.GetVisible(current))
            {
                arc = data.GetPrimaryIndex(current);
                while (arc != -1)
                {
                    if (data.GetOpacity(arc) != 0.0f)
                    {
                        int head = data.GetCount(arc);
                        // A free node joins the source tree, takes the reverse arc as its parent
                        // link and is queued as active.
                        if (data.GetSecondaryIndex(head) == -1)
                        {
                            data.SetVisible(head, false);
                            data.SetSecondaryIndex(head, data.GetTag(arc));
                            data.SetOffset(head, stamp);
                            data.SetLength(head, distance + 1);
                            SetActive(head);
                            MarkNode(head);
                        }
                        else
                        {
                            // Reached the sink tree, so arc now joins the two trees and the scan
                            // stops.
                            if (data.GetVisible(head))
                                break;
                            // Same tree: the neighbour is reparented through this node when its
                            // data is no newer and its path is longer, which keeps distances
                            // short.
                            if (data.GetOffset(head) <= stamp && data.GetLength(head) > distance)
                            {
                                data.SetSecondaryIndex(head, data.GetTag(arc));
                                data.SetOffset(head, stamp);
                                data.SetLength(head, distance + 1);
                            }
                        }
                    }
                    arc = data.GetLevel(arc);
                }
            }
            else
            {
                // Sink-tree node: grow across arcs whose reverse, pointing into this node, has
                // capacity.
                arc = data.GetPrimaryIndex(current);
                while (arc != -1)
                {
                    int sister = data.GetTag(arc);
                    if (data.GetOpacity(sister) != 0.0f)
                    {
                        int head = data.GetCount(arc);
                        if (data.GetSecondaryIndex(head) == -1)
                        {
                            data.SetVisible(head, true);
                            data.SetSecondaryIndex(head, sister);
                            data.SetOffset(head, stamp);
                            data.SetLength(head, distance + 1);
                            SetActive(head);
                            MarkNode(head);
                        }
                        else
                        {
                            // Reached the source tree. The scan switches to the reverse arc, so
                            // the joining arc always points from the source side to the sink side,
                            // as Augment expects.
                            if (!data.GetVisible(head))
                            {
                                arc = sister;
                                break;
                            }
                            if (data.GetOffset(head) <= stamp && data.GetLength(head) > distance)
                            {
                                data.SetSecondaryIndex(head, sister);
                                data.SetOffset(head, stamp);
                                data.SetLength(head, distance + 1);
                            }
                        }
                    }
                    arc = data.GetLevel(arc);
                }
            }
            // Advances the stamp so that distances cached in the previous pass are checked again.
            time = time + 1;
            // arc is -1 only when the scan ran out of arcs without touching the other tree.
            if (arc != -1)
            {
                data.SetRunLength(current, current);
                lastActive = current;
                Augment(arc);
                // Orphans are rehomed or freed before growth resumes, and each one may add more
                // orphans while this loop runs.
                while (orphans.Count > 0)
                {
                    int index = orphans[0];
                    orphans.RemoveAt(0);
                    if (data.GetVisible(index))
                        ProcessSinkOrphan(index);
                    else
                        ProcessSourceOrphan(index);
                }
            }
            else
                lastActive = -1;
        }
        iteration = iteration + 1;
    }

    /// <summary>
    /// Free nodes, which have no parent link, report Sink just as sink-tree nodes do; only
    /// source-tree nodes report Source.
    /// </summary>
    public PathSolver.NodeState GetNodeState(int node)
    {
        return data.GetSecondaryIndex(node) != -1 && !data.GetVisible(node) ? PathSolver.NodeState.Source : PathSolver.NodeState.Sink;
    }

    /// <summary>
    /// Queues the node for the next pass and flags it enabled. A later Solve with reuseTrees reads
    /// that queue as the set of nodes whose terminal weights changed. A node already queued is not
    /// added again.
    /// </summary>
    public void ActivateNode(int node)
    {
        if (data.GetRunLength(node) == -1)
        {
            if (queueLast[1] != -1)
                data.SetRunLength(queueLast[1], node);
            else
                queueFirst[1] = node;
            queueLast[1] = node;
            data.SetRunLength(node, node);
        }
        data.SetEnabled(node, true);
    }

    /// <summary>
    /// Disposes the node and arc storage before the base class runs its own release.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        data.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Appends the node to the tail of queue 1 unless it is already queued. The new tail points to
    /// itself, so the end can be detected without a separate marker.
    /// </summary>
    private void SetActive(int node)
    {
        if (data.GetRunLength(node) != -1)
            return;
        if (queueLast[1] != -1)
            data.SetRunLength(queueLast[1], node);
        else
            queueFirst[1] = node;
        queueLast[1] = node;
        data.SetRunLength(node, node);
    }

    /// <summary>
    /// Pops from queue 0, refilling it from queue 1 when it is empty, and returns -1 only when both
    /// queues are empty. Each popped node is unlinked, and nodes that have become free are skipped.
    /// </summary>
    private int NextActive()
    {
        int node;
        do
        {
            node = queueFirst[0];
            if (node == -1)
            {
                node = queueFirst[1];
                queueFirst[0] = queueFirst[1];
                queueLast[0] = queueLast[1];
                queueFirst[1] = -1;
                queueLast[1] = -1;
                if (node == -1)
                    return -1;
            }
            // A self-pointing node is the last one, so queue 0 becomes empty.
            if (data.GetRunLength(node) == node)
            {
                queueFirst[0] = -1;
                queueLast[0] = -1;
            }
            else
                queueFirst[0] = data.GetRunLength(node);
            data.SetRunLength(node, -1);
        }
        while (data.GetSecondaryIndex(node) == -1);
        return node;
    }

    /// <summary>
    /// Augment uses front insertion, so nodes cut by a push are handled before those queued at the
    /// back.
    /// </summary>
    private void AddOrphanAtFront(int node)
    {
        data.SetSecondaryIndex(node, -3);
        orphans.Insert(0, node);
    }

    private void AddOrphanAtBack(int node)
    {
        data.SetSecondaryIndex(node, -3);
        orphans.Add(node);
    }

    /// <summary>
    /// Sets the locked flag on nodes whose tree membership has just been set or lost.
    /// </summary>
    private void MarkNode(int node)
    {
        data.SetLocked(node, true);
    }

    /// <summary>
    /// Full reset: clears the queues and orphans. Every node with positive weight becomes a
    /// source-tree root and every node with negative weight a sink-tree root, each active with
    /// distance 1 and parent -2. Zero-weight nodes start free with parent -1.
    /// </summary>
    private void Init()
    {
        queueFirst[0] = -1;
        queueLast[0] = -1;
        queueFirst[1] = -1;
        queueLast[1] = -1;
        orphans.Clear();
        time = 0;
        for (int index = 0; index < data.GetWidth(); ++index)
        {
            data.SetRunLength(index, -1);
            data.SetEnabled(index, false);
            data.SetLocked(index, false);
            data.SetOffset(index, time);
            if (data.GetWeight(index) > 0.0f)
            {
                data.SetVisible(index, false);
                data.SetSecondaryIndex(index, -2);
                SetActive(index);
                data.SetLength(index, 1);
            }
            else if (data.GetWeight(index) < 0.0f)
            {
                data.SetVisible(index, true);
                data.SetSecondaryIndex(index, -2);
                SetActive(index);
                data.SetLength(index, 1);
            }
            else
                data.SetSecondaryIndex(index, -1);
        }
    }

    /// <summary>
    /// Incremental reset: walks the list ActivateNode built in queue 1, requeues each node as
    /// active and reconciles it with its current weight. A node whose weight fell to zero but is
    /// still in a tree becomes an orphan. A node that was free, or whose sign now points to the
    /// other terminal, becomes a root of that tree. Its neighbours that hung from it become
    /// orphans, and opposite-tree neighbours it can now reach are activated.
    /// </summary>
    private void ReuseTreesInit()
    {
        // Saved before the queues are cleared, since queue 1 doubles as the changed list.
        int changedStart = queueFirst[1];
        queueFirst[0] = -1;
        queueLast[0] = -1;
        queueFirst[1] = -1;
        queueLast[1] = -1;
        orphans.Clear();
        // A new stamp invalidates every cached distance.
        ++time;
        int node;
        while ((node = changedStart) != -1)
        {
            if ((changedStart = data.GetRunLength(node)) == node)
                changedStart = -1;
            data.SetRunLength(node, -1);
            data.SetEnabled(node, false);
            SetActive(node);
            if (data.GetWeight(node) == 0.0f)
            {
                if (data.GetSecondaryIndex(node) != -1)
                    AddOrphanAtBack(node);
            }
            else
            {
                int arc;
                if (data.GetWeight(node) > 0.0f)
                {
                    if (data.GetSecondaryIndex(node) == -1 || data.GetVisible(node))
                    {
                        data.SetVisible(node, false);
                        for (arc = data.GetPrimaryIndex(node); arc != -1; arc = data.GetLevel(arc))
                        {
                            int head = data.GetCount(arc);
                            // Neighbours still waiting in the changed list are skipped, because
                            // they are handled on their own turn.
                            if (!data.GetEnabled(head))
                            {
                                // The neighbour's parent link is the reverse of this arc, so it
                                // hung from this node and loses its parent.
                                if (data.GetSecondaryIndex(head) == data.GetTag(arc))
                                    AddOrphanAtBack(head);
                                if (data.GetSecondaryIndex(head) != -1 && data.GetVisible(head) && data.GetOpacity(arc) > 0.0f)
                                    SetActive(head);
                            }
                        }
                        MarkNode(node);
                    }
                }
                else if (data.GetSecondaryIndex(node) == -1 || !data.GetVisible(node))
                {
                    data.SetVisible(node, true);
                    for (arc = data.GetPrimaryIndex(node); arc != -1; arc = data.GetLevel(arc))
                    {
                        int head = data.GetCount(arc);
                        if (!data.GetEnabled(head))
                        {
                            if (data.GetSecondaryIndex(head) == data.GetTag(arc))
                                AddOrphanAtBack(head);
                            if (data.GetSecondaryIndex(head) != -1 && !data.GetVisible(head) && data.GetOpacity(data.GetTag(arc)) > 0.0f)
                                SetActive(head);
                        }
                    }
                    MarkNode(node);
                }
                // Every node with nonzero weight ends up as a terminal-linked root with a fresh
                // distance of 1.
                data.SetSecondaryIndex(node, -2);
                data.SetOffset(node, time);
                data.SetLength(node, 1);
            }
        }
        // Repairs the trees before Solve starts growing them.
        while (orphans.Count > 0)
        {
            int index = orphans[0];
            orphans.RemoveAt(0);
            if (data.GetVisible(index))
                ProcessSinkOrphan(index);
            else
                ProcessSourceOrphan(index);
        }
    }

    /// <summary>
    /// Pushes flow along the path through middleArc, which runs from a source-tree node to a
    /// sink-tree node. The bottleneck is the least of: the source-side links, the source root's
    /// weight, the sink-side links and the sink root's negated weight. For example, middle 5,
    /// source links 3, source root 4, sink links 6 and sink root -2 give 2.
    /// </summary>
    private void Augment(int middleArc)
    {
        float bottleneck = data.GetOpacity(middleArc);
        int sourceNode = data.GetCount(data.GetTag(middleArc));
        int arc;
        // Source-side parent arcs point towards the root, so flow runs along their reverse arcs.
        while ((arc = data.GetSecondaryIndex(sourceNode)) != -2)
        {
            if (bottleneck > data.GetOpacity(data.GetTag(arc)))
                bottleneck = data.GetOpacity(data.GetTag(arc));
            sourceNode = data.GetCount(arc);
        }
        if (bottleneck > data.GetWeight(sourceNode))
            bottleneck = data.GetWeight(sourceNode);
        int sinkNode = data.GetCount(middleArc);
        while ((arc = data.GetSecondaryIndex(sinkNode)) != -2)
        {
            if (bottleneck > data.GetOpacity(arc))
                bottleneck = data.GetOpacity(arc);
            sinkNode = data.GetCount(arc);
        }
        if (bottleneck > -data.GetWeight(sinkNode))
            bottleneck = -data.GetWeight(sinkNode);
        // Pushing over an arc moves the same amount into its reverse, which keeps the paired
        // residuals consistent.
        data.SetOpacity(data.GetTag(middleArc), data.GetOpacity(data.GetTag(middleArc)) + bottleneck);
        data.SetOpacity(middleArc, data.GetOpacity(middleArc) - bottleneck);
        for (sourceNode = data.GetCount(data.GetTag(middleArc)); (arc = data.GetSecondaryIndex(sourceNode)) != -2; sourceNode = data.GetCount(arc))
        {
            data.SetOpacity(arc, data.GetOpacity(arc) + bottleneck);
            data.SetOpacity(data.GetTag(arc), data.GetOpacity(data.GetTag(arc)) - bottleneck);
            // A saturated link cuts the node from its parent, so the node becomes an orphan.
            if (data.GetOpacity(data.GetTag(arc)) == 0.0f)
                AddOrphanAtFront(sourceNode);
        }
        data.SetWeight(sourceNode, data.GetWeight(sourceNode) - bottleneck);
        // A root whose terminal capacity is used up loses its terminal link as well.
        if (data.GetWeight(sourceNode) == 0.0f)
            AddOrphanAtFront(sourceNode);
        for (sinkNode = data.GetCount(middleArc); (arc = data.GetSecondaryIndex(sinkNode)) != -2; sinkNode = data.GetCount(arc))
        {
            data.SetOpacity(data.GetTag(arc), data.GetOpacity(data.GetTag(arc)) + bottleneck);
            data.SetOpacity(arc, data.GetOpacity(arc) - bottleneck);
            if (data.GetOpacity(arc) == 0.0f)
                AddOrphanAtFront(sinkNode);
        }
        // Sink weights are negative, so adding the bottleneck moves them towards zero.
        data.SetWeight(sinkNode, data.GetWeight(sinkNode) + bottleneck);
        if (data.GetWeight(sinkNode) == 0.0f)
            AddOrphanAtFront(sinkNode);
        flow += bottleneck;
    }

    /// <summary>
    /// Looks for a new parent among source-tree neighbours that can still send flow into the
    /// orphan, choosing the one with the shortest chain to a root. Each candidate chain is walked
    /// upward and counts only if it ends at a root (-2) rather than at another orphan (-3). Walked
    /// nodes are stamped with their distance so later walks stop early.
    /// </summary>
    private void ProcessSourceOrphan(int orphan)
    {
        int bestArc = -1;
        int bestDistance = int.MaxValue;
        for (int arc = data.GetPrimaryIndex(orphan); arc != -1; arc = data.GetLevel(arc))
        {
            if (data.GetOpacity(data.GetTag(arc)) != 0.0f)
            {
                int node = data.GetCount(arc);
                int parentArc = data.GetSecondaryIndex(node);
                if (!data.GetVisible(node) && parentArc != -1)
                {
                    int distance = 0;
                    while (true)
                    {
                        // Stops at a node already checked in this pass and adds its cached
                        // distance.
                        if (data.GetOffset(node) == time)
                        {
                            distance = distance + data.GetLength(node);
                            break;
                        }
                        parentArc = data.GetSecondaryIndex(node);
                        ++distance;
                        // Reached a root, which gets distance 1. A candidate two links below its
                        // root yields distance 2, and the orphan would then get 3.
                        if (parentArc == -2)
                        {
                            data.SetOffset(node, time);
                            data.SetLength(node, 1);
                            break;
                        }
                        // The chain passes through another orphan, so it does not reach the
                        // terminal.
                        if (parentArc == -3)
                        {
                            distance = int.MaxValue;
                            break;
                        }
                        node = data.GetCount(parentArc);
                    }
                    if (distance < int.MaxValue)
                    {
                        if (distance < bestDistance)
                        {
                            bestArc = arc;
                            bestDistance = distance;
                        }
                        // Stamps each node on the checked chain with its distance, counting down
                        // until it reaches a node already stamped, which is the root at the
                        // latest.
                        int pathNode = data.GetCount(arc);
                        while (data.GetOffset(pathNode) != time)
                        {
                            data.SetOffset(pathNode, time);
                            data.SetLength(pathNode, distance);
                            --distance;
                            pathNode = data.GetCount(data.GetSecondaryIndex(pathNode));
                        }
                    }
                }
            }
        }
        // A bestArc of -1 turns the orphan into a free node.
        data.SetSecondaryIndex(orphan, bestArc);
        if (bestArc != -1)
        {
            data.SetOffset(orphan, time);
            data.SetLength(orphan, bestDistance + 1);
        }
        else
        {
            // No valid parent: neighbours that could feed the orphan are queued so they may regrow
            // into it, and source-tree children hanging from it become orphans in turn.
            MarkNode(orphan);
            for (int arc = data.GetPrimaryIndex(orphan); arc != -1; arc = data.GetLevel(arc))
            {
                int neighbour = data.GetCount(arc);
                int parentArc = data.GetSecondaryIndex(neighbour);
                if (!data.GetVisible(neighbour) && parentArc != -1)
                {
                    // Capacity on the reverse arc means this neighbour could grow back into the
                    // orphan.
                    if (data.GetOpacity(data.GetTag(arc)) != 0.0f)
                        SetActive(neighbour);
                    // Children are nodes whose parent link points back at the orphan. Roots and
                    // orphans are excluded first, because their parent values are not arcs.
                    if (parentArc != -2 && parentArc != -3 && data.GetCount(parentArc) == orphan)
                        AddOrphanAtBack(neighbour);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of ProcessSourceOrphan for the sink tree. Candidates must be sink-tree neighbours
    /// reached over the orphan's own outgoing arc, since sink-side flow leaves the orphan towards
    /// the root.
    /// </summary>
    private void ProcessSinkOrphan(int orphan)
    {
        int bestArc = -1;
        int bestDistance = int.MaxValue;
        for (int arc = data.GetPrimaryIndex(orphan); arc != -1; arc = data.GetLevel(arc))
        {
            if (data.GetOpacity(arc) != 0.0f)
            {
                int node = data.GetCount(arc);
                int parentArc = data.GetSecondaryIndex(node);
                if (data.GetVisible(node) && parentArc != -1)
                {
                    int distance = 0;
                    while (true)
                    {
                        if (data.GetOffset(node) == time)
                        {
                            distance = distance + data.GetLength(node);
                            break;
                        }
                        parentArc = data.GetSecondaryIndex(node);
                        ++distance;
                        if (parentArc == -2)
                        {
                            data.SetOffset(node, time);
                            data.SetLength(node, 1);
                            break;
                        }
                        if (parentArc == -3)
                        {
                            distance = int.MaxValue;
                            break;
                        }
                        node = data.GetCount(parentArc);
                    }
                    if (distance < int.MaxValue)
                    {
                        if (distance < bestDistance)
                        {
                            bestArc = arc;
                            bestDistance = distance;
                        }
                        int pathNode = data.GetCount(arc);
                        while (data.GetOffset(pathNode) != time)
                        {
                            data.SetOffset(pathNode, time);
                            data.SetLength(pathNode, distance);
                            --distance;
                            pathNode = data.GetCount(data.GetSecondaryIndex(pathNode));
                        }
                    }
                }
            }
        }
        data.SetSecondaryIndex(orphan, bestArc);
        if (bestArc != -1)
        {
            data.SetOffset(orphan, time);
            data.SetLength(orphan, bestDistance + 1);
        }
        else
        {
            MarkNode(orphan);
            for (int arc = data.GetPrimaryIndex(orphan); arc != -1; arc = data.GetLevel(arc))
            {
                int neighbour = data.GetCount(arc);
                int parentArc = data.GetSecondaryIndex(neighbour);
                if (data.GetVisible(neighbour) && parentArc != -1)
                {
                    // Capacity on the arc into this neighbour means the neighbour could grow back
                    // into the orphan.
                    if (data.GetOpacity(arc) != 0.0f)
                        SetActive(neighbour);
                    if (parentArc != -2 && parentArc != -3 && data.GetCount(parentArc) == orphan)
                        AddOrphanAtBack(neighbour);
                }
            }
        }
    }
}
