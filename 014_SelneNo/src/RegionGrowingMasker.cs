using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Masking.Options;
using SelneNo.ProgressManagement;

/// <summary>
/// Masks the image by growing the regions of equal gradient from the seed points.
/// </summary>
internal sealed partial class RegionGrowingMasker : MaskingAlgorithmBase
{
    /// <summary>
    /// The minimal gradient value.
    /// </summary>
    private double minCost;

    /// <summary>
    /// The maximal gradient value.
    /// </summary>
    private double maxCost;

    /// <summary>
    /// Initializes a new instance of the <see cref="RegionGrowingMasker" /> class.
    /// </summary>
    /// <param name="image">The image instance</param>
    /// <param name="options">Masking options</param>
    public RegionGrowingMasker(RasterImage image, MaskingOptions options)
        : base(image, options, true)
    {
        // These bounds are widened by each GetDefaultValue call, so they are only valid once every
        // stored value has been computed.
        this.minCost = double.MaxValue;
        this.maxCost = double.MinValue;
    }

    /// <summary>
    /// Saving the state is not supported.
    /// </summary>
    /// <param name="writer">The binary writer.</param>
    /// <exception cref="System.NotSupportedException">Always thrown.</exception>
    public override void WriteTypeName(BinaryWriter writer)
    {
        throw new NotSupportedException(StringTable.GetString(1522791391));
    }

    /// <summary>
    /// Executes the masking.
    /// </summary>
    /// <param name="taskState">The task state.</param>
    /// <param name="background">Not used.</param>
    public override void ExecuteMasking(IAsyncTaskState taskState, bool background)
    {
        taskState.IncrementProgressMaxValue(2);
        taskState.IndicateProgress(EventType.RelativeProgress);
        AutoMaskingArgs args = this.GetAutoMaskingArgs();
        // Points are visited in ascending gradient order, so each level only needs to move forward
        // from the last index.
        IList<IntervalNode> points = this.CreateSortedPoints();
        // The gradient range is walked in 50 equal levels; a flat image would give a step of zero
        // and never end the loop, so it is replaced by 1.
        double step = (this.maxCost - this.minCost) / 50d;
        if (step <= 0d)
        {
            step = 1d;
        }

        var queue = new PixelQueue();
        var components = new List<IntervalNode>();
        int objectCount;
        int componentCounter = 0;
        int activeIndex = 0;
        int componentIndex = 0;
        Dictionary<Point, int> seedPoints = this.CollectSeedPoints(args, out objectCount);
        var componentLabels = new Dictionary<int, int>();
        double level = this.minCost;
        while (level <= this.maxCost)
        {
            // At each level, labels first spread from the existing components, and only points
            // still unreached then start new components.
            this.ActivateLevel(level, points, queue, ref activeIndex);
            foreach (IntervalNode point in this.PropagateLabels(queue))
            {
                this.AssignSeedLabel(point, seedPoints, componentLabels);
            }

            foreach (IntervalNode point in this.CreateNewComponents(level, points, components, queue, ref componentIndex, ref componentCounter))
            {
                this.AssignSeedLabel(point, seedPoints, componentLabels);
            }

            level += step;
        }

        // Every component is given an object index, with the unseeded ones taking the nearest
        // seeded object.
        Dictionary<int, int> assignments = this.AssignComponents(components, objectCount, componentLabels);
        this.SetLevel(objectCount);
        foreach (IntervalNode point in points)
        {
            // Points whose component has no assignment are written as level 0.
            if (assignments.ContainsKey(point.GetStatus()))
            {
                this.SetMaskValue(point.GetStart(), point.GetEnd(), assignments[point.GetStatus()]);
            }
            else
            {
                this.SetMaskValue(point.GetStart(), point.GetEnd(), 0);
            }
        }

        taskState.IndicateProgress(EventType.RelativeProgress);
        ArrayCopier.DisposeIfPossible<IntervalNode>(points);
    }

