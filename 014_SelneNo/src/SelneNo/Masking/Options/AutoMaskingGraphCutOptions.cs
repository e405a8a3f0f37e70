using System.Collections.Generic;

namespace SelneNo.Masking.Options
{
    /// <summary>
    /// Represents automatic masking options with the GraphCut algorithm.
    /// </summary>
    public class AutoMaskingGraphCutOptions : GraphCutMaskingOptions
    {
        /// <summary>
        /// The list with default foreground points for objects selection.
        /// </summary>
        private Point[] defaultForegroundStrokes;

        /// <summary>
        /// The list with default background points.
        /// </summary>
        private Point[] defaultBackgroundStrokes;

        /// <summary>
        /// The list with default rectangles for objects selection.
        /// </summary>
        private Rectangle[] defaultObjectsRectangles;

        /// <summary>
        /// The list of assumed objects.
        /// </summary>
        private List<AssumedObjectData> assumedObjects;

        /// <summary>
        /// A value indicating whether to process default strokes calculation with the <see cref="AssumedObjects"/> options. Default is false.
        /// </summary>
        private bool calculateDefaultStrokes;

        /// <summary>
        /// Occurs when the masking layers precalculation progress event handler.
        /// </summary>
        private ProgressEventHandler precalculationProgressEventHandler;

        /// <summary>
        /// The masking area rectangle.
        /// </summary>
        private Rectangle maskingArea = Rectangle.Empty;

        /// <summary>
        /// A value indicating whether background is the assumed object.
        /// </summary>
        private bool isBackgroundAssumedObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoMaskingGraphCutOptions"/> class.
        /// </summary>
        public AutoMaskingGraphCutOptions()
        {
            // Every instance starts with the GraphCut method, but Method stays settable, so a
            // caller can change it afterwards.
            this.Method = SegmentationMethod.GraphCut;
        }

        /// <summary>
        /// Gets the list of default foreground points for objects selection.
        /// </summary>
        public Point[] DefaultForegroundStrokes { get { return this.defaultForegroundStrokes; } }

        /// <summary>
        /// Sets the value of the <see cref="DefaultForegroundStrokes"/> property.
        /// </summary>
        /// <param name="defaultForegroundStrokes">The list of default foreground points for objects selection.</param>
        internal void SetDefaultForegroundStrokes(Point[] defaultForegroundStrokes) { this.defaultForegroundStrokes = defaultForegroundStrokes; }

        /// <summary>
        /// Gets the list of default background points for objects selection.
        /// </summary>
        public Point[] DefaultBackgroundStrokes { get { return this.defaultBackgroundStrokes; } }

        /// <summary>
        /// Sets the value of the <see cref="DefaultBackgroundStrokes"/> property.
        /// </summary>
        /// <param name="defaultBackgroundStrokes">The list of default background points for objects selection.</param>
        internal void SetDefaultBackgroundStrokes(Point[] defaultBackgroundStrokes) { this.defaultBackgroundStrokes = defaultBackgroundStrokes; }

        /// <summary>
        /// Gets the list of default rectangles for objects selection.
        /// </summary>
        public Rectangle[] DefaultObjectsRectangles { get { return this.defaultObjectsRectangles; } }

        /// <summary>
        /// Sets the value of the <see cref="DefaultObjectsRectangles"/> property.
        /// </summary>
        /// <param name="defaultObjectsRectangles">The list of default rectangles for objects selection.</param>
        internal void SetDefaultObjectsRectangles(Rectangle[] defaultObjectsRectangles) { this.defaultObjectsRectangles = defaultObjectsRectangles; }

