/*
 * Segments the image by watershed flooding, then maps the resulting regions onto marked objects.
 * ComputeWeight gives each pixel the largest luminance difference to its four neighbours and
 * widens the minWeight/maxWeight range, which the main method splits into 50 flooding steps. At
 * each level, pixels at or below the level first grow the existing regions in breadth-first
 * distance order, and pixels still unreached then start new regions. A region that contains an
 * object point takes that object, the rest go to the object that arvs scores cheapest, and every
 * pixel is finally written through axku with its object index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Masking.Options;
using SelneNo.ProgressManagement;

internal sealed partial class WatershedMasker : AutoMaskingFilter
{
    /// <summary>
    /// Both start inverted so that the first ComputeWeight call sets them; if no weight is ever
    /// computed, minWeight stays above maxWeight and the flood loop does not run.
    /// </summary>
    private double minWeight = double.MaxValue;

    private double maxWeight = double.MinValue;

    public WatershedMasker(RasterImage image, MaskingOptions options) : base(image, options, true)
    {
        minWeight = double.MaxValue;
        maxWeight = double.MinValue;
    }

    /// <summary>
    /// Always throws NotSupportedException.
    /// </summary>
    public override void WriteTypeName(System.IO.BinaryWriter writer)
    {
        throw new NotSupportedException(StringDecoder.DecodeString(312911988));
    }

    /// <summary>
    /// Reserves two progress units and reports one at the start and one at the end. Nodes are
    /// scanned in list order, and each scan stops at the first node heavier than the level and
    /// resumes there next time, so the flood relies on arvm() listing nodes by ascending weight.
    /// </summary>
    public override void __ncde202f9ef21f9d6f31775b1(IAsyncTaskState state, bool flag)
    {
        state.IncrementProgressMaxValue(2);
        state.IndicateProgress(EventType.RelativeProgress);
        AutoMaskingArgs args = GetAutoMaskingArgs();
        IList<PixelNode> nodes = arvm();
        // Example: weights from 0 to 100 give a step of 2 and the levels 0, 2, …, 100. A flat
        // image gives a step of 0, and the break after one pass stops an endless loop.
        double step = (maxWeight - minWeight) / 50d;
        double level;
        PixelQueue queue = new PixelQueue();
        List<PixelNode> regionSeeds = new List<PixelNode>();
        int objectCount;
        Dictionary<Point, int> objectPoints = BuildObjectPointMap(args, out objectCount);
        Dictionary<int, int> regionToObject = new Dictionary<int, int>();
        int regionCounter = 0;
        // borderIndex and seedIndex are separate cursors because both passes walk the same nodes
        // up to each level.
        int borderIndex = 0;
        int seedIndex = 0;
        level = minWeight;
        while (level <= maxWeight)
        {
            // Existing regions grow before new ones are created, so a pixel reachable from a
            // region joins it instead of seeding a region of its own.
            EnqueueBorderPixels(level, nodes, queue, ref borderIndex);
            foreach (PixelNode labeled in PropagateLabels(queue))
            {
                AssignObjectLabel(labeled, objectPoints, regionToObject);
            }

            foreach (PixelNode created in CreateRegions(level, nodes, regionSeeds, queue, ref seedIndex,
                         ref regionCounter))
            {
                AssignObjectLabel(created, objectPoints, regionToObject);
            }

            level += step;
            if (step == 0d)
            {
                break;
            }
        }

        Dictionary<int, int> regionMap = AssignRegionsToObjects(regionSeeds, objectCount, regionToObject);
        axkp(objectCount);
        foreach (PixelNode node in nodes)
        {
            // Pixels with label 0, and regions left without an object, fall back to object 0.
            if (regionMap.ContainsKey(node.cynb()))
            {
                axku(node.cymx(), node.cymz(), regionMap[node.cynb()]);
            }
            else
            {
                axku(node.cymx(), node.cymz(), 0);
            }
        }

        state.IndicateProgress(EventType.RelativeProgress);
        ArrayUtils.DisposeIfDisposable<PixelNode>(nodes);
    }

    /// <summary>
    /// Example: a pixel of luminance 100 with neighbours at 90, 130 and 105 gets 30. Edge pixels
    /// simply have fewer neighbours to compare.
    /// </summary>
    protected override double ComputeWeight(int x, int y)
    {
        double maxDifference;
        double luminance = MaskingHelper2.GetLuminance(Color.FromArgb(cgja(x, y)));
        maxDifference = 0d;
        if (x > 0)
        {
            double left = System.Math.Abs(luminance - MaskingHelper2.GetLuminance(Color.FromArgb(cgja(x - 1, y))));
            if (left > maxDifference)
            {
                maxDifference = left;
            }
        }

        if (x < cgiw().Width - 1)
        {
            double right = System.Math.Abs(luminance - MaskingHelper2.GetLuminance(Color.FromArgb(cgja(x + 1, y))));
            if (right > maxDifference)
            {
                maxDifference = right;
            }
        }

        if (y > 0)
        {
            double top = System.Math.Abs(luminance - MaskingHelper2.GetLuminance(Color.FromArgb(cgja(x, y - 1))));
            if (top > maxDifference)
            {
                maxDifference = top;
            }
        }

        if (y < cgiw().Height - 1)
        {
            double bottom = System.Math.Abs(luminance - MaskingHelper2.GetLuminance(Color.FromArgb(cgja(x, y + 1))));
            if (bottom > maxDifference)
            {
                maxDifference = bottom;
            }
        }

        // Each call widens the range that the main method floods over.
        if (minWeight > maxDifference)
        {
            minWeight = maxDifference;
        }

        if (maxWeight < maxDifference)
        {
            maxWeight = maxDifference;
        }

        return maxDifference;
    }

    /// <summary>
    /// Only the first object point met inside a region decides its object; later points in the same
    /// region are ignored, even when they belong to another object.
    /// </summary>
    private void AssignObjectLabel(PixelNode node,
        Dictionary<Point, int> objectPoints, Dictionary<int, int> regionToObject)
    {
        int x = node.cymx();
        var y = node.cymz();
        Point point = new Point(x, y);
        if (objectPoints.ContainsKey(point))
        {
            if (!regionToObject.ContainsKey(node.cynb()))
            {
                regionToObject.Add(node.cynb(), objectPoints[point]);
            }
        }
    }

    /// <summary>
    /// Pixels up to level whose label is 0 or below are marked -2 (not yet reached). Any such pixel
    /// that touches a neighbour with a label of 0 or more gets distance 1 and is queued as the
    /// flood's starting front.
    /// </summary>
    private void EnqueueBorderPixels(double level, IList<PixelNode> nodes,
        PixelQueue queue, ref int startIndex)
    {
        for (int index = startIndex;
            index < nodes.Count;
            index++)
        {
            PixelNode node = nodes[index];
            if (GetWeight(node.cymx(), node.cymz()) > level)
            {
                startIndex = index;
                return;
            }

            if (node.cynb() <= 0)
            {
                node.cync(-2);
            }

            foreach (PixelNode neighbor in node.cynf())
            {
                if (neighbor.cynb() >= 0)
                {
                    node.cyne(1);
                    queue.Enqueue(node);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Breadth-first flood in distance layers: a dequeued node with label -3 ends the current layer
    /// and bumps distance, and the loop ends when that happens on an otherwise empty queue. Returns
    /// the nodes that took a positive label, so that their object can be looked up.
    /// </summary>
    private List<PixelNode> PropagateLabels(PixelQueue queue)
    {
        List<PixelNode> labeled = new List<PixelNode>();
        int distance;
        PixelNode current;
        distance = 1;
        queue.EnqueueSentinel();
        while (true)
        {
            current = queue.Dequeue();
            if (current.cynb() == -3)
            {
                if (queue.IsEmpty())
                {
                    break;
                }

                queue.EnqueueSentinel();
                distance++;
                current = queue.Dequeue();
            }

            foreach (PixelNode neighbor in current.cynf())
            {
                // A neighbour that is already labelled and no farther out than this layer decides
                // a still unreached node: the first such neighbour in cynf() order either copies
                // its positive label or turns the node to 0.
                if (neighbor.cynd() <= distance && neighbor.cynb() >= 0)
                {
                    if (neighbor.cynb() > 0)
                    {
                        if (current.cynb() == -2)
                        {
                            current.cync(neighbor.cynb());
                            labeled.Add(current);
                        }
                    }
                    else
                    {
                        if (current.cynb() == -2)
                        {
                            current.cync(0);
                        }
                    }
                }
                else
                {
                    // Unreached neighbours not yet queued (distance 0) join the next layer.
                    if (neighbor.cynb() == -2 && neighbor.cynd() == 0)
                    {
                        neighbor.cyne(distance + 1);
                        queue.Enqueue(neighbor);
                    }
                }
            }
        }

        return labeled;
    }

    /// <summary>
    /// Every pixel up to level has its distance reset to 0. Each pixel still at -2 after flooding
    /// seeds region regionCounter + 1, and a flood fill gives that label to all -2 pixels connected
    /// to it, so labels start at 1 and each seed is recorded in regionSeeds.
    /// </summary>
    private List<PixelNode> CreateRegions(double level,
        IList<PixelNode> nodes,
        List<PixelNode> regionSeeds, PixelQueue queue,
        ref int startIndex, ref int regionCounter)
    {
        PixelNode node;
        int index;
        List<PixelNode> created = new List<PixelNode>();
        for (index = startIndex; index < nodes.Count; index++)
        {
            node = nodes[index];
            if (GetWeight(node.cymx(), node.cymz()) > level)
            {
                startIndex = index;
                break;
            }

            node.cyne(0);
            if (node.cynb() == -2)
            {
                regionCounter = regionCounter + 1;
                node.cync(regionCounter);
                created.Add(node);
                queue.Enqueue(node);
                regionSeeds.Add(node);
                while (!queue.IsEmpty())
                {
                    foreach (PixelNode neighbor in queue.Dequeue().cynf())
                    {
                        if (neighbor.cynb() == -2)
                        {
                            neighbor.cync(regionCounter);
                            created.Add(neighbor);
                            queue.Enqueue(neighbor);
                        }
                    }
                }
            }
        }

        return created;
    }

    /// <summary>
    /// A null ObjectsPoints means no objects. Otherwise only min(NumberOfObjects,
    /// ObjectsPoints.Length) arrays are read, null arrays are skipped, and a point listed twice
    /// keeps its first object.
    /// </summary>
    private Dictionary<Point, int> BuildObjectPointMap(AutoMaskingArgs args, out int objectCount)
    {
        int objectIndex;
        Dictionary<Point, int> map = new Dictionary<Point, int>();
        if (args.ObjectsPoints == null)
        {
            objectCount = 0;
            return map;
        }

        objectCount = Math.Min(args.NumberOfObjects, args.ObjectsPoints.Length);
        for (objectIndex = 0; objectIndex < objectCount; objectIndex++)
        {
            Point[] points = args.ObjectsPoints[objectIndex];
            if (points != null)
            {
                foreach (Point point in points)
                {
                    if (!map.ContainsKey(point))
                    {
                        map.Add(point, objectIndex);
                    }
                }
            }
        }

        return map;
    }

    /// <summary>
    /// Splits the seeds into regions that already hold an object and the rest. Each remaining
    /// region goes to the object whose known regions arvs scores lowest, with ties keeping the
    /// lower index, and the result maps region label to object index. With objectCount 0 nothing is
    /// assigned and the result is empty.
    /// </summary>
    private Dictionary<int, int> AssignRegionsToObjects(List<PixelNode> regionSeeds,
        int objectCount, Dictionary<int, int> regionToObject)
    {
        int objectIndex;
        List<PixelNode>[] knownRegions = new
            List<PixelNode>
            [objectCount];
        int index;
        List<PixelNode>[] assignedRegions = new
            List<PixelNode>
            [objectCount];
        for (index = 0; index < assignedRegions.Length; index++)
        {
            knownRegions[index] = new List<PixelNode>();
            assignedRegions[index] = new List<PixelNode>();
        }

        List<PixelNode> unknownRegions = new
            List<PixelNode>();
        foreach (PixelNode seed in regionSeeds)
        {
            if (regionToObject.ContainsKey(seed.cynb()))
            {
                knownRegions[regionToObject[seed.cynb()]].Add(seed);
            }
            else
            {
                unknownRegions.Add(seed);
            }
        }

        foreach (PixelNode seed in unknownRegions)
        {
            double bestCost = double.MaxValue;
            int bestObject = 0;
            for (objectIndex = 0;
                objectIndex < knownRegions.Length;
                objectIndex++)
            {
                double cost = arvs(knownRegions[objectIndex], seed);
                if (bestCost > cost)
                {
                    bestCost = cost;
                    bestObject = objectIndex;
                }
            }

            if (assignedRegions.Length > 0)
            {
                assignedRegions[bestObject].Add(seed);
            }
        }

        {
            // Each seed carries its own region label, so Add never sees a duplicate.
            Dictionary<int, int> result = new Dictionary<int, int>();
            for (objectIndex = 0;
                objectIndex < knownRegions.Length;
                objectIndex++)
            {
                foreach (PixelNode assigned in assignedRegions[objectIndex])
                {
                    result.Add(assigned.cynb(), objectIndex);
                }

                foreach (PixelNode known in knownRegions[objectIndex])
                {
                    result.Add(known.cynb(), objectIndex);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Sum of the Euclidean pixel distance and the Euclidean RGB distance. Example: pixels at (0,0)
    /// and (3,4) of equal colour give 5, while black next to pure red one pixel away gives 255 + 1
    /// = 256.
    /// </summary>
    private double ComputeDistance(PixelNode first,
        PixelNode second)
    {
        int dy;
        int deltaX = first.cymx() - second.cymx();
        int deltaY = first.cymz() - second.cymz();
        double spatialDistance;
        double result;
        dy = deltaY;
        double distance = Math.Sqrt(deltaX * deltaX + dy * dy);
        spatialDistance = distance;
        Color color;
        color = Color.FromArgb(cgja(first.cymx(), first.cymz()));
        int deltaRed = color.R - Color.FromArgb(cgja(second.cymx(), second.cymz())).R;
        int deltaGreen = color.G - Color.FromArgb(cgja(second.cymx(), second.cymz())).G;
        int deltaBlue = color.B - Color.FromArgb(cgja(second.cymx(), second.cymz())).B;
        result = Math.Sqrt(deltaRed * deltaRed + deltaGreen * deltaGreen + deltaBlue * deltaBlue) + spatialDistance;
        return result;
    }

    private sealed class PixelQueue : Queue<PixelNode>
    {
        public bool IsEmpty()
        {
            return Count == 0;
        }

        /// <summary>
        /// PropagateLabels uses these extra nodes to mark the end of each distance layer.
        /// </summary>
        public void EnqueueSentinel()
        {
            Enqueue(new PixelNode());
        }
    }

    private sealed partial class CostEvaluator
    {
        /// <summary>
        /// The cost of node against the stored reference arvx, computed through ComputeDistance of
        /// the owner arvw.
        /// </summary>
        internal double Evaluate(PixelNode node)
        {
            WatershedMasker owner = arvw;
            PixelNode reference = arvx;
            PixelNode candidate = node;
            double cost = owner.ComputeDistance(reference, candidate);
            return cost;
        }
    }

    private sealed partial class CostComparer : IComparer
    {
        public CostComparer(WatershedMasker owner)
        {
            arvz = owner;
            arwa = Comparer<double>.Default;
        }

        /// <summary>
        /// Orders nodes by ascending weight; non-null arguments that are not PixelNode make the
        /// casts throw InvalidCastException.
        /// </summary>
        public int Compare(object a, object b)
        {
            PixelNode first =
                (PixelNode)a;
            PixelNode second =
                (PixelNode)b;
            return arwa.Compare(arvz.GetWeight(first.cymx(), first.cymz()), arvz.GetWeight(second.cymx(), second.cymz()));
        }
    }
}
