using SelneNo;
using SelneNo.Masking.Options;
using System;
using System.Collections.Generic;

/// <summary>
/// The Max flow class.
/// Finds a best separation of the source and the target data.
/// </summary>
internal sealed partial class AutoMaskingOperation : MaskingOperation
{
    /// <summary>Initializes a new instance of the <see cref="AutoMaskingOperation"/> class.</summary>
    /// <param name="raster">Object to be loaded.</param>
    /// <param name="options">Masking options.</param>
    /// <param name="reader">Arbitrary reader to read data from.</param>
    public AutoMaskingOperation(RasterImage raster, MaskingOptions options, System.IO.BinaryReader reader)
        : base(raster, options, true, reader)
    {
        // The order of reads here must match the order of writes in SaveState: the base state,
        // then the graph, then AverageCost.
        Graph = new el(reader);
        AverageCost = reader.ReadDouble();
    }

    static AutoMaskingOperation()
    {
        // Cached once per type, because DefineUnknownPointEnergy divides every brightness distance
        // by this level.
        WhiteLevel = ColorMetric.ceqi(Color.White);
    }

    /// <summary>
    /// Serializes the masking state.
    /// </summary>
    /// <param name="dataStreamContainer">The data stream container.</param>
    public override void SaveState(System.IO.BinaryWriter dataStreamContainer)
    {
        // Base state is written first, so the constructor can read it back before the graph and
        // AverageCost.
        base.SaveState(dataStreamContainer);

        // serialize manually
        Graph.oae(dataStreamContainer);
        // Written after the graph, matching the constructor, which reads the graph before this
        // double.
        dataStreamContainer.Write(AverageCost);
    }

    /// <summary>
    /// Proceeds masking.
    /// </summary>
    /// <param name="state">The task state to report progress to.</param>
    /// <param name="automaticMode">Masking is proceed in automatic mode.</param>
    public override void ProcessWithProgress(SelneNo.AsyncTask.IAsyncTaskState state, bool automaticMode)
    {
        // Automatic mode reports one extra step, the preprocessing stage that builds the graph and
        // its border costs.
        if (automaticMode)
        {
            state.IncrementProgressMaxValue(5);
        }
        else
        {
            state.IncrementProgressMaxValue(4);
        }

        state.IndicateProgress(SelneNo.ProgressManagement.EventType.Initialization);

        // In manual mode the graph is not created here, so it must already exist, as it does when
        // this object was loaded from a stream.
        AutoMaskingArgs startingParams = araz();

        eie sw = new eie();
        sw.aswh(ResourceStrings.wgn(37435398));
        // Values are 1 for foreground, 0 for background and -1 for definitely background; -1 is
        // only produced in manual mode.
        Dictionary<long, int> knownPoints = GetKnownPoints(startingParams, automaticMode); // map from scene point index to scene (The type are int, '1' - in the foreground, '0' - in the background, -1 - definitely background)
        if (automaticMode)
        {
            // for the automatic mode we have not any foreground, nor background color hints
            CreateGraph();

            sw.aswh(ResourceStrings.wgn(37435615));
            // With regions, the pixels outside them are fixed to the background and only the
            // regions get brightness-based energies.
            if (startingParams.ObjectsRectangles != null && startingParams.ObjectsRectangles.Length > 0) // if a scene roi is given use it to highlight the scene in the image border reliability line
            {
                DefineBorderCost(knownPoints, startingParams.ObjectsRectangles);
            }
            else // use the whole image
            {
                DefineBorderCost(knownPoints, null);
            }

            state.IndicateProgress(SelneNo.ProgressManagement.EventType.PreProcessing);

            sw.aswh(ResourceStrings.wgn(37435588));
            // Neighbour edges are added only in automatic mode, after the terminal weights,
            // because only then is the graph newly built.
            AddNeighbourEdges();
            state.IndicateProgress(SelneNo.ProgressManagement.EventType.Processing);
        }
        else
        {
            sw.aswh(ResourceStrings.wgn(37435615));
            DefineKnownPointEnergies(knownPoints);
            state.IndicateProgress(SelneNo.ProgressManagement.EventType.Processing);
        }

        sw.aswh(ResourceStrings.wgn(37435629));
        // The flag is true in manual mode, where the graph is reused and only the known points
        // have changed.
        Graph.oah(!automaticMode);

        state.IndicateProgress(SelneNo.ProgressManagement.EventType.RelativeProgress);

        sw.aswh(ResourceStrings.wgn(37435541));
        // Labels are applied after the cut, because ApplyLabels reads the side of each node from
        // the graph.
        wdq(2);
        ApplyLabels();

        state.IndicateProgress(SelneNo.ProgressManagement.EventType.Finalization);
        sw.aswi();
    }

