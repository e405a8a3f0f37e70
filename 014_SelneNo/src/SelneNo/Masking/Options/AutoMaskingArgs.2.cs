namespace SelneNo.Masking.Options
{
    /// <summary>
    /// Arguments for automatic masking.
    /// </summary>
    public class AutoMaskingArgs : IMaskingArgs
    {
        /// <summary>
        /// Null until set. MergeArgs in AutoMaskingGraphCutOptions copies this reference into the
        /// merged arguments only when it is non-null and non-empty, so an empty array leaves the
        /// default rectangles in use.
        /// </summary>
        private Rectangle[] objectsRectangles;
        /// <summary>
        /// Index 0 holds background points and index 1 holds foreground points, matching MergeArgs.
        /// Entries past index 1 are not carried into the merged arguments.
        /// </summary>
        private Point[][] objectsPoints;
        private Point[] orphanedPoints = null;
        /// <summary>
        /// A value of 2 means one background object plus one foreground object.
        /// </summary>
        private int numberOfObjects = 2;
        /// <summary>
        /// Kept as given. MergeArgs copies this value together with MaxIterationNumber,
        /// NumberOfObjects and OrphanedPoints whenever user arguments are present.
        /// </summary>
        private double precision = 0.00001;
        private int maxIterationNumber = 20;

        /// <summary>
        /// Gets or sets the number of the objects.
        /// </summary>
        /// <value>The number of the objects. The default value is 2 that means that an image is divided into a background and an object.</value>
        public int NumberOfObjects
        {
            get { return this.numberOfObjects; }
            set { this.numberOfObjects = value; }
        }

        /// <summary>
        /// Gets or sets the probably rectangle of the object.
        /// </summary>
        /// <value>The object rectangles.</value>
        public Rectangle[] ObjectsRectangles
        {
            get { return this.objectsRectangles; }
            set { this.objectsRectangles = value; }
        }

        /// <summary>
        /// Gets or sets the probably points of each object.
        /// </summary>
        /// <value>The object points. Each array is an object.</value>
        /// <example>
        /// Allocation of two objects with 2 points (1,3) and (3,5) belonging to both objects.
        /// <code>
        /// objectsPoints[0] = { [1][3] }, 
        /// objectsPoints[1] = { [3][5] }
        /// </code> 
        /// </example>
        public Point[][] ObjectsPoints
        {
            get { return this.objectsPoints; }
            set { this.objectsPoints = value; }
        }

        /// <summary>
        /// Gets or sets the orphaned points.
        /// </summary>
        /// <value>The orphaned points. It is a one-dimensional array. Can be null.</value>
        public Point[] OrphanedPoints
        {
            get { return this.orphanedPoints; }
            set { this.orphanedPoints = value; }
        }

        /// <summary>
        /// Gets or sets the precision.
        /// </summary>
        /// <value>The precision. The default value is 0.00001.</value>
        public double Precision
        {
            get { return this.precision; }
            set { this.precision = value; }
        }

        /// <summary>
        /// Gets or sets the maximum iteration number.
        /// </summary>
        /// <value>The maximum iteration number. The default value is 20.</value>
        public int MaxIterationNumber
        {
            get { return this.maxIterationNumber; }
            set { this.maxIterationNumber = value; }
        }
    }
}
