/*
 * Reads and writes small binary records, and places graph nodes along sorted candidate lists.
 * TripleWriter and FourByteReader write three values or read four bytes in a fixed order.
 * NestedRecordReader reads an int id and then a nested record. SectionReader walks a block of
 * length-prefixed entries, keeps those whose body reads successfully, and skips any bytes a body
 * left unread. SearchNode keeps a circular ring through ringNext plus coordinates that start at
 * the int.MinValue + 1 sentinel; TryPlace sets them by adding node spans along sorted candidates
 * and then adds edges or counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Emit;

/// <summary>
/// Emits the record's first, second and third values in that order; the byte layout is exactly this
/// call order, and each Write overload is chosen by the static type the getter returns.
/// </summary>
internal sealed class TripleWriter : ComponentSerializer
{
    public TripleWriter()
    {
    }

    internal override void WriteRecord(RecordBase record, BinaryWriter writer)
    {
        // The cast throws InvalidCastException when the record does not implement IRecordData, so
        // only such records may be passed here.
        IRecordData data = (IRecordData)record;
        writer.Write(data.GetFirst());
        writer.Write(data.GetSecond());
        writer.Write(data.GetThird());
    }
}

/// <summary>
/// Reads exactly four bytes into a new ByteRecord in first-to-fourth order; BinaryReader.ReadByte
/// throws EndOfStreamException if the stream ends part way.
/// </summary>
internal sealed class FourByteReader : DirectoryReaderBase
{
    public FourByteReader()
    {
    }

    internal override ShallowCopyable ReadRecord(BinaryReader reader)
    {
        ByteRecord record = new ByteRecord();
        record.SetFirst(reader.ReadByte());
        record.SetSecond(reader.ReadByte());
        record.SetThird(reader.ReadByte());
        record.SetFourth(reader.ReadByte());
        return record;
    }
}

internal sealed class NestedRecordReader : RecordReaderBase
{
    public NestedRecordReader()
    {
    }

    /// <summary>
    /// Layout is a 4-byte little-endian Int32 id followed by a nested record decoded by a fresh
    /// RecordDecoder; the cast throws if that decoder returns anything other than a PathHandle.
    /// </summary>
    internal override RecordBase ReadNestedRecord(BinaryReader reader)
    {
        NestedRecord record = new NestedRecord();
        record.SetId(reader.ReadInt32());
        record.SetHandle((PathHandle)new RecordDecoder().ReadNestedRecord(reader));
        return record;
    }
}

internal sealed class SectionReader
{
    /// <summary>
    /// Every entry kept by ReadEntries is appended to this collection's entry list as well as to
    /// the returned array.
    /// </summary>
    private readonly ResourceCollection resources;

    private readonly Stream stream;

    internal SectionReader(ResourceCollection resources, Stream stream)
    {
        this.resources = resources;
        this.stream = stream;
    }

    /// <summary>
    /// Reads entries from the current stream position until fewer than 12 bytes of the declared
    /// size remain; a size below 12 returns an empty array without touching the stream, and any
    /// size of 12 or more reads at least one entry.
    /// </summary>
    internal BoxRecord[] ReadEntries(uint size)
    {
        if (size < 12u)
        {
            return new BoxRecord[0];
        }

        BoxRecord entry;
        uint remaining;
        int skip;
        List<BoxRecord> entries = new List<BoxRecord>();
        remaining = size;
        do
        {
            entry = new BoxRecord(resources);
            // The start offset is needed later to measure how many bytes the header and body
            // actually consumed.
            long start = stream.Position;
            entry.SetTimestamp(stream.Position);
            ArrayReaderBase.ReadHeader(entry, stream);
            // ReadBody takes the entry by ref and may replace it, so the length checked below
            // comes from whatever entry it leaves; entries for which it returns false are dropped
            // but their bytes are still skipped.
            if (EntryFactory.Create(entry.GetKind()).ReadBody(ref entry, stream))
            {
                resources.GetEntries().Add(entry);
                entries.Add(entry);
            }

            int consumed = (int)(stream.Position - start);
            // Example: declared length 40 with 28 bytes consumed gives skip 12, so the stream
            // seeks past the unread tail; a body that read beyond its declared length, or a length
            // of 0 after any bytes were read, throws instead.
            skip = entry.GetLength() - consumed;
            if (skip > 0)
            {
                stream.Seek(skip, SeekOrigin.Current);
            }
            else if (skip < 0)
            {
                throw new BadLayoutException(StringTable.Get(2013524370));
            }

            // Unsigned subtraction: an entry that declares more than what remains ends the loop
            // instead of wrapping the count.
            remaining = ((uint)entry.GetLength() > remaining) ? 0u : remaining - (uint)entry.GetLength();
        } while (remaining >= 12u);

        return entries.ToArray();
    }
}

internal sealed class SearchNode : GraphNodeBase
{
    /// <summary>
    /// Next member of a circular singly linked ring; a node that points to itself is alone, which
    /// is the state Initialize sets.
    /// </summary>
    private SearchNode ringNext;

    private CutState cutState;

    private GraphNodeBase owner;

    /// <summary>
    /// minX and minY hold int.MinValue + 1 until a placement assigns them.
    /// </summary>
    private int minX;

    private int minY;

    private int spanX;

    private int spanY;

    /// <summary>
    /// Incremented on every TryPlace call and passed to Geometry.GetAngle, so each retry asks for a
    /// different attempt index.
    /// </summary>
    private int attempts;

    private bool blocked;

    private bool done;

    public SearchNode()
    {
    }

    public SearchNode(Graph graph, SearchNode parent, double weight, ControlPoint point)
    {
        Initialize(graph, parent, weight, point);
    }

    public GraphNodeBase GetOwner()
    {
        return owner;
    }

    public void SetOwner(GraphNodeBase owner)
    {
        this.owner = owner;
    }

    public bool IsBlocked()
    {
        return blocked;
    }

    public void SetBlocked(bool blocked)
    {
        this.blocked = blocked;
    }

    public int GetMinX()
    {
        return minX;
    }

    /// <summary>
    /// Accepts the first value or a repeat of the current one; a different value reports a conflict
    /// to the solver and leaves the old one, e.g. minX 5 then SetMinX(7) keeps 5.
    /// </summary>
    public void SetMinX(int value)
    {
        if (minX != int.MinValue + 1 && minX != value)
        {
            GetSolver().ReportConflict();
        }
        else
        {
            minX = value;
        }
    }

    public int GetSpanX()
    {
        return spanX;
    }

    public void SetSpanX(int value)
    {
        spanX = value;
    }

    public int GetMinY()
    {
        return minY;
    }

    public void SetMinY(int value)
    {
        if (minY != int.MinValue + 1 && minY != value)
        {
            GetSolver().ReportConflict();
        }
        else
        {
            minY = value;
        }
    }

    public int GetSpanY()
    {
        return spanY;
    }

    public void SetSpanY(int value)
    {
        spanY = value;
    }

    public CutState GetCutState()
    {
        return cutState;
    }

    public void SetCutState(CutState state)
    {
        cutState = state;
    }

    /// <summary>
    /// Resets every per-search field so a node can be reused; visited and component belong to the
    /// base class.
    /// </summary>
    public void Initialize(Graph graph, SearchNode parent, double weight, ControlPoint point)
    {
        base.Initialize(graph, parent, weight, point);
        ringNext = this;
        cutState = null;
        minX = (minY = int.MinValue + 1);
        spanX = 1;
        // A fresh node steps one unit on X and none on Y when TryPlace accumulates spans.
        spanY = 0;
        attempts = 0;
        visited = (blocked = false);
        component.Reset();
        done = false;
    }

    /// <summary>
    /// Moves the parent link onto the owner, removes this node from its graph and tells any trace
    /// sink before the links ring changes. It then walks the circular links list once and points
    /// every link that still targets this node at the node of the given link.
    /// </summary>
    public void Relink(NodeLink link)
    {
        parentLink.SetNode(owner);
        owner.AttachLink(parentLink);
        GetGraph().RemoveNode(this);
        TraceSink trace = GetSolver().GetTraceSink();
        if (trace != null)
        {
            trace.OnRelink(links, link);
        }

        links.Unlink();
        NodeLink first = links;
        NodeLink current = first;
        GraphNodeBase target = link.GetNode();
        NodeLink next;
        do
        {
            if (this == current.GetNode())
            {
                current.SetNode(target);
            }

            next = current.GetNext();
            current = next;
        } while (next != first);
    }

    public bool IsDone()
    {
        return done;
    }

    public void MarkDone()
    {
        done = true;
    }

    /// <summary>
    /// Returns false when the node is already alone; otherwise it points ringNext back at itself
    /// and returns true.
    /// </summary>
    public bool TryClaimRing()
    {
        if (ringNext == this)
        {
            return false;
        }

        ringNext = this;
        return true;
    }

    /// <summary>
    /// Makes up to 10 TryPlace attempts with the solver's first probe and stops at the first
    /// success. It returns minX either way, so a caller sees int.MinValue + 1 if nothing set it.
    /// </summary>
    public int Search()
    {
        Probe probe = GetSolver().GetFirstProbe();
        int attempt = 0;
        int nextAttempt;
        do
        {
            if (TryPlace(probe))
            {
                break;
            }

            nextAttempt = attempt + 1;
            attempt = nextAttempt;
        } while (nextAttempt < 10);

        return minX;
    }

    public bool TryPlace(Probe probe)
    {
        SearchNode node;
        Candidate candidate, start;
        Orientation orientation;
        List<Candidate> candidates;
        int index, x, placedX, y;
        Probe current;
        Graph graph;
        bool reversed;
        bool transposed;
        int attempt;
        int count;
        bool isFirst;
        int previousX, previousY;
        bool placed;
        int offset = 0;
        SearchNode self = this;
        // Post-increment: this call uses the old attempt count and the next call gets a new angle.
        attempt = attempts;
        self.attempts = attempt + 1;
        double angle = Geometry.GetAngle(attempt, ref offset);
        start = new Candidate();
        orientation = start.Evaluate(this, angle);
        // A zero direction vector cannot be ordered along, so this attempt fails before any probe
        // is consulted.
        if (start.Direction.GetX() == 0.0 && start.Direction.GetY() == 0.0)
        {
            return false;
        }

        Candidate head = start;
        orientation += offset;
        if (start.Node != null && (int)start.Node.GetGraph().GetDimension() > 1 && Geometry.Project(start.Direction, orientation) == 0.0)
        {
            return false;
        }

        current = probe;
        Probe nextProbe;
        // Each probe with active items adds candidates to the linked list that starts at head,
        // seeded with the start candidate.
        do
        {
            if (current.GetActiveCount() != 0)
            {
                current.Collect(start, orientation, ref head);
            }

            nextProbe = current.GetNext();
            current = nextProbe;
        } while (nextProbe != null);

        // Copied into a list because the linked list cannot be sorted in place; the sort order
        // follows the axis and direction of the orientation.
        candidates = new List<Candidate>();
        candidate = head;
        while (candidate != null)
        {
            candidates.Add(candidate);
            candidate = candidate.Next;
        }

        count = candidates.Count;
        if (Geometry.GetAxis(orientation) == 1)
        {
            if (Geometry.IsAscending(orientation))
            {
                candidates.Sort(Geometry.CompareVerticalAscending);
            }
            else
            {
                candidates.Sort(Geometry.CompareVerticalDescending);
            }
        }
        else if (Geometry.IsAscending(orientation))
        {
            candidates.Sort(Geometry.CompareHorizontalAscending);
        }
        else
        {
            candidates.Sort(Geometry.CompareHorizontalDescending);
        }

        ControlPoint lastPoint = new ControlPoint(0f, 0f);
        isFirst = true;
        x = (y = 0);
        index = 0;
        while (index < count)
        {
            candidate = candidates[index];
            // An invalid candidate or one without a node ends the attempt with false, but
            // placements and edges made for earlier candidates in this loop stay in place.
            if (!candidate.IsValid)
            {
                return false;
            }

            reversed = Geometry.IsReversed(candidate.Direction, orientation);
            node = candidate.Node;
            if (node == null)
            {
                return false;
            }

            graph = node.GetGraph();
            // Nodes with zero spans on both axes are skipped without moving x or y.
            if (node.spanX != 0 || node.spanY != 0)
            {
                // Two candidates at the same point cannot be ordered, so a match with the previous
                // placed point or the next candidate fails the attempt.
                if (!isFirst && PointEquality.AreEqual(lastPoint, candidate.Point))
                {
                    return false;
                }

                if (index < count - 1 && PointEquality.AreEqual(candidates[index + 1].Point, candidate.Point))
                {
                    return false;
                }

                transposed = graph.IsTransposed();
                // x and y are swapped before the spans are added and swapped back afterwards, so a
                // transposed graph accumulates on its own axes.
                if (transposed)
                {
                    ColorMath.Swap(ref x, ref y);
                }

                previousX = x;
                previousY = y;
                int deltaX = (reversed ? (-node.spanX) : node.spanX);
                int deltaY = (reversed ? (-node.spanY) : node.spanY);
                x += deltaX;
                y += deltaY;
                placed = false;
                int oldMinX = node.minX;
                // Example: x was 0 and a span of 1 that is not reversed makes x 1; the node gets 1
                // or 0, whichever Graph.PrefersSecond selects.
                placedX = (Graph.PrefersSecond(previousX, x) ? x : previousX);
                if (oldMinX == int.MinValue + 1)
                {
                    node.SetMinX(placedX);
                    placed = true;
                }

                int oldMinY = node.minY;
                int placedY = (Graph.PrefersSecond(previousY, y) ? y : previousY);
                if (oldMinY == int.MinValue + 1)
                {
                    node.SetMinY(placedY);
                }

                // Only a newly set minX triggers output; a node whose minX was already set adds no
                // edge or count even if its minY was just set.
                if (placed)
                {
                    if (GetSolver().GetMode() == SearchMode.CountOnly)
                    {
                        // In count-only mode the graph counter gets 1 for a reversed candidate and
                        // 0 otherwise, and no edges are created.
                        graph.GetCounter().Add((reversed ? 1 : 0));
                    }
                    else
                    {
                        // Both AddEdge calls share one edge variable by ref, linking node and
                        // owner in each direction at the same coordinates.
                        GraphNodeBase edge = null;
                        graph.AddEdge(node, node.GetOwner(), placedX, placedY, ref edge);
                        graph.AddEdge(node.GetOwner(), node, placedX, placedY, ref edge);
                    }
                }

                if (transposed)
                {
                    ColorMath.Swap(ref x, ref y);
                }

                lastPoint = candidate.Point;
                isFirst = false;
                GetSolver().AdvanceStep();
            }

            index++;
        }

        return true;
    }

    /// <summary>
    /// Visits every ring member, this node included, and returns true when any member's component
    /// is the given graph.
    /// </summary>
    public bool ContainsOwner(Graph graph)
    {
        SearchNode current = ringNext;
        SearchNode next;
        do
        {
            if (current.component == graph)
            {
                return true;
            }

            next = current.ringNext;
            current = next;
        } while (next != this);

        return current.component == graph;
    }

    /// <summary>
    /// True only when other is a different member of this ring; passing this node itself returns
    /// false.
    /// </summary>
    public bool IsInRingOf(SearchNode other)
    {
        SearchNode current = this;
        while ((current = current.ringNext) != this)
        {
            if (current == other)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true at once if the ring already holds the graph. Otherwise it takes the first link
    /// after the head that belongs to the graph, finds a partner through the owner's links, the
    /// primary node or the target's partner, and merges rings with it. It returns false when the
    /// chosen path finds no partner, and true when no link matches.
    /// </summary>
    public bool Resolve(Graph graph, bool preferPrimary, bool direct)
    {
        if (ContainsOwner(graph))
        {
            return true;
        }

        NodeLink link = links;
        while ((link = link.GetNext()) != links)
        {
            if (link.GetGraph() == graph)
            {
                GraphNodeBase target = link.GetNode();
                SearchNode partner;
                if (!direct)
                {
                    NodeLink ownerLink = owner.FindLink(graph);
                    if (ownerLink == null)
                    {
                        return false;
                    }

                    NodeLink crossLink;
                    GraphNodeBase ownerTarget = ownerLink.GetNode();
                    crossLink = target.GetOwner().FindLinkTo(ownerTarget.GetOwner());
                    if (crossLink.GetNode().GetPartner() == null)
                    {
                        return false;
                    }

                    partner = crossLink.GetNode().GetPartnerNode();
                }
                else if (preferPrimary)
                {
                    partner = target.GetPrimaryNode();
                    if (partner == null)
                    {
                        return false;
                    }
                }
                else
                {
                    if (target.GetPartner() == null)
                    {
                        return false;
                    }

                    partner = target.GetPartnerNode();
                }

                SwapRing(partner);
                return true;
            }
        }

        return true;
    }

    /// <summary>
    /// Swapping the ringNext pointers of nodes in two separate rings joins them into one, e.g.
    /// A→B→A and C alone become A→C→B→A. The check matters because the same swap inside one ring
    /// would split it in two.
    /// </summary>
    public void SwapRing(SearchNode other)
    {
        if (IsInRingOf(other))
        {
            return;
        }

        SearchNode otherNext = other.ringNext;
        other.ringNext = ringNext;
        ringNext = otherNext;
    }

    /// <summary>
    /// Same zero-span test TryPlace uses to skip a node.
    /// </summary>
    public bool IsEmpty()
    {
        return spanX == 0 && spanY == 0;
    }

    public bool IsLinked()
    {
        return ringNext != this;
    }
}

/// <summary>
/// Holds one glyph and a reference to the following link, both set only through the setters.
/// </summary>
internal sealed class ChainLink
{
    private PositionedGlyph payload;

    private ChainLink next;

    public ChainLink()
    {
    }

    public PositionedGlyph GetPayload()
    {
        return payload;
    }

    public void SetPayload(PositionedGlyph payload)
    {
        this.payload = payload;
    }

    public ChainLink GetNext()
    {
        return next;
    }

    public void SetNext(ChainLink next)
    {
        this.next = next;
    }
}