    /// <summary>
    /// Gets the largest luminance difference to the neighbouring pixels.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <returns>The pixel gradient.</returns>
    protected override double GetDefaultValue(int x, int y)
    {
        double luminance = MaskingHelper.GetLuminance(Color.FromArgb(this.GetPixelValue(x, y)));
        double gradient = 0d;
        // Image-edge pixels compare only with the neighbours that exist, so a 1 by 1 image has a
        // gradient of 0.
        if (x > 0)
        {
            double left = Math.Abs(luminance - MaskingHelper.GetLuminance(Color.FromArgb(this.GetPixelValue(x - 1, y))));
            if (left > gradient)
            {
                gradient = left;
            }
        }

        if (x < this.GetBoundsSize().Width - 1)
        {
            double right = Math.Abs(luminance - MaskingHelper.GetLuminance(Color.FromArgb(this.GetPixelValue(x + 1, y))));
            if (right > gradient)
            {
                gradient = right;
            }
        }

        if (y > 0)
        {
            double top = Math.Abs(luminance - MaskingHelper.GetLuminance(Color.FromArgb(this.GetPixelValue(x, y - 1))));
            if (top > gradient)
            {
                gradient = top;
            }
        }

        if (y < this.GetBoundsSize().Height - 1)
        {
            double bottom = Math.Abs(luminance - MaskingHelper.GetLuminance(Color.FromArgb(this.GetPixelValue(x, y + 1))));
            if (bottom > gradient)
            {
                gradient = bottom;
            }
        }

        // Tracking the range here is a side effect that ExecuteMasking relies on to choose its
        // levels.
        if (this.minCost > gradient)
        {
            this.minCost = gradient;
        }

        if (this.maxCost < gradient)
        {
            this.maxCost = gradient;
        }

        return gradient;
    }

    /// <summary>
    /// Links the component of the point to the object of its seed.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <param name="seedPoints">The seed points.</param>
    /// <param name="componentLabels">The object index by component.</param>
    private void AssignSeedLabel(IntervalNode point, Dictionary<Point, int> seedPoints, Dictionary<int, int> componentLabels)
    {
        var position = new Point(point.GetStart(), point.GetEnd());
        // The first seed reached by a component fixes its object; later seeds in the same
        // component are ignored.
        if (seedPoints.ContainsKey(position) && !componentLabels.ContainsKey(point.GetStatus()))
        {
            componentLabels.Add(point.GetStatus(), seedPoints[position]);
        }
    }

