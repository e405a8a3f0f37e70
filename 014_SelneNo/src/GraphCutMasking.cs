/*
 * Splits an image into two pixel classes with a max-flow graph. The graph has one node per pixel,
 * links between horizontal and vertical neighbours weighted by how alike their costs are, and
 * terminal weights taken from seed points or from each pixel's distance to an average cost.
 * RunMasking drives the steps in order: collect seeds, then build and weight the graph in
 * graph-cut mode or only re-weight seed pixels on the existing graph, run the graph, and write
 * each pixel's class back. The graph and averageCost are the shared state. Save writes them after
 * the base data, and the reader constructor reads them back in that order; the non-graph-cut path
 * relies on this because it never builds a graph.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Masking.Options;
using SelneNo.ProgressManagement;

internal sealed partial class GraphCutMasking : MaskingAlgorithmBase
{
    public GraphCutMasking(RasterImage image, MaskingOptions options, BinaryReader reader)
        : base(image, options, true, reader)
    {
        // Read in the same order Save writes them: graph first, then averageCost.
        this.graph = new MaxFlowGraph(reader);
        this.averageCost = reader.ReadDouble();
    }

    static GraphCutMasking()
    {
        // whiteWeight comes from the same call GetPixelCost applies to a pixel colour, here given
        // white. It scales cost deviations in SetPixelTerminalWeights.
        GraphCutMasking.whiteWeight = eq.ohz(Color.White);
    }

    public override void Save(BinaryWriter writer)
    {
        base.Save(writer);
        this.graph.bybv(writer);
        writer.Write(this.averageCost);
    }

    public override void RunMasking(IAsyncTaskState state, bool useGraphCut)
    {
        // The maximum matches the IndicateProgress calls below: five with graph cut, including
        // PreProcessing, and four without.
        bool flag = useGraphCut;
        if (flag)
        {
            state.IncrementProgressMaxValue(5);
        }
        else
        {
            state.IncrementProgressMaxValue(4);
        }
        state.IndicateProgress(EventType.Initialization);
        AutoMaskingArgs args = this.bplv();
        gfx tracker = new gfx();
        tracker.bbfz(NameLookup.aiyd(342802813));
        // Seeds are gathered before any graph work, since both branches consume the dictionary.
        Dictionary<long, int> dictionary = this.CollectSeedPoints(args, useGraphCut);
        bool flag2 = useGraphCut;
        if (flag2)
        {
            this.CreateGraph();
            tracker.bbfz(NameLookup.aiyd(342802694));
            // An empty rectangle array is passed on as null, so InitializeTerminals falls back to
            // the image-border average.
            bool flag3 = args.ObjectsRectangles != null && args.ObjectsRectangles.Length > 0;
            if (flag3)
            {
                this.InitializeTerminals(dictionary, args.ObjectsRectangles);
            }
            else
            {
                this.InitializeTerminals(dictionary, null);
            }
            state.IndicateProgress(EventType.PreProcessing);
            tracker.bbfz(NameLookup.aiyd(342802751));
            this.AddNeighbourEdges();
            state.IndicateProgress(EventType.Processing);
        }
        else
        {
            tracker.bbfz(NameLookup.aiyd(342802694));
            this.ApplySeedPoints(dictionary);
            state.IndicateProgress(EventType.Processing);
        }
        tracker.bbfz(NameLookup.aiyd(342802728));
        this.graph.byby(!useGraphCut);
        state.IndicateProgress(EventType.RelativeProgress);
        tracker.bbfz(NameLookup.aiyd(342802624));
        base.bnyy(2);
        this.ApplyResult();
        state.IndicateProgress(EventType.Finalization);
        tracker.bbga();
    }

    protected override double GetPixelCost(int x, int y)
    {
        double result = eq.ohz(Color.FromArgb(this.bnye(x, y)));
        return result;
    }

    protected override void ReleaseManagedResources()
    {
        bool flag = this.graph != null;
        if (flag)
        {
            this.graph.Dispose();
        }
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// The weight falls from 55 for equal costs towards 5 as the costs differ. A difference of 10
    /// gives 5 + 50·e^-1 ≈ 23.4, so links between similar pixels are the costly ones to cut.
    /// </summary>
    private static double ComputeEdgeWeight(double first, double second)
    {
        double value = first - second;
        double result = 5.0 + 50.0 * Math.Exp(-(value * value / 100.0));
        return result;
    }

    private void CreateGraph()
    {
        Size size = this.bnya();
        int width = size.Width;
        size = this.bnya();
        int pixelCount = width * size.Height;
        // 2N - N/width - N/height equals h(w - 1) horizontal plus w(h - 1) vertical links, which
        // is the number AddNeighbourEdges adds; a 4 × 3 image gives 24 - 3 - 4 = 17.
        int edgeCount = 2 * pixelCount - pixelCount / this.bnya().Width - pixelCount / this.bnya().Height;
        this.graph = new MaxFlowGraph(pixelCount, edgeCount);
    }

    private Dictionary<long, int> CollectSeedPoints(AutoMaskingArgs args, bool useGraphCut)
    {
        Dictionary<long, int> dictionary = new Dictionary<long, int>();
        bool flag = args.ObjectsPoints == null && args.OrphanedPoints == null;
        Dictionary<long, int> result;
        if (flag)
        {
            result = dictionary;
        }
        else
        {
            bool flag2 = args.ObjectsPoints != null;
            if (flag2)
            {
                // Groups past NumberOfObjects are ignored.
                int count = Math.Min(args.NumberOfObjects, args.ObjectsPoints.Length);
                for (int i = 0; i < count; i++)
                {
                    // Group 0 becomes label 0, and every later group becomes label 1.
                    int label = i > 0 ? 1 : 0;
                    Point[] array = args.ObjectsPoints[i];
                    bool flag3 = array != null;
                    if (flag3)
                    {
                        for (int j = 0; j < array.Length; j++)
                        {
                            long key = array[j].ToLong();
                            // The first group to list a point keeps it.
                            bool flag4 = !dictionary.ContainsKey(key);
                            if (flag4)
                            {
                                dictionary.Add(key, label);
                            }
                        }
                    }
                }
            }
            // Orphaned points are kept only without graph cut, where they override any object
            // label with -1. In graph-cut mode they are dropped here, so AssignTerminalWeights
            // never sees a negative label.
            bool flag5 = !useGraphCut && args.OrphanedPoints != null;
            if (flag5)
            {
                for (int k = 0; k < args.OrphanedPoints.Length; k++)
                {
                    dictionary[args.OrphanedPoints[k].ToLong()] = -1;
                }
            }
            result = dictionary;
        }
        return result;
    }

    /// <summary>
    /// Sets averageCost and the terminal weights. Without rectangles, the average comes from the
    /// image border and every pixel is weighted. With rectangles, the pixels left in region are
    /// fixed like label-0 seeds and supply the average, and only pixels inside the rectangles are
    /// weighted from seeds or cost.
    /// </summary>
    private void InitializeTerminals(Dictionary<long, int> seeds, Rectangle[] objectRectangles)
    {
        Rectangle rectangle = new Rectangle(Point.Empty, this.bnya());
        PointSet region = new PointSet(rectangle);
        this.averageCost = 0.0;
        int count = 0;
        bool flag = objectRectangles == null;
        if (flag)
        {
            int width = this.bnya().Width;
            int lastRow = this.bnya().Height - 1;
            // Adds the top and bottom rows in full, then the side columns without their corners: a
            // 4 × 3 image sums 8 + 2 = 10 border pixels.
            int i = 0;
            while (i < width)
            {
                this.averageCost += this.bplw(i, 0);
                this.averageCost += this.bplw(i, this.bnya().Height - 1);
                count += 2;
                i++;
            }
            i = 1;
            while (i < lastRow)
            {
                this.averageCost += this.bplw(0, i);
                this.averageCost += this.bplw(this.bnya().Width - 1, i);
                count += 2;
                i++;
            }
            this.averageCost /= (double)count;
            this.AssignTerminalWeights(seeds, region);
        }
        else
        {
            PointSet objectRegion = new PointSet();
            Rectangle[] array = objectRectangles;
            for (int j = 0; j < array.Length; j++)
            {
                Rectangle rect = array[j];
                // Rectangles are clipped to the image before they join objectRegion and are
                // applied to region.
                Rectangle clipped = Rectangle.Intersect(rect, rectangle);
                objectRegion.ailn(clipped);
                region.ailo(clipped);
            }
            using (PointEnumerator enumerator = region.ailm())
            {
                while (((IEnumerator)enumerator).MoveNext())
                {
                    int x = enumerator.__nb417ce1d5aaf44dc960597c3();
                    int y = enumerator.__n1a8a81059adbd025598cfa1d();
                    // Pixels still in region get the fixed label-0 weights and feed the average.
                    this.graph.bybw(this.GetPixelIndex(x, y), 0.5f, 100000f, false);
                    this.averageCost += this.bplw(x, y);
                    count++;
                }
            }
            if (count == 0)
            {
                // The rectangles cover the whole image, so the image border supplies the average.
                this.InitializeTerminals(seeds, null);
                return;
            }
            this.averageCost /= (double)count;
            this.AssignTerminalWeights(seeds, objectRegion);
        }
    }

    /// <summary>
    /// Re-weights only the seed pixels on the existing graph. Orphans (-1) are weighted from their
    /// cost and labels 0 and 1 get fixed weights; each seed is then passed to byca.
    /// </summary>
    private void ApplySeedPoints(Dictionary<long, int> seeds)
    {
        foreach (KeyValuePair<long, int> current in seeds)
        {
            // The key holds x in its high 32 bits and y in its low 32 bits, so (3, 5) is stored as
            // 3 << 32 | 5.
            int x = (int)(current.Key >> 32);
            int y = (int)(current.Key & 4294967295L);
            int index = this.GetPixelIndex(x, y);
            bool flag = current.Value < 0;
            if (flag)
            {
                this.SetPixelTerminalWeights(x, y, true);
            }
            else
            {
                bool flag2 = current.Value == 0;
                if (flag2)
                {
                    this.graph.bybw(this.GetPixelIndex(x, y), 0.5f, 100000f, false);
                }
                else
                {
                    this.graph.bybw(this.GetPixelIndex(x, y), 100000f, 0.5f, false);
                }
            }
            this.graph.byca(index);
        }
    }

    private void AddNeighbourEdges()
    {
        Size size = this.bnya();
        int width = size.Width;
        size = this.bnya();
        // Visits every pixel and links it to its left and upper neighbours where they exist. Each
        // link is added once.
        Rectangle value = new Rectangle(0, 0, width, size.Height);
        PointSet region = new PointSet(value);
        using (PointEnumerator enumerator = region.ailm())
        {
            while (((IEnumerator)enumerator).MoveNext())
            {
                int index = this.GetPixelIndex(enumerator.__nb417ce1d5aaf44dc960597c3(), enumerator.__n1a8a81059adbd025598cfa1d());
                // The costs of both endpoints feed ComputeEdgeWeight, so each link's strength
                // reflects how alike the two pixels are.
                double cost = this.bplw(enumerator.__nb417ce1d5aaf44dc960597c3(), enumerator.__n1a8a81059adbd025598cfa1d());
                if (enumerator.__nb417ce1d5aaf44dc960597c3() > 0)
                {
                    int leftIndex = this.GetPixelIndex(enumerator.__nb417ce1d5aaf44dc960597c3() - 1, enumerator.__n1a8a81059adbd025598cfa1d());
                    double leftCost = this.bplw(enumerator.__nb417ce1d5aaf44dc960597c3() - 1, enumerator.__n1a8a81059adbd025598cfa1d());
                    this.graph.bybx(index, leftIndex, (float)GraphCutMasking.ComputeEdgeWeight(cost, leftCost));
                }
                if (enumerator.__n1a8a81059adbd025598cfa1d() > 0)
                {
                    int topIndex = this.GetPixelIndex(enumerator.__nb417ce1d5aaf44dc960597c3(), enumerator.__n1a8a81059adbd025598cfa1d() - 1);
                    double topCost = this.bplw(enumerator.__nb417ce1d5aaf44dc960597c3(), enumerator.__n1a8a81059adbd025598cfa1d() - 1);
                    this.graph.bybx(index, topIndex, (float)GraphCutMasking.ComputeEdgeWeight(cost, topCost));
                }
            }
        }
        return;
    }

    /// <summary>
    /// Seeds with label 0 or 1 get the weights 0.5 and 100000, in one order or the other, which all
    /// but pins the pixel to one terminal. Every other pixel in region is weighted from its cost.
    /// </summary>
    private void AssignTerminalWeights(Dictionary<long, int> seeds, PointSet region)
    {
        using (PointEnumerator enumerator = region.ailm())
        {
            while (((IEnumerator)enumerator).MoveNext())
            {
                Point current = ((IEnumerator<Point>)enumerator).Current;
                long key = current.ToLong();
                int x = (int)(key >> 32);
                int y = (int)(key & 4294967295L);
                int label;
                bool flag = seeds.TryGetValue(key, out label) && label >= 0;
                if (flag)
                {
                    bool flag2 = label == 0;
                    if (flag2)
                    {
                        this.graph.bybw(this.GetPixelIndex(x, y), 0.5f, 100000f, false);
                    }
                    else
                    {
                        this.graph.bybw(this.GetPixelIndex(x, y), 100000f, 0.5f, false);
                    }
                }
                else
                {
                    this.SetPixelTerminalWeights(x, y, false);
                }
            }
        }
    }

    /// <summary>
    /// ratio is the pixel's distance from averageCost measured against whiteWeight, and the scores
    /// are negative logarithms offset by -ln 0.8 and -ln 0.2. With ratio 0.5 the white score is
    /// 0.693 + 0.223 ≈ 0.92 and the black score is 0.693 + 1.609 ≈ 2.30. A ratio near 0 makes the
    /// white score large, and a ratio near 1 makes the black score large.
    /// </summary>
    private void SetPixelTerminalWeights(int x, int y, bool isOrphan)
    {
        double ratio = Math.Abs(this.bplw(x, y) - this.averageCost) / GraphCutMasking.whiteWeight;
        float pixelWhiteScore = (float)(-Math.Log(ratio) - Math.Log(0.800000011920929));
        float pixelBlackScore = (float)(-Math.Log(1.0 - ratio) - Math.Log(0.19999998807907104));
        // The black score goes in the first weight slot and the white score in the second.
        this.graph.bybw(this.GetPixelIndex(x, y), pixelBlackScore, pixelWhiteScore, isOrphan);
    }

    /// <summary>
    /// Row-major index: with width 4, pixel (1, 2) is 1 + 2·4 = 9.
    /// </summary>
    private int GetPixelIndex(int x, int y)
    {
        Size size = this.bnya();
        int result = x + y * size.Width;
        return result;
    }

    private void ApplyResult()
    {
        Rectangle rectangle = new Rectangle(Point.Empty, this.bnya());
        PointSet region = new PointSet(rectangle);
        using (PointEnumerator enumerator = region.ailm())
        {
            while (((IEnumerator)enumerator).MoveNext())
            {
                int index = this.GetPixelIndex(enumerator.__nb417ce1d5aaf44dc960597c3(), enumerator.__n1a8a81059adbd025598cfa1d());
                // Pixels the graph reports as Background are written as 1, and all others as 0.
                bool flag = this.graph.bybz(index) == MaxFlowGraph.jdt.Background;
                if (flag)
                {
                    this.bnzd(enumerator.__nb417ce1d5aaf44dc960597c3(), enumerator.__n1a8a81059adbd025598cfa1d(), 1);
                }
                else
                {
                    this.bnzd(enumerator.__nb417ce1d5aaf44dc960597c3(), enumerator.__n1a8a81059adbd025598cfa1d(), 0);
                }
            }
        }
    }
}