    /// <summary>
    /// Gets the cost of the pixel.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>Cost of the pixel color.</returns>
    protected override double GetPixelCost(int x, int y)
    {
        // The cost is the metric of the pixel colour, on the same scale as WhiteLevel.
        return ColorMetric.ceqi(Color.FromArgb(abck(x, y)));
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (Graph != null)
        {
            Graph.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    ///  Return the necessary n-links weight for an edge between two nodes with intensity I1 and I2 (regional term).
    /// </summary>
    /// <param name="i1">The i1.</param>
    /// <param name="i2">The i2.</param>
    /// <returns>Value of N-link weight between two nodes.</returns>
    private static double GetEdgeWeight(double i1, double i2)
    {
        // Similar brightness gives a strong link and different brightness a weak one: a difference
        // of 0 gives 55, a difference of 10 gives about 23.4, and large differences fall towards
        // 5.
        double diff = i1 - i2;
        return 5.0d + 50.0d * Math.Exp(-(diff * diff / 100.0d));
    }

    /// <summary>
    /// Create the voxel structure.
    /// </summary>
    private void CreateGraph()
    {
        // generate the voxel structure
        int nodeCount = abcg().Width * abcg().Height;
        // The edge count is 2N minus one per row and one per column. For a 4x3 image this is 24 -
        // 3 - 4 = 17, which is one edge per horizontal and per vertical neighbour pair.
        Graph = new el(nodeCount, (2 * nodeCount) - (nodeCount / abcg().Width) - (nodeCount / abcg().Height));
    }

    /// <summary>
    /// Gets the scene indices.
    /// </summary>
    /// <param name="startingParams">The starting parameters.</param>
    /// <param name="automaticMode">Automatic mode.</param>
    /// <returns>Dictionary - object index (0 for first, 1 for the others, -1 for definitely background)</returns>
    private Dictionary<long, int> GetKnownPoints(AutoMaskingArgs startingParams, bool automaticMode)
    {
        Dictionary<long, int> knownObjBkg = new Dictionary<long, int>(); // map from scene point index to scene (The type are int, '1' - in the foreground, '0' - in the background)
        // With no hints at all, the result is empty, and every pixel is then judged only by its
        // brightness.
        if (startingParams.ObjectsPoints == null && startingParams.OrphanedPoints == null)
        {
            return knownObjBkg;
        }

        if (startingParams.ObjectsPoints != null)
        {
            // The first point set is the foreground and every later set is the background. When a
            // point appears in several sets, its first label is kept.
            for (int j = 0; j < Math.Min(startingParams.NumberOfObjects, startingParams.ObjectsPoints.Length); j++)
            {
                int k = 0; // scene number
                if (j > 0)
                {
                    k = 1; // we have only foreground and background, not multiscene today
                }

                Point[] p = startingParams.ObjectsPoints[j];
                if (p != null)
                {
                    foreach (Point t in p)
                    {
                        long key = t.ToLong();
                        if (!knownObjBkg.ContainsKey(key))
                        {
                            knownObjBkg.Add(key, k);
                        }
                    }
                }
            }
        }

        // now go through all pixels that the we know can't be part of any scene we are currently
        // interested in and set them to be background
        if (!automaticMode && startingParams.OrphanedPoints != null)
        {
            for (int i = 0; i < startingParams.OrphanedPoints.Length; i++)
            {
                // Orphaned points overwrite any earlier label, so "definitely background" always
                // wins.
                knownObjBkg[startingParams.OrphanedPoints[i].ToLong()] = -1; // -1 means definitely background
            }
        }

        return knownObjBkg;
    }

    /// <summary>
    /// Defines the average cost of the image borders or of the given regions and the energies of their points.
    /// </summary>
    /// <param name="knownObjBkg">Known points.</param>
    /// <param name="regi">Detected rectangles.</param>
    private void DefineBorderCost(Dictionary<long, int> knownObjBkg, Rectangle[] regi)
    {
        Rectangle r = new Rectangle(Point.Empty, abcg());
        bfk borders = new bfk(r);

        AverageCost = 0;
        int numElements = 0;

        // in automatic mode we have to assume the points on the edges of the image are background

        // process image borders
        if (regi == null)
        {
            int w = abcg().Width;
            // The bottom and top rows are summed in full, so the side columns skip both corners:
            // numElements is 2w + 2(h - 1).
            int h = abcg().Height - 1;

            for (int i = 0; i < w; i++)
            {
                AverageCost += arba(i, 0);
                AverageCost += arba(i, abcg().Height - 1);
                numElements += 2;
            }

            for (int j = 1; j < h; j++)
            {
                AverageCost += arba(0, j);
                AverageCost += arba(abcg().Width - 1, j);
                numElements += 2;
            }

            // average greyscales in borders (identified as the initial bkg color that will be our cost function's center)
            AverageCost /= numElements;

            DefineRegionEnergies(knownObjBkg, borders);
            return;
        }

        bfk regions = new bfk();
        foreach (Rectangle roip in regi)
        {
            // The regions are clipped to the image, so the border set only holds pixels inside the
            // image.
            Rectangle isct = Rectangle.Intersect(roip, r);

            regions.ygg(isct);
            borders.ygh(isct);
        }

        using (ij points = borders.ygf())
        {
            while (points.MoveNext())
            {
                int x = points.__n61232c0f6a9a4b7f8a4ba48e();
                int y = points.__n9519ed9fce73f6c10412af71();
                // Every pixel outside the regions is tied strongly to the background. The tiny
                // opposite weight is not zero.
                Graph.oaf(GetNodeIndex(x, y), 0.5f, 100000f, false);
                AverageCost += arba(x, y);
                numElements++;
            }
        }

        if (numElements == 0)
        {
            // The regions cover the whole image, so the image borders supply the average.
            DefineBorderCost(knownObjBkg, null);
            return;
        }

        // average greyscales in borders (identified as the initial bkg color that will be our cost function's center)
        AverageCost /= numElements;

        DefineRegionEnergies(knownObjBkg, regions);
    }

    private void DefineKnownPointEnergies(Dictionary<long, int> knownObjBkg)
    {
        // now, we trying to assign our region a color
        foreach (KeyValuePair<long, int> p in knownObjBkg)
        {
            // Extract x and y from the 64-bit key.
            int x = (int)(p.Key >> 32);
            // The key stores x in the high 32 bits and y in the low 32 bits, which is the layout
            // GetKnownPoints packs with ToLong.
            int y = (int)(p.Key & 0xffffffff);

            int sink = GetNodeIndex(x, y);

            if (p.Value < 0)
            {
                // definitively background
                DefineUnknownPointEnergy(x, y, true);
            }
            else if (p.Value == 0)
            {
                // we want this pixel to be from background (sink)
                Graph.oaf(GetNodeIndex(x, y), 0.5f /* not zero, because it may cause a trouble */, 100000f, false);
            }
            else
            {
                // we want this pixel to be from foreground (source)
                Graph.oaf(GetNodeIndex(x, y), 100000f, 0.5f /* not zero, because it may cause a trouble */, false);
            }

            // This is called after the terminal weights change, so the reused graph is told that
            // this node is affected.
            Graph.oaj(sink);
        }
    }

    private void AddNeighbourEdges()
    {
        Size S = abcg();

        // The loop visits every pixel and links it to its left and upper neighbours where they
        // exist, which covers every adjacent pair once.
        Rectangle r = new Rectangle(0, 0, S.Width, S.Height);
        bfk dr = new bfk(r);
        using (ij points = dr.ygf())
        {
            while (points.MoveNext())
            {
                int x = points.__n61232c0f6a9a4b7f8a4ba48e();
                int y = points.__n9519ed9fce73f6c10412af71();

                int sourceForward = GetNodeIndex(x, y);
                double startValueForward = arba(x, y);
                if (x > 0)
                {
                    int sourceUp = GetNodeIndex(x - 1, y);
                    double startValueUp = arba(x - 1, y);
                    Graph.oag(sourceForward, sourceUp, (float)GetEdgeWeight(startValueForward, startValueUp));
                }

                if (y > 0)
                {
                    int sourceBack = GetNodeIndex(x, y - 1);
                    double startValueBack = arba(x, y - 1);
                    Graph.oag(sourceForward, sourceBack, (float)GetEdgeWeight(startValueForward, startValueBack));
                }
            }
        }
    }

    /// <summary>
    /// Defines energy of the pixels of the region.
    /// </summary>
    /// <param name="knownObjBkg">Known points dictionary.</param>
    /// <param name="dataRect">Rectangle to be processed.</param>
    private void DefineRegionEnergies(Dictionary<long, int> knownObjBkg, bfk dataRect)
    {
        using (ij points = dataRect.ygf())
        {
            while (points.MoveNext())
            {
                Point p = points.Current;
                long key = p.ToLong();

                int x = (int)(key >> 32);
                int y = (int)(key & 0xffffffff);

                int sink;
                // A value of -1 is treated like an unknown point, so it gets brightness-based
                // energies.
                if (knownObjBkg.TryGetValue(key, out sink) && sink >= 0)
                {
                    if (sink == 0)
                    {
                        // we know this point belongs to the background
                        Graph.oaf(GetNodeIndex(x, y), 0.5f, 100000f, false);
                    }
                    else
                    {
                        // this point is not background? ok, fill it manually!
                        Graph.oaf(GetNodeIndex(x, y), 100000f, 0.5f, false);
                    }
                }
                else
                {
                    DefineUnknownPointEnergy(x, y, false);
                }
            }
        }
    }

    /// <summary>
    /// Evaluate the energies of the pixels that have not been assigned to objects or background yet.
    /// Each unknown pixel receives a background likelihood and a foreground likelihood.
    /// </summary>
    /// <param name="x">X coordinate.</param>
    /// <param name="y">Y coordinate.</param>
    /// <param name="definitelyBackground">If true - this point definitely background</param>
    private void DefineUnknownPointEnergy(int x, int y, bool definitelyBackground)
    {
        // relx is the distance from the border average as a share of white. When relx is 0, -Log
        // gives infinity, and when relx is 1, the background term becomes infinity.
        double relx = Math.Abs(arba(x, y) - AverageCost) / WhiteLevel;

        // The constant priors are 0.8 for the object and 0.2 for the background. A pixel far from
        // the border brightness therefore gets a low object cost.
        float toSourceWeight = (float)(-Math.Log(relx) - Math.Log(0.800000011920929)); // edge to object
        float toSinkWeight = (float)(-Math.Log(1.0 - relx) - Math.Log(0.19999998807907104)); // edge to background

        // The two weights are passed in swapped order, matching the argument order used for known
        // points (first weight high means foreground).
        Graph.oaf(GetNodeIndex(x, y), toSinkWeight, toSourceWeight, definitelyBackground);
    }

    private int GetNodeIndex(int x, int y)
    {
        // Nodes are stored row by row; for example, (2, 1) in an image of width 4 is node 6.
        Size originalSize = abcg();
        // calculate the pixel index corresponding to the coordinates (x,y)
        return x + (y * originalSize.Width);
    }

    private void ApplyLabels()
    {
        bfk dataRect = new bfk(new Rectangle(Point.Empty, abcg()));

        using (ij points = dataRect.ygf())
        {
            while (points.MoveNext())
            {
                int x = points.__n61232c0f6a9a4b7f8a4ba48e();
                int y = points.__n9519ed9fce73f6c10412af71();
                int i = GetNodeIndex(x, y);

                // Any label other than Foreground becomes mask value 0.
                if (Graph.oai(i) != el.em.Foreground)
                {
                    wdv(x, y, 0);
                }
                else
                {
                    wdv(x, y, 1);
                }
            }
        }
    }
}