    /// <summary>
    /// Activates the points up to the level and queues those next to a labelled point.
    /// </summary>
    /// <param name="level">The current level.</param>
    /// <param name="points">The sorted points.</param>
    /// <param name="queue">The queue.</param>
    /// <param name="index">The index of the first point not yet activated.</param>
    private void ActivateLevel(double level, IList<IntervalNode> points, PixelQueue queue, ref int index)
    {
        for (int i = index; i < points.Count; i++)
        {
            IntervalNode point = points[i];
            // The point list is sorted by gradient, so the first value above the level ends the
            // pass and is kept as the resume index. When the loop runs off the end, index is left
            // unchanged and the same points are visited again at every later level.
            if (this.GetStoredValue(point.GetStart(), point.GetEnd()) > level)
            {
                index = i;
                return;
            }

            // Status -2 marks a point as active but not yet labelled; positive statuses are
            // component numbers and are kept.
            if (point.GetStatus() <= 0)
            {
                point.SetStatus(-2);
            }

            foreach (IntervalNode neighbor in point.GetChildren())
            {
                // Only points next to an already labelled point are queued, with distance mark 1.
                if (neighbor.GetStatus() >= 0)
                {
                    point.SetMark(1);
                    queue.Enqueue(point);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Spreads the labels of the existing components over the queued points.
    /// </summary>
    /// <param name="queue">The queue.</param>
    /// <returns>The newly labelled points.</returns>
    private List<IntervalNode> PropagateLabels(PixelQueue queue)
    {
        var result = new List<IntervalNode>();
        int distance = 1;
        // The sentinel has status -3 and divides the queue by distance, so labels spread breadth
        // first, one ring per pass.
        queue.EnqueueSentinel();
        while (true)
        {
            IntervalNode point = queue.Dequeue();
            if (point.GetStatus() == -3)
            {
                // A sentinel at the head of an empty queue means no point is left at any distance.
                if (queue.IsEmpty())
                {
                    break;
                }

                queue.EnqueueSentinel();
                distance++;
                point = queue.Dequeue();
            }

            foreach (IntervalNode neighbor in point.GetChildren())
            {
                // A neighbour whose mark is not past the current distance and whose status is 0 or
                // more has already been settled and can pass its label on; a status of 0 only
                // leaves the point unlabelled.
                if (neighbor.GetMark() <= distance && neighbor.GetStatus() >= 0)
                {
                    if (neighbor.GetStatus() > 0)
                    {
                        if (point.GetStatus() == -2)
                        {
                            point.SetStatus(neighbor.GetStatus());
                            result.Add(point);
                        }
                    }
                    else if (point.GetStatus() == -2)
                    {
                        point.SetStatus(0);
                    }
                }
                else if (neighbor.GetStatus() == -2 && neighbor.GetMark() == 0)
                {
                    neighbor.SetMark(distance + 1);
                    queue.Enqueue(neighbor);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Creates the new components from the points left unlabelled at the level.
    /// </summary>
    /// <param name="level">The current level.</param>
    /// <param name="points">The sorted points.</param>
    /// <param name="components">The first points of the components.</param>
    /// <param name="queue">The queue.</param>
    /// <param name="index">The index of the first point not yet processed.</param>
    /// <param name="counter">The component counter.</param>
    /// <returns>The newly labelled points.</returns>
    private List<IntervalNode> CreateNewComponents(
        double level,
        IList<IntervalNode> points,
        List<IntervalNode> components,
        PixelQueue queue,
        ref int index,
        ref int counter)
    {
        var result = new List<IntervalNode>();
        for (int i = index; i < points.Count; i++)
        {
            IntervalNode point = points[i];
            if (this.GetStoredValue(point.GetStart(), point.GetEnd()) > level)
            {
                index = i;
                break;
            }

            // Marks are reset so the next level's propagation starts clean.
            point.SetMark(0);
            if (point.GetStatus() == -2)
            {
                // Each active point not reached by propagation seeds a new component, and a flood
                // fill gives that number to all active points joined to it.
                counter++;
                point.SetStatus(counter);
                result.Add(point);
                queue.Enqueue(point);
                components.Add(point);
                while (!queue.IsEmpty())
                {
                    foreach (IntervalNode neighbor in queue.Dequeue().GetChildren())
                    {
                        if (neighbor.GetStatus() == -2)
                        {
                            neighbor.SetStatus(counter);
                            result.Add(neighbor);
                            queue.Enqueue(neighbor);
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Collects the object index of each seed point.
    /// </summary>
    /// <param name="args">The masking arguments.</param>
    /// <param name="objectCount">The number of objects.</param>
    /// <returns>The object index by point.</returns>
    private Dictionary<Point, int> CollectSeedPoints(AutoMaskingArgs args, out int objectCount)
    {
        var seedPoints = new Dictionary<Point, int>();
        if (args.ObjectsPoints == null)
        {
            objectCount = 0;
            return seedPoints;
        }

        // Objects are indexed by the position of their point group; a point in several groups
        // keeps the first group's index.
        objectCount = Math.Min(args.NumberOfObjects, args.ObjectsPoints.Length);
        for (int i = 0; i < objectCount; i++)
        {
            Point[] points = args.ObjectsPoints[i];
            if (points != null)
            {
                foreach (Point point in points)
                {
                    if (!seedPoints.ContainsKey(point))
                    {
                        seedPoints.Add(point, i);
                    }
                }
            }
        }

        return seedPoints;
    }

    /// <summary>
    /// Assigns each component to an object, the unseeded ones to the nearest object.
    /// </summary>
    /// <param name="components">The first points of the components.</param>
    /// <param name="objectCount">The number of objects.</param>
    /// <param name="componentLabels">The object index by seeded component.</param>
    /// <returns>The object index by component.</returns>
    private Dictionary<int, int> AssignComponents(List<IntervalNode> components, int objectCount, Dictionary<int, int> componentLabels)
    {
        // With zero objects the arrays are empty and an unseeded component is left without an
        // object.
        var seeded = new List<IntervalNode>[objectCount];
        var assigned = new List<IntervalNode>[objectCount];
        for (int i = 0; i < assigned.Length; i++)
        {
            seeded[i] = new List<IntervalNode>();
            assigned[i] = new List<IntervalNode>();
        }

        var unlabeled = new List<IntervalNode>();
        foreach (IntervalNode component in components)
        {
            if (componentLabels.ContainsKey(component.GetStatus()))
            {
                seeded[componentLabels[component.GetStatus()]].Add(component);
            }
            else
            {
                unlabeled.Add(component);
            }
        }

        foreach (IntervalNode component in unlabeled)
        {
            double minDistance = double.MaxValue;
            int nearest = 0;
            // On equal distances the lower object index wins, because only a strictly smaller
            // distance replaces the best.
            for (int i = 0; i < seeded.Length; i++)
            {
                double distance = this.GetDistanceToGroup(seeded[i], component);
                if (minDistance > distance)
                {
                    minDistance = distance;
                    nearest = i;
                }
            }

            if (assigned.Length > 0)
            {
                assigned[nearest].Add(component);
            }
        }

        var result = new Dictionary<int, int>();
        for (int i = 0; i < seeded.Length; i++)
        {
            foreach (IntervalNode component in assigned[i])
            {
                result.Add(component.GetStatus(), i);
            }

            foreach (IntervalNode component in seeded[i])
            {
                result.Add(component.GetStatus(), i);
            }
        }

        return result;
    }

    /// <summary>
    /// Computes the color and spatial distance between two points.
    /// </summary>
    /// <param name="first">The first point.</param>
    /// <param name="second">The second point.</param>
    /// <returns>The distance.</returns>
    private double ComputeDistance(IntervalNode first, IntervalNode second)
    {
        int dx = first.GetStart() - second.GetStart();
        int dy = first.GetEnd() - second.GetEnd();
        // Pixel distance and RGB distance are added with equal weight, so a shift of 3 pixels
        // counts as much as a color difference of 3.
        double spatialDistance = Math.Sqrt((double)(dx * dx + dy * dy));
        Color firstColor = Color.FromArgb(this.GetPixelValue(first.GetStart(), first.GetEnd()));
        Color secondColor = Color.FromArgb(this.GetPixelValue(second.GetStart(), second.GetEnd()));
        int dr = firstColor.R - secondColor.R;
        int dg = firstColor.G - secondColor.G;
        int db = firstColor.B - secondColor.B;
        return Math.Sqrt((double)(dr * dr + dg * dg + db * db)) + spatialDistance;
    }

    /// <summary>
    /// The queue of points with a level sentinel.
    /// </summary>
    private sealed class PixelQueue : Queue<IntervalNode>
    {
        public PixelQueue()
        {
        }

        /// <summary>
        /// Determines whether the queue is empty.
        /// </summary>
        /// <returns><c>true</c> if the queue is empty.</returns>
        public bool IsEmpty()
        {
            return this.Count == 0;
        }

        /// <summary>
        /// Enqueues the level sentinel.
        /// </summary>
        public void EnqueueSentinel()
        {
            // A new empty node serves as the sentinel; the propagation loop recognises it by its
            // status of -3.
            this.Enqueue(new IntervalNode());
        }
    }

    /// <summary>
    /// Computes the distance from a fixed point.
    /// </summary>
    private sealed class ColorDistanceFunction
    {
        /// <summary>
        /// The masker.
        /// </summary>
        internal RegionGrowingMasker owner;

        /// <summary>
        /// The fixed point.
        /// </summary>
        internal IntervalNode origin;

        public ColorDistanceFunction()
        {
        }

        internal double ComputeDistanceTo(IntervalNode point)
        {
            return this.owner.ComputeDistance(this.origin, point);
        }
    }

    /// <summary>
    /// Compares the points by their gradient.
    /// </summary>
    private sealed class GradientComparer : IComparer
    {
        /// <summary>
        /// The masker.
        /// </summary>
        private readonly RegionGrowingMasker owner;

        /// <summary>
        /// The value comparer.
        /// </summary>
        private readonly Comparer<double> doubleComparer;

        public GradientComparer(RegionGrowingMasker owner)
        {
            this.owner = owner;
            this.doubleComparer = Comparer<double>.Default;
        }

        public int Compare(object x, object y)
        {
            var first = (IntervalNode)x;
            var second = (IntervalNode)y;
            // Points are ordered by their stored gradient.
            return this.doubleComparer.Compare(
                this.owner.GetStoredValue(first.GetStart(), first.GetEnd()),
                this.owner.GetStoredValue(second.GetStart(), second.GetEnd()));
        }
    }
}
