namespace SelneNo.ImageMasking.Options
{
    /// <summary>
    /// Automatic method paramters.
    /// </summary>
    public class AutoMaskingArgs : IMaskingArgs
    {
        /// <summary>
        /// Rectangles around expected objects.
        /// </summary>
        private Rectangle[] m_objects;

        /// <summary>
        /// Inner points of each object
        /// </summary>
        private Point[][] m_objectsPoints;

        /// <summary>
        /// Points, which should be deleted from each cluster.
        /// </summary>
        private Point[] m_orphanedPoints;

        /// <summary>
        /// The expected number of objects.
        /// </summary>
        private int m_numberOfObjects = 2;

        /// <summary>
        /// The precision.
        /// </summary>
        private double m_precision = 0.00001;

        /// <summary>
        /// The maximum iteration number.
        /// </summary>
        private int m_maxIterationNumber = 20;

        /// <summary>
        /// The expected number of objects.
        /// </summary>
        public int NumberOfObjects
        {
            // No range check is made here; the default is two objects.
            get { return m_numberOfObjects; }
            set { m_numberOfObjects = value; }
        }

        /// <summary>
        /// Rectangles around expected objects.
        /// </summary>
        public Rectangle[] ObjectsRectangles
        {
            // May stay null when no rectangles are given.
            get { return m_objects; }
            set { m_objects = value; }
        }

        /// <summary>
        /// Points from all expected objects.
        /// </summary>
        public Point[][] ObjectsPoints
        {
            // One inner array per expected object; may stay null.
            get { return m_objectsPoints; }
            set { m_objectsPoints = value; }
        }

        /// <summary>
        /// Points, which should not be clustered.
        /// </summary>
        public Point[] OrphanedPoints
        {
            // May stay null when no points are excluded.
            get { return m_orphanedPoints; }
            set { m_orphanedPoints = value; }
        }

        /// <summary>
        /// Gets or sets the precision.
        /// </summary>
        /// <value>
        /// The precision.
        /// </value>
        public double Precision
        {
            // No check is made for zero or negative values; the default is 0.00001.
            get { return m_precision; }
            set { m_precision = value; }
        }

        /// <summary>
        /// Gets or sets the maximum iteration number.
        /// </summary>
        /// <value>
        /// The maximum iteration number.
        /// </value>
        public int MaxIterationNumber
        {
            // No check is made for zero or negative values; the default is 20.
            get { return m_maxIterationNumber; }
            set { m_maxIterationNumber = value; }
        }
    }
}
