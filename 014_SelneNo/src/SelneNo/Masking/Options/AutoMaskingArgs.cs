namespace SelneNo.Masking.Options
{
    /// <summary>
    /// Represents automatic masking arguments.
    /// </summary>
    public class AutoMaskingArgs : IMaskingArgs
    {
        /// <summary>
        /// The number of objects in image.
        /// </summary>
        private int numberOfObjects = 2;

        /// <summary>
        /// The list with rectangles for objects selection.
        /// </summary>
        private Rectangle[] objectsRectangles;

        /// <summary>
        /// The list with points for objects selection.
        /// </summary>
        private Point[][] objectsPoints;

        /// <summary>
        /// The list with points which doesn't belong to any of objects.
        /// </summary>
        private Point[] orphanedPoints;

        /// <summary>
        /// The precision defines the end of the extraction iterations process.
        /// </summary>
        private double precision = 0.00001;

        /// <summary>
        /// The maximum iteration number for objects and noise extraction.
        /// </summary>
        private int maxIterationNumber = 20;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoMaskingArgs"/> class.
        /// </summary>
        public AutoMaskingArgs()
        {
        }

        /// <summary>
        /// Gets or sets the number of objects in image.
        /// </summary>
        public int NumberOfObjects { get { return this.numberOfObjects; } set { this.numberOfObjects = value; } }

        /// <summary>
        /// Gets or sets the list with rectangles for objects selection.
        /// </summary>
        /// <returns>Returns an array of objects.</returns>
        /// <remarks>If there is the <see cref="Rectangle"/> for object, it will be calculated automatically by the algorithm.</remarks>
        public Rectangle[] ObjectsRectangles { get { return this.objectsRectangles; } set { this.objectsRectangles = value; } }

        /// <summary>
        /// Gets or sets the list with points for objects selection.
        /// </summary>
        /// <returns>Returns an array of objects.</returns>
        /// <remarks>If there is a point for some object, it will be calculated automatically by the algorithm.</remarks>
        public Point[][] ObjectsPoints { get { return this.objectsPoints; } set { this.objectsPoints = value; } }

        /// <summary>
        /// Gets or sets the list with points which doesn't belong to any of objects.
        /// </summary>
        /// <returns>Returns an array of objects.</returns>
        public Point[] OrphanedPoints { get { return this.orphanedPoints; } set { this.orphanedPoints = value; } }

        /// <summary>
        /// Gets or sets the precision defines the end of the extraction iterations process.
        /// </summary>
        public double Precision { get { return this.precision; } set { this.precision = value; } }

        /// <summary>
        /// Gets or sets the maximum iteration number for objects and noise extraction.
        /// </summary>
        public int MaxIterationNumber { get { return this.maxIterationNumber; } set { this.maxIterationNumber = value; } }
    }
}
