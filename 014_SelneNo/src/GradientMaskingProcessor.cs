/*
 * Splits an image into user-marked objects by flooding a node graph at rising edge-strength
 * thresholds and writing each flooded region's object index into the mask. Edge strength is a
 * pixel's largest difference to its four neighbours, and computing it widens minC and maxC, the
 * range the thresholds step through. Node levels carry the state: -3 marks a queue sentinel, -2 a
 * partially labelled node and positive values a region id, while weights hold queue distances. The
 * early stops in the flood passes assume nodes are ordered by ascending GraphPriority.
 */
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Masking.Options;
using SelneNo.ProgressManagement;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class GradientMaskingProcessor : AutoMaskingBase
{
    /// <summary>
    /// Starting minC at the largest double and maxC at the smallest lets the first GetEdgeStrength
    /// result set both bounds.
    /// </summary>
    public GradientMaskingProcessor(RasterImage image, MaskingOptions options)
        : base(image, options, true)
    {
        this.minC = double.MaxValue;
        this.maxC = double.MinValue;
    }

    public override void WriteTo(System.IO.BinaryWriter bin)
    {
        throw new NotSupportedException(ExceptionMessages.NotImplementedForThisMaskingMethod);
    }

    public override void Execute(IAsyncTaskState state, bool isCancelled)
    {
        // Two progress steps are reserved: one is reported before the graph is built and one after
        // the mask is filled.
        state.IncrementProgressMaxValue(2);
        state.IndicateProgress(EventType.RelativeProgress);
        AutoMaskingArgs args = this.GetAutoOptions();
        IList<TreeNode> nodes = this.FormGraph();

        // Thresholds step through the range in fiftieths: minC 0 and maxC 100 give D 2 and c = 0,
        // 2, …, 100. If neither bound was ever updated, minC exceeds maxC and the loop body never
        // runs.
        double D = (this.maxC - this.minC) / 50d;
        double c;
        PixelQueue Q = new PixelQueue();
        List<TreeNode> MarkedNodes = new List<TreeNode>();
        int noMarksN = 0, markId = 0, breakpoint = 0;
        int cntOfMarks;
        Dictionary<Point, int> point2MarkId = this.MarkObjects(args, out cntOfMarks);
        Dictionary<int, int> nodeId2MarkId = new Dictionary<int, int>();

        for (c = this.minC; c <= this.maxC; c += D)
        {
            // Each pass queues nodes that have reached c and touch a labelled node, grows labels
            // from them, then seeds new regions from what is left.
            this.ProcessMany(c, nodes, Q, ref breakpoint);

            // Getting the initial "Q" and processing those, partially labelled
            foreach (TreeNode node in this.GetInitialQ(Q))
                Process(node, point2MarkId, nodeId2MarkId);

            foreach (TreeNode node in this.ProcessMPQ(c, nodes, MarkedNodes, Q, ref noMarksN, ref markId))
                Process(node, point2MarkId, nodeId2MarkId);

            // When every edge strength is equal, D is 0 and c would never rise, so only one pass
            // is made.
            if (D == 0d)
                break;
        }

        Dictionary<int, int> Objects = this.ValidateObjects(MarkedNodes, cntOfMarks, nodeId2MarkId);

        this.InitializeMask(cntOfMarks);

        // A pixel in a mapped region gets its object index in the mask; every other pixel gets 0.
        for (int i = 0; i < nodes.Count; i++)
        {
            if (Objects.ContainsKey(nodes[i].GetLevel()))
                this.SetMask(nodes[i].GetRow(), nodes[i].GetColumn(), Objects[nodes[i].GetLevel()]);
            else
                this.SetMask(nodes[i].GetRow(), nodes[i].GetColumn(), 0);
        }

        state.IndicateProgress(EventType.RelativeProgress);
        ArrayUtility.Unmarker(nodes);
    }

    /// <summary>
    /// Takes the largest absolute difference in real pixel value to whichever of the four
    /// neighbours exist, so border pixels compare fewer sides and a 1×1 image gives 0. Value 10
    /// with neighbours 7 and 15 gives 5.
    /// </summary>
    protected override double GetEdgeStrength(int i, int j)
    {
        double max = 0;
        double pixelVal = ColorConverter.GetRealPixelValue(Color.FromArgb(this.GetPixel(i, j)));
        double valueL, valueR, valueT, valueD;

        if (i > 0)
        {
            valueL = Math.Abs(pixelVal - ColorConverter.GetRealPixelValue(Color.FromArgb(this.GetPixel(i - 1, j))));
            if (valueL > max) max = valueL;
        }
        if (i < this.GetSize().Width - 1)
        {
            valueR = Math.Abs(pixelVal - ColorConverter.GetRealPixelValue(Color.FromArgb(this.GetPixel(i + 1, j))));
            if (valueR > max) max = valueR;
        }
        if (j > 0)
        {
            valueT = Math.Abs(pixelVal - ColorConverter.GetRealPixelValue(Color.FromArgb(this.GetPixel(i, j - 1))));
            if (valueT > max) max = valueT;
        }
        if (j < this.GetSize().Height - 1)
        {
            valueD = Math.Abs(pixelVal - ColorConverter.GetRealPixelValue(Color.FromArgb(this.GetPixel(i, j + 1))));
            if (valueD > max) max = valueD;
        }

        if (this.minC > max) this.minC = max;
        if (this.maxC < max) this.maxC = max;

        return max;
    }

    /// <summary>
    /// Ties a region id to a user mark when the node sits on a marked point; the first mark
    /// recorded for a region is kept.
    /// </summary>
    private void Process(TreeNode node, Dictionary<Point, int> point2MarkId, Dictionary<int, int> nodeId2MarkId)
    {
        Point p = new Point(node.GetRow(), node.GetColumn());
        if (point2MarkId.ContainsKey(p) && !nodeId2MarkId.ContainsKey(node.GetLevel()))
            nodeId2MarkId.Add(node.GetLevel(), point2MarkId[p]);
    }

    /// <summary>
    /// Resumes at breakpoint and stores the index of the first node above c so the next pass starts
    /// there; if no remaining node exceeds c, breakpoint is not updated.
    /// </summary>
    private void ProcessMany(double c, IList<TreeNode> nodes, PixelQueue Q, ref int breakpoint)
    {
        // Processing. Walk through all the nodes which are not inside the growing regions
        for (int i = breakpoint; i < nodes.Count; i++)
        {
            if (this.GraphPriority(nodes[i].GetRow(), nodes[i].GetColumn()) > c)
            {
                breakpoint = i;
                break;
            }

            // Set the status to "partially labelled"
            if (nodes[i].GetLevel() <= 0)
                nodes[i].SetLevel(-2);

            // If there is at least one labelled neighbor put it into the Q
            foreach (TreeNode q in nodes[i].GetChildren())
            {
                if (q.GetLevel() >= 0)
                {
                    // Weight 1 puts the node in the first distance layer that GetInitialQ
                    // processes.
                    nodes[i].SetWeight(1);
                    Q.Enqueue(nodes[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Grows existing labels through the queue in breadth-first layers, with a sentinel closing
    /// each layer and alreadyEnqueued holding the current distance. A queued node takes the label
    /// of a positively labelled neighbour that is no farther away, or becomes 0 when such a
    /// neighbour is at level 0. Partially labelled neighbours not yet queued get the next distance.
    /// Returns the nodes that gained a positive label.
    /// </summary>
    private List<TreeNode> GetInitialQ(PixelQueue Q)
    {
        List<TreeNode> nodes = new List<TreeNode>();
        int alreadyEnqueued = 1;
        Q.EnqueueSentinel();

        while (true)
        {
            TreeNode node = Q.Dequeue();

            // If the "dummy" element - mark the end of the iteration
            if (-3 == node.GetLevel())
            {
                // A sentinel met on an empty queue means no further layer exists, so an empty
                // queue ends the loop on the first dequeue.
                if (Q.IsEmpty())
                    break;

                Q.EnqueueSentinel();
                alreadyEnqueued++;
                node = Q.Dequeue();
            }

            foreach (TreeNode n in node.GetChildren())
            {
                if (n.GetWeight() <= alreadyEnqueued && n.GetLevel() >= 0)
                {
                    if (n.GetLevel() > 0)
                    {
                        if (node.GetLevel() == -2)
                        {
                            node.SetLevel(n.GetLevel());
                            nodes.Add(node);
                        }
                    }
                    else if (node.GetLevel() == -2)
                        node.SetLevel(0);
                    continue;
                }

                if (n.GetLevel() == -2 && n.GetWeight() == 0)
                {
                    n.SetWeight(alreadyEnqueued + 1);
                    Q.Enqueue(n);
                }
            }
        }

        return nodes;
    }

    /// <summary>
    /// Walks nodes from noMarksN up to threshold c, clearing each weight; a node still partially
    /// labelled starts a new region id, which floods to every connected partially labelled node.
    /// Only seeds go into labelledNodes, while all nodes labelled here are returned.
    /// </summary>
    private List<TreeNode> ProcessMPQ(double c, IList<TreeNode> nodes, List<TreeNode> labelledNodes, PixelQueue Q, ref int noMarksN, ref int markId)
    {
        List<TreeNode> newLabelledNodes = new List<TreeNode>();

        // Processing. Walk through all not marked but "partially labelled" nodes
        for(int i = noMarksN; i < nodes.Count; i++)
        {
            if (this.GraphPriority(nodes[i].GetRow(), nodes[i].GetColumn()) > c)
            {
                noMarksN = i;
                break;
            }

            nodes[i].SetWeight(0);

            if (nodes[i].GetLevel() != -2)
                continue;

            markId++;
            nodes[i].SetLevel(markId);
            newLabelledNodes.Add(nodes[i]);
            Q.Enqueue(nodes[i]);
            labelledNodes.Add(nodes[i]);

            while (!Q.IsEmpty())
            {
                var u = Q.Dequeue();
                foreach (var v in u.GetChildren())
                {
                    if (v.GetLevel() == -2)
                    {
                        v.SetLevel(markId);
                        newLabelledNodes.Add(v);
                        Q.Enqueue(v);
                    }
                }
            }
        }

        return newLabelledNodes;
    }

    /// <summary>
    /// Maps each user point to the index of its object array, reading at most NumberOfObjects
    /// arrays; null arrays are skipped and a repeated point keeps its first index. NumberOfObjects
    /// 5 with 3 arrays gives 3 marks.
    /// </summary>
    private Dictionary<Point, int> MarkObjects(AutoMaskingArgs args, out int cntOfMarks)
    {
        Dictionary<Point, int> point2MarkId = new Dictionary<Point, int>();
        Point[] points;

        if (args.ObjectsPoints == null)
        {
            cntOfMarks = 0;
            return point2MarkId;
        }

        cntOfMarks = Math.Min(args.NumberOfObjects, args.ObjectsPoints.Length);

        // Labelling the marked objects
        for (int i = 0; i < cntOfMarks; i++)
        {
            points = args.ObjectsPoints[i];

            if (points is null)
                continue;

            foreach (Point p in points)
            {
                if (!point2MarkId.ContainsKey(p))
                    point2MarkId.Add(p, i);
            }
        }
        return point2MarkId;
    }

    /// <summary>
    /// Groups region seeds by the mark their id was tied to; an unmarked seed joins the mark whose
    /// seeds are closest by GetMinDist, the first one winning ties. Returns a map from region id to
    /// object index, whose keys cannot repeat because each seed carries its own id.
    /// </summary>
    private Dictionary<int, int> ValidateObjects(List<TreeNode> MarkedNodes, int cntOfMarks, Dictionary<int, int> nodeId2MarkId)
    {
        // With no marks these arrays are empty and an unmatched region is left without an object.
        List<TreeNode>[] labels = new List<TreeNode>[cntOfMarks];
        List<TreeNode>[] results = new List<TreeNode>[cntOfMarks];

        for(int i = 0; i < results.Length; i++)
        {
            labels[i] = new List<TreeNode>();
            results[i] = new List<TreeNode>();
        }

        List<TreeNode> NewMark = new List<TreeNode>();

        foreach (var v in MarkedNodes)
        {
            if (nodeId2MarkId.ContainsKey(v.GetLevel()))
                labels[nodeId2MarkId[v.GetLevel()]].Add(v);
            else
                NewMark.Add(v);
        }

        double closeness;
        int indexOfClosest;
        double dist;

        foreach (var n in NewMark)
        {
            closeness = double.MaxValue;
            indexOfClosest = 0;
            for (int i = 0; i < labels.Length; i++)
            {
                dist = GetMinDist(labels[i], n);
                if(closeness > dist)
                {
                    closeness = dist;
                    indexOfClosest = i;
                }
            }
            if (results.Length > 0)
                results[indexOfClosest].Add(n);
        }

        Dictionary<int, int> Objects = new Dictionary<int, int>();

        for (int i = 0; i < results.Length; i++)
        {
            foreach (var n in results[i])
                Objects.Add(n.GetLevel(), i);
            foreach (var n in labels[i])
                Objects.Add(n.GetLevel(), i);
        }

        return Objects;
    }

    /// <summary>
    /// Sums the Euclidean distance between positions and the Euclidean RGB distance between
    /// colours: positions 3 and 4 apart with equal colours give 5.
    /// </summary>
    private double GetDistance(TreeNode a, TreeNode b)
    {
        int dx = a.GetRow() - b.GetRow();
        int dy = a.GetColumn() - b.GetColumn();

        double dist = Math.Sqrt(dx * dx + dy * dy);

        Color c1 = Color.FromArgb(this.GetPixel(a.GetRow(), a.GetColumn()));
        Color c2 = Color.FromArgb(this.GetPixel(b.GetRow(), b.GetColumn()));

        int dR = c1.R - c2.R;
        int dG = c1.G - c2.G;
        int dB = c1.B - c2.B;

        double dCol = Math.Sqrt(dR * dR + dG * dG + dB * dB);

        double val = dCol + dist;
        return val;
    }

    private double minC;
    private double maxC;

    /// <summary>
    /// Orders nodes by ascending GraphPriority using the default double comparer.
    /// </summary>
    private sealed class WeightComparer : IComparer
    {
        public WeightComparer(GradientMaskingProcessor parent)
        {
            this.owner = parent;
            this.comparer = Comparer<double>.Default;
        }
        public int Compare(object a, object b)
        {
            TreeNode aNode = (TreeNode)a;
            TreeNode bNode = (TreeNode)b;
            return this.comparer.Compare(owner.GraphPriority(aNode.GetRow(), aNode.GetColumn()), owner.GraphPriority(bNode.GetRow(), bNode.GetColumn()));
        }

        private GradientMaskingProcessor owner;
        private IComparer<Double> comparer;
    }

    private sealed class PixelQueue : Queue<TreeNode>
    {
        public bool IsEmpty()
        {
            bool value = this.Count == 0;

            return value;
        }

        /// <summary>
        /// GetInitialQ treats a dequeued node at level -3 as this sentinel.
        /// </summary>
        public void EnqueueSentinel()
        {
            this.Enqueue(new TreeNode());
        }
    } // end of PixelQueue
} // end of GradientMaskingProcessor
