/*
 * Holds the Graph Cut options for automatic masking and merges automatically prepared strokes with
 * the caller's own arguments. MergeArgs is the entry point: when CalculateDefaultStrokes is set it
 * first runs PrepareDefaultStrokes, which clears the default rectangles, scans AssumedObjects,
 * picks the objects area and passes this instance to AutoMaskingHelper.ApplyAutoMask. MergeArgs
 * then pools the default strokes with the points from a caller-supplied AutoMaskingArgs into a
 * two-entry point array, background first. It then replaces Args with the merged object, so Args
 * must be set before the call.
 */
using System.Collections.Generic;

namespace SelneNo.Masking.Options
{
    /// <summary>
    /// Provides options for Graph Cut separation algorithm without foreground user strokes.
    /// </summary>
    public class AutoMaskingGraphCutOptions : GraphCutMaskingOptions
    {
        private Point[] defaultForegroundStrokes;
        private Point[] defaultBackgroundStrokes;
        private Rectangle[] defaultObjectsRectangles;
        /// <summary>
        /// May stay null until AnalyzeAssumedObjects swaps in an empty list and stores it back
        /// through the property.
        /// </summary>
        private List<AssumedObjectData> assumedObjects;
        private bool calculateDefaultStrokes;
        private ProgressEventHandler precalculationProgressEventHandler;
        private Rectangle objectsArea;
        /// <summary>
        /// Set to true only when an assumed object has type Human. Nothing in this class sets it
        /// back to false, so after one such run it stays true for later preparations.
        /// </summary>
        private bool containsBackgroundObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoMaskingGraphCutOptions"/> class.
        /// </summary>
        public AutoMaskingGraphCutOptions()
        {
            // Graph Cut is the only method these options configure, so it is fixed here rather
            // than left to the caller.
            this.Method = SegmentationMethod.GraphCut;
        }

        /// <summary>
        /// Gets the default foreground strokes.
        /// </summary>
        /// <value>
        /// The default foreground strokes.
        /// </value>
        public Point[] DefaultForegroundStrokes
        {
            get { return this.defaultForegroundStrokes; }
        }

        internal void SetDefaultForegroundStrokes(Point[] value)
        {
            this.defaultForegroundStrokes = value;
        }
        /// <summary>
        /// Gets the default background strokes.
        /// </summary>
        /// <value>
        /// The default background strokes.
        /// </value>
        public Point[] DefaultBackgroundStrokes
        {
            get { return this.defaultBackgroundStrokes; }
        }

        internal void SetDefaultBackgroundStrokes(Point[] value)
        {
            this.defaultBackgroundStrokes = value;
        }

        /// <summary>
        /// Gets the default object rectangle.
        /// </summary>
        /// <value>
        /// The default objects rectangle.
        /// </value>
        public Rectangle[] DefaultObjectsRectangles
        {
            get { return this.defaultObjectsRectangles; }
        }

        internal void SetDefaultObjectsRectangles(Rectangle[] value)
        {
            this.defaultObjectsRectangles = value;
        }

