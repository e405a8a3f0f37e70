using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Masking.Options;
using SelneNo.ProgressManagement;
using SelneNo.Internal.Ext;

/// <summary>
/// Masks the image by the minimal cut of the pixel graph.
/// </summary>
internal sealed class GraphCutMasker : MaskingAlgorithmBase
{
    /// <summary>
    /// The luminance of the white color.
    /// </summary>
    private static readonly double maxLuminance;

    /// <summary>
    /// The pixel graph.
    /// </summary>
    private MaxFlowGraph graph;

    /// <summary>
    /// The average value of the background pixels.
    /// </summary>
    private double averageDifference;

    /// <summary>
    /// Initializes a new instance of the <see cref="GraphCutMasker" /> class.
    /// </summary>
    /// <param name="image">The image instance</param>
    /// <param name="options">Masking options</param>
    public GraphCutMasker(RasterImage image, MaskingOptions options)
        : base(image, options, true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GraphCutMasker" /> class.
    /// </summary>
    /// <param name="image">The image instance</param>
    /// <param name="options">Masking options</param>
    /// <param name="reader">The binary reader</param>
    public GraphCutMasker(RasterImage image, MaskingOptions options, BinaryReader reader)
        : base(image, options, true, reader)
    {
        // The graph and the average are read in the same order WriteTypeName writes them after the
        // base state; changing one side breaks the other.
        this.graph = new MaxFlowGraph(reader);
        this.averageDifference = reader.ReadDouble();
    }

    static GraphCutMasker()
    {
        // Computed once for the type; SetLikelihoodWeights divides by it to scale a luminance
        // difference into the 0 to 1 range.
        maxLuminance = MaskingHelper.GetLuminance(Color.White);
    }

    /// <summary>
    /// Writes the state of the masker.
    /// </summary>
    /// <param name="writer">The binary writer.</param>
    public override void WriteTypeName(BinaryWriter writer)
    {
        // The base state must come first so the reading constructor can restore it before the
        // graph and the average.
        base.WriteTypeName(writer);
        this.graph.Save(writer);
        writer.Write(this.averageDifference);
    }

    /// <summary>
    /// Executes the masking.
    /// </summary>
    /// <param name="taskState">The task state.</param>
    /// <param name="background">if set to <c>true</c> the graph is built from scratch.</param>
    public override void ExecuteMasking(IAsyncTaskState taskState, bool background)
    {
        // A fresh build reports five progress steps, a rerun on the existing graph reports four,
        // matching the IndicateProgress calls below.
        if (background)
        {
            taskState.IncrementProgressMaxValue(5);
        }
        else
        {
            taskState.IncrementProgressMaxValue(4);
        }

        taskState.IndicateProgress(EventType.Initialization);
        AutoMaskingArgs args = this.GetAutoMaskingArgs();
        var timer = new SectionTimer();
        timer.StartSection(StringTable.GetString(1522791988));
        // Orphaned points are only collected when the existing graph is reused, because only
        // ApplySeeds handles the -1 label.
        Dictionary<long, int> seeds = this.CollectSeeds(args, background);
        if (background)
        {
            // The graph must exist before the terminal weights and edges are set on it.
            this.CreateGraph();
            timer.StartSection(StringTable.GetString(1522791965));
            // With no object rectangles the image border is taken as background; otherwise
            // everything outside the rectangles is.
            if (args.ObjectsRectangles != null && args.ObjectsRectangles.Length != 0)
            {
                this.InitializeTerminalWeights(seeds, args.ObjectsRectangles);
            }
            else
            {
                this.InitializeTerminalWeights(seeds, null);
            }

            taskState.IndicateProgress(EventType.PreProcessing);
            timer.StartSection(StringTable.GetString(1522791946));
            this.BuildEdges();
            taskState.IndicateProgress(EventType.Processing);
        }
        else
        {
            timer.StartSection(StringTable.GetString(1522791965));
            this.ApplySeeds(seeds);
            taskState.IndicateProgress(EventType.Processing);
        }

        timer.StartSection(StringTable.GetString(1522792163));
        // Passing true on a rerun lets the graph reuse its previous flow and only revisit the
        // nodes marked as changed.
        this.graph.ComputeMaxFlow(!background);
        taskState.IndicateProgress(EventType.RelativeProgress);
        timer.StartSection(StringTable.GetString(1522792155));
        // The mask has two levels: 1 for pixels left on the source side of the cut, 0 for the
        // rest.
        this.SetLevel(2);
        this.ApplyResult();
        taskState.IndicateProgress(EventType.Finalization);
        timer.StopSection();
    }

    /// <summary>
    /// Gets the luminance of the pixel.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <returns>The pixel luminance.</returns>
    protected override double GetDefaultValue(int x, int y)
    {
        return MaskingHelper.GetLuminance(Color.FromArgb(this.GetPixelValue(x, y)));
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (this.graph != null)
        {
            this.graph.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Gets the weight of the edge between two neighbouring pixels.
    /// </summary>
    /// <param name="first">The first pixel value.</param>
    /// <param name="second">The second pixel value.</param>
    /// <returns>The edge weight.</returns>
    private static double GetEdgeWeight(double first, double second)
    {
        double difference = first - second;
        // Similar neighbours get a strong edge so the cut avoids separating them: a difference of
        // 0 gives 55, a difference of 10 gives 5 + 50/e, about 23.4, and large differences
        // approach the floor of 5.
        return 5d + 50d * Math.Exp(-(difference * difference / 100d));
    }

    /// <summary>
    /// Creates the graph with a node for each pixel.
    /// </summary>
    private void CreateGraph()
    {
        Size size = this.GetBoundsSize();
        int nodeCount = size.Width * size.Height;
        // A grid of W by H pixels has (W-1)*H horizontal and W*(H-1) vertical edges, which equals
        // 2*N - N/W - N/H; for 4 by 3 that is 24 - 3 - 4 = 17. A zero width or height divides by
        // zero.
        int edgeCount = 2 * nodeCount - nodeCount / size.Width - nodeCount / size.Height;
        this.graph = new MaxFlowGraph(nodeCount, edgeCount);
    }

    /// <summary>
    /// Collects the seed labels of the marked points.
    /// </summary>
    /// <param name="args">The masking arguments.</param>
    /// <param name="background">if set to <c>true</c> the orphaned points are skipped.</param>
    /// <returns>The labels by packed point.</returns>
    private Dictionary<long, int> CollectSeeds(AutoMaskingArgs args, bool background)
    {
        var seeds = new Dictionary<long, int>();
        if (args.ObjectsPoints == null && args.OrphanedPoints == null)
        {
            return seeds;
        }

        if (args.ObjectsPoints != null)
        {
            // Only the first NumberOfObjects point groups are used, and never more than the groups
            // given.
            int objectCount = Math.Min(args.NumberOfObjects, args.ObjectsPoints.Length);
            for (int i = 0; i < objectCount; i++)
            {
                // Group 0 is background and every later group is labelled as object 1, so the cut
                // separates just two classes.
                int label = i > 0 ? 1 : 0;
                Point[] points = args.ObjectsPoints[i];
                if (points != null)
                {
                    for (int j = 0; j < points.Length; j++)
                    {
                        long key = points[j].ToLong();
                        // A point listed in several groups keeps the label of the first group that
                        // names it.
                        if (!seeds.ContainsKey(key))
                        {
                            seeds.Add(key, label);
                        }
                    }
                }
            }
        }

        if (!background && args.OrphanedPoints != null)
        {
            for (int i = 0; i < args.OrphanedPoints.Length; i++)
            {
                // Orphaned points override any seed label at the same position with -1, so their
                // weights return to the likelihood values.
                seeds[args.OrphanedPoints[i].ToLong()] = -1;
            }
        }

        return seeds;
    }

    /// <summary>
    /// Initializes the terminal weights from the image border or the object rectangles.
    /// </summary>
    /// <param name="seeds">The seed labels.</param>
    /// <param name="rectangles">The object rectangles.</param>
    private void InitializeTerminalWeights(Dictionary<long, int> seeds, Rectangle[] rectangles)
    {
        var bounds = new Rectangle(Point.Empty, this.GetBoundsSize());
        var outside = new RectangleRegion(bounds);
        this.averageDifference = 0d;
        int count = 0;
        if (rectangles == null)
        {
            Size size = this.GetBoundsSize();
            int width = size.Width;
            int lastRow = size.Height - 1;
            for (int x = 0; x < width; x++)
            {
                // The background average is the mean stored value along the image border; corner
                // pixels are counted in this loop only.
                this.averageDifference += this.GetStoredValue(x, 0);
                this.averageDifference += this.GetStoredValue(x, size.Height - 1);
                count += 2;
            }

            for (int y = 1; y < lastRow; y++)
            {
                this.averageDifference += this.GetStoredValue(0, y);
                this.averageDifference += this.GetStoredValue(size.Width - 1, y);
                count += 2;
            }

            // An image one pixel high adds the single row twice; count is never zero for a
            // non-empty image.
            this.averageDifference /= count;
            this.ApplyRegionWeights(seeds, outside);
            return;
        }

        var inside = new RectangleRegion();
        foreach (Rectangle rectangle in rectangles)
        {
            // Rectangles are clipped to the image so that no node index outside the graph is
            // produced.
            Rectangle clipped = Rectangle.Intersect(rectangle, bounds);
            inside.Include(clipped);
            outside.Exclude(clipped);
        }

        using (IPointEnumerator enumerator = outside.CreateEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int x = enumerator.GetIndex();
                int y = enumerator.GetCount();
                // Pixels outside every rectangle are tied to the sink with a very large weight,
                // fixing them as background.
                this.graph.SetTerminalWeights(this.GetNodeIndex(x, y), 0.5f, 100000f, false);
                this.averageDifference += this.GetStoredValue(x, y);
                count++;
            }
        }

        // If the rectangles cover the whole image, count stays zero, so the image border supplies
        // the average instead.
        if (count == 0)
        {
            this.InitializeTerminalWeights(seeds, null);
            return;
        }

        this.averageDifference /= count;
        this.ApplyRegionWeights(seeds, inside);
    }

    /// <summary>
    /// Applies the seed labels to the existing graph.
    /// </summary>
    /// <param name="seeds">The seed labels.</param>
    private void ApplySeeds(Dictionary<long, int> seeds)
    {
        foreach (KeyValuePair<long, int> seed in seeds)
        {
            // The key packs x in the high 32 bits and y in the low 32 bits, the same layout used
            // by ToLong.
            int x = (int)(seed.Key >> 32);
            int y = (int)(seed.Key & 4294967295L);
            int node = this.GetNodeIndex(x, y);
            if (seed.Value < 0)
            {
                this.SetLikelihoodWeights(x, y, true);
            }
            else if (seed.Value == 0)
            {
                this.graph.SetTerminalWeights(node, 0.5f, 100000f, false);
            }
            else
            {
                this.graph.SetTerminalWeights(node, 100000f, 0.5f, false);
            }

            // Marking the node lets the incremental max flow revisit it after its weights changed.
            this.graph.MarkAsChanged(node);
        }
    }

    /// <summary>
    /// Builds the edges between the neighbouring pixels.
    /// </summary>
    private void BuildEdges()
    {
        // The walk visits every pixel and links it back to its left and upper neighbour where they
        // exist, creating every grid edge exactly once.
        var region = new RectangleRegion(new Rectangle(0, 0, this.GetBoundsSize().Width, this.GetBoundsSize().Height));
        using (IPointEnumerator enumerator = region.CreateEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int x = enumerator.GetIndex();
                int y = enumerator.GetCount();
                int node = this.GetNodeIndex(x, y);
                double value = this.GetStoredValue(x, y);
                if (x > 0)
                {
                    int leftNode = this.GetNodeIndex(x - 1, y);
                    double leftValue = this.GetStoredValue(x - 1, y);
                    this.graph.AddEdge(node, leftNode, (float)GetEdgeWeight(value, leftValue));
                }
                if (y > 0)
                {
                    int topNode = this.GetNodeIndex(x, y - 1);
                    double topValue = this.GetStoredValue(x, y - 1);
                    this.graph.AddEdge(node, topNode, (float)GetEdgeWeight(value, topValue));
                }
            }
        }
    }

    /// <summary>
    /// Sets the terminal weights of the pixels in the region.
    /// </summary>
    /// <param name="seeds">The seed labels.</param>
    /// <param name="region">The region.</param>
    private void ApplyRegionWeights(Dictionary<long, int> seeds, RectangleRegion region)
    {
        using (IPointEnumerator enumerator = region.CreateEnumerator())
        {
            while (enumerator.MoveNext())
            {
                long key = enumerator.Current.ToLong();
                int x = (int)(key >> 32);
                int y = (int)(key & 4294967295L);
                int label;
                // Seeds labelled 0 are pinned to the sink and seeds labelled 1 to the source;
                // unseeded and orphaned points fall back to the likelihood weights.
                if (seeds.TryGetValue(key, out label) && label >= 0)
                {
                    if (label == 0)
                    {
                        this.graph.SetTerminalWeights(this.GetNodeIndex(x, y), 0.5f, 100000f, false);
                    }
                    else
                    {
                        this.graph.SetTerminalWeights(this.GetNodeIndex(x, y), 100000f, 0.5f, false);
                    }
                }
                else
                {
                    this.SetLikelihoodWeights(x, y, false);
                }
            }
        }
    }

    /// <summary>
    /// Sets the terminal weights from the difference to the average value.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="changed">if set to <c>true</c> the node is marked as changed.</param>
    private void SetLikelihoodWeights(int x, int y, bool changed)
    {
        // The probability is the distance from the background average as a fraction of white's
        // luminance; a value of 0 or 1 makes one of the logarithms infinite.
        double probability = Math.Abs(this.GetStoredValue(x, y) - this.averageDifference) / maxLuminance;
        // The two priors, 0.8 and 0.2, shift the weights towards background: at probability 0.5
        // the sink weight is about 0.92 and the source weight about 2.30.
        float sinkWeight = (float)(-Math.Log(probability) - Math.Log(0.800000011920929));
        float sourceWeight = (float)(-Math.Log(1d - probability) - Math.Log(0.19999998807907104));
        this.graph.SetTerminalWeights(this.GetNodeIndex(x, y), sourceWeight, sinkWeight, changed);
    }

    /// <summary>
    /// Gets the graph node index of the pixel.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <returns>The node index.</returns>
    private int GetNodeIndex(int x, int y)
    {
        // Row-major index; it must match the node count of W times H used in CreateGraph.
        return x + y * this.GetBoundsSize().Width;
    }

    /// <summary>
    /// Writes the cut result to the mask.
    /// </summary>
    private void ApplyResult()
    {
        var region = new RectangleRegion(new Rectangle(Point.Empty, this.GetBoundsSize()));
        using (IPointEnumerator enumerator = region.CreateEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int node = this.GetNodeIndex(enumerator.GetIndex(), enumerator.GetCount());
                // Pixels on the source side of the cut become mask value 1, all others 0.
                if (this.graph.GetLabel(node) == MaxFlowGraph.GraphLabel.Source)
                {
                    this.SetMaskValue(enumerator.GetIndex(), enumerator.GetCount(), 1);
                }
                else
                {
                    this.SetMaskValue(enumerator.GetIndex(), enumerator.GetCount(), 0);
                }
            }
        }
    }
}