        /// <summary>
        /// Gets or sets the list of assumed objects. The information about objects will be used during default masking strokes calculation
        /// if the <see cref="CalculateDefaultStrokes"/> than parameter is true.
        /// </summary>
        public List<AssumedObjectData> AssumedObjects { get { return this.assumedObjects; } set { this.assumedObjects = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether to process default strokes calculation with the <see cref="AssumedObjects"/> options. Default is false.
        /// </summary>
        public bool CalculateDefaultStrokes { get { return this.calculateDefaultStrokes; } set { this.calculateDefaultStrokes = value; } }

        /// <summary>
        /// Gets or sets the callback function for the masking layers precalculation progress event.
        /// </summary>
        public ProgressEventHandler PrecalculationProgressEventHandler { get { return this.precalculationProgressEventHandler; } set { this.precalculationProgressEventHandler = value; } }

        /// <summary>
        /// Gets the masking area.
        /// </summary>
        internal Rectangle GetDefaultMaskingArea() { return this.maskingArea; }

        /// <summary>
        /// Sets the masking area.
        /// </summary>
        /// <param name="maskingArea">The masking area.</param>
        internal void SetDefaultMaskingArea(Rectangle maskingArea) { this.maskingArea = maskingArea; }

        /// <summary>
        /// Gets either the background is assumed object or not.
        /// </summary>
        internal bool HasBackgroundObject() { return this.isBackgroundAssumedObject; }

        /// <summary>
        /// Sets a value indicating whether background is the assumed object.
        /// </summary>
        /// <param name="isBackgroundAssumedObject">A value indicating whether background is the assumed object.</param>
        internal void SetHasBackgroundObject(bool isBackgroundAssumedObject) { this.isBackgroundAssumedObject = isBackgroundAssumedObject; }

        /// <summary>
        /// Calculates the default <see cref="DefaultForegroundStrokes"/>,
        /// <see cref="DefaultBackgroundStrokes"/> and <see cref="DefaultObjectsRectangles"/> properties values
        /// </summary>
        /// <param name="image">The image.</param>
        internal void ComputeDefaultStrokes(RasterImage image)
        {
            // Default rectangles are reset to an empty array, not null, before the runner runs, so
            // rectangles from an earlier call do not carry into this one.
            SetDefaultObjectsRectangles(new Rectangle[0]); 
            // This must run before the area check below: it replaces a null AssumedObjects list
            // and overwrites the default masking area with the bounds of the assumed objects.
            ValidateAssumedObjects();
            // When the assumed objects give an empty area, the whole image is masked instead.
            if (GetDefaultMaskingArea() == Rectangle.Empty)
                SetDefaultMaskingArea(image.Bounds);
            AutoMaskingRunner.Mask(image, this);
        }

        /// <summary>
        /// Prepares the masking arguments.
        /// </summary>
        /// <param name="image">The image.</param>
        internal void BuildMaskingArgs(RasterImage image)
        {
            // When CalculateDefaultStrokes is false, the defaults are whatever was set earlier,
            // and may be null.
            if (this.CalculateDefaultStrokes)
                ComputeDefaultStrokes(image);
            var foregroundStrokes = new List<Point>();
            var backgroundStrokes = new List<Point>();
            // This stays null if default rectangles were never computed or set.
            Rectangle[] objectsRectangles = this.DefaultObjectsRectangles;
            if (this.DefaultBackgroundStrokes != null)
                backgroundStrokes.AddRange(this.DefaultBackgroundStrokes);
            if (this.DefaultForegroundStrokes != null)
                foregroundStrokes.AddRange(this.DefaultForegroundStrokes);

            // User-given points and rectangles are merged only when Args is an AutoMaskingArgs;
            // any other args type, or null, falls to the else branch and is discarded.
            var autoMaskingArgs = this.Args as AutoMaskingArgs;
            if (autoMaskingArgs != null)
            {
                if (autoMaskingArgs.ObjectsPoints != null)
                {
                    // Index 0 holds background points and index 1 holds foreground points; entries
                    // past index 1 are ignored. User points go after the defaults, so 3 default
                    // background points plus 2 user points give 5.
                    if (autoMaskingArgs.ObjectsPoints.Length > 0)
                        backgroundStrokes.AddRange(autoMaskingArgs.ObjectsPoints[0]);
                    if (autoMaskingArgs.ObjectsPoints.Length > 1)
                        foregroundStrokes.AddRange(autoMaskingArgs.ObjectsPoints[1]);
                }

                // Non-empty user rectangles replace the defaults entirely; null or empty ones keep
                // the defaults.
                if (autoMaskingArgs.ObjectsRectangles != null && autoMaskingArgs.ObjectsRectangles.Length > 0)
                    objectsRectangles = autoMaskingArgs.ObjectsRectangles;

                // Args is replaced by a new object, so the caller's args instance is not changed,
                // and its other settings are copied across.
                this.Args = new AutoMaskingArgs
                {
                    ObjectsPoints = new Point[][] { backgroundStrokes.ToArray(), foregroundStrokes.ToArray() },
                    ObjectsRectangles = objectsRectangles,
                    MaxIterationNumber = autoMaskingArgs.MaxIterationNumber,
                    NumberOfObjects = autoMaskingArgs.NumberOfObjects,
                    OrphanedPoints = autoMaskingArgs.OrphanedPoints,
                    Precision = autoMaskingArgs.Precision
                };
            }
            else
            {
                // The remaining settings take the AutoMaskingArgs defaults: 2 objects, precision
                // 0.00001 and 20 iterations.
                this.Args = new AutoMaskingArgs
                {
                    ObjectsPoints = new Point[][] { backgroundStrokes.ToArray(), foregroundStrokes.ToArray() },
                    ObjectsRectangles = objectsRectangles
                };
            }
        }

        /// <summary>
        /// Validates the <see cref="AssumedObjects"/> list for existence of objects and checks is the background the assumed object.
        /// </summary>
        private void ValidateAssumedObjects()
        {
            // An empty list is stored so the loop and the bounds calculation below always get a
            // list.
            if (this.AssumedObjects == null)
                this.AssumedObjects = new List<AssumedObjectData>();

            this.SetHasBackgroundObject(false);
            foreach (AssumedObjectData assumedObjectData in this.AssumedObjects)
            {
                // The first Background entry is enough; the scan stops there.
                if (assumedObjectData.Type == AssumedObjectType.Background)
                {
                    this.SetHasBackgroundObject(true);
                    break;
                }
            }
            // This sets the class's own default area, which is separate from
            // MaskingOptions.MaskingArea, and overwrites any earlier value.
            this.SetDefaultMaskingArea(MaskingHelper3.GetObjectBounds(this.AssumedObjects));
        }
    }
}