        /// <summary>
        /// Gets or sets the assumed foreground objects.
        /// </summary>
        /// <value>
        /// The assumed foreground objects.
        /// </value>
        public List<AssumedObjectData> AssumedObjects
        {
            get { return this.assumedObjects; }
            set { this.assumedObjects = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to calculate default strokes.
        /// </summary>
        /// <value>
        ///   <c>true</c> if default strokes should be calculated; otherwise, <c>false</c>.
        /// </value>
        public bool CalculateDefaultStrokes
        {
            get { return this.calculateDefaultStrokes; }
            set { this.calculateDefaultStrokes = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ProgressEventHandler"/> instance used to track Graph Cut execution progress.
        /// </summary>
        /// <value>
        /// The <see cref="ProgressEventHandler"/> instance.
        /// </value>
        public ProgressEventHandler PrecalculationProgressEventHandler
        {
            get { return this.precalculationProgressEventHandler; }
            set { this.precalculationProgressEventHandler = value; }
        }

        internal Rectangle GetObjectsArea()
        {
            return this.objectsArea;
        }
        internal void SetObjectsArea(Rectangle value)
        {
            this.objectsArea = value;
        }

        internal bool GetContainsBackgroundObject()
        {
            return this.containsBackgroundObject;
        }
        internal void SetContainsBackgroundObject(bool value)
        {
            this.containsBackgroundObject = value;
        }

        internal void PrepareDefaultStrokes(RasterImage image)
        {
            // Each preparation starts from an empty rectangle array rather than keeping rectangles
            // from an earlier run.
            this.SetDefaultObjectsRectangles(new Rectangle[0]);
            this.AnalyzeAssumedObjects();
            // If the area found from the assumed objects equals Rectangle.Empty, the whole image
            // is used instead; for a 640x480 image that is (0, 0, 640, 480).
            if (this.GetObjectsArea() == Rectangle.Empty)
            {
                this.SetObjectsArea(image.Bounds);
            }

            // Runs last, because it needs the rectangles, the background flag and the objects area
            // set above.
            AutoMaskingHelper.ApplyAutoMask(image, this);
        }

        internal void MergeArgs(RasterImage image)
        {
            // When this flag is false, whatever defaults were stored earlier are used as they are,
            // and these may be null.
            if (this.CalculateDefaultStrokes)
            {
                this.PrepareDefaultStrokes(image);
            }

            List<Point> foregroundPoints = new List<Point>();
            List<Point> backgroundPoints = new List<Point>();
            // Starts as the default rectangles, which may be null if no preparation has run.
            Rectangle[] rectangles = this.DefaultObjectsRectangles;

            if (this.DefaultBackgroundStrokes != null)
            {
                backgroundPoints.AddRange(this.DefaultBackgroundStrokes);
            }

            if (this.DefaultForegroundStrokes != null)
            {
                foregroundPoints.AddRange(this.DefaultForegroundStrokes);
            }

            // Any other IMaskingArgs, such as ManualMaskingArgs, gives null here, so only the
            // defaults are kept and those args are dropped when Args is replaced.
            AutoMaskingArgs userArgs = this.Args as AutoMaskingArgs;
            if (userArgs != null)
            {
                Point[][] userPoints = userArgs.ObjectsPoints;
                if (userPoints != null)
                {
                    // Index 0 holds background points, matching BackgroundObjectNumber, and index
                    // 1 holds foreground points. With a three-entry array, the third entry's
                    // points are ignored.
                    if (userPoints.Length > 0)
                    {
                        backgroundPoints.AddRange(userPoints[0]);
                    }

                    if (userPoints.Length > 1)
                    {
                        foregroundPoints.AddRange(userPoints[1]);
                    }
                }

                // Rectangles from the caller replace the defaults completely, but only if the
                // array is non-empty; an empty array keeps the defaults.
                if (userArgs.ObjectsRectangles != null && userArgs.ObjectsRectangles.Length > 0)
                {
                    rectangles = userArgs.ObjectsRectangles;
                }
            }

            // Without caller args, the tuning values keep the AutoMaskingArgs defaults: 2 objects,
            // precision 0.00001 and 20 iterations.
            AutoMaskingArgs mergedArgs = new AutoMaskingArgs();
            mergedArgs.ObjectsPoints = new Point[][] { backgroundPoints.ToArray(), foregroundPoints.ToArray() };
            mergedArgs.ObjectsRectangles = rectangles;
            if (userArgs != null)
            {
                mergedArgs.MaxIterationNumber = userArgs.MaxIterationNumber;
                mergedArgs.NumberOfObjects = userArgs.NumberOfObjects;
                mergedArgs.OrphanedPoints = userArgs.OrphanedPoints;
                mergedArgs.Precision = userArgs.Precision;
            }

            // From here on these options no longer refer to the caller's original args object.
            this.Args = mergedArgs;
        }

        private void AnalyzeAssumedObjects()
        {
            if (this.AssumedObjects == null)
            {
                this.AssumedObjects = new List<AssumedObjectData>();
            }

            // Stops at the first Human entry, because a single match is enough to set the flag.
            foreach (AssumedObjectData assumedObject in this.AssumedObjects)
            {
                if (assumedObject.Type == DetectedObjectType.Human)
                {
                    this.SetContainsBackgroundObject(true);
                    break;
                }
            }

            // The objects area is recalculated on every call, so a value set earlier through
            // SetObjectsArea is overwritten.
            this.SetObjectsArea(ObjectRegionFinder.GetAssumedBounds(this.AssumedObjects));
        }
    }
}
