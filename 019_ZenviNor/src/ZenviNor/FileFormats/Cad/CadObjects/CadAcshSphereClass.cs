namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

    /// <summary>
    /// Holds the recorded creation parameters of a sphere solid, with its own version pair and a
    /// history node.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAcshSphereClass : CadDbEvalExpr
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcshSphereClass"/> class.
        /// </summary>
        public CadAcshSphereClass()
        {
            // The node is created here, so a new sphere never starts with a null node. Only the
            // setter can put null here.
            this.HistoryNode = new CadAcshHistoryNode();
        }
        /// <summary>
        /// The reader uses this value to tell a sphere record apart from the other solid records.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.ACSH_SPHERE_CLASS;
        }

        private CadAcshHistoryNode _historyNode;

        /// <summary>
        /// Gets the history node.
        /// </summary>
        /// <value>
        /// The history node.
        /// </value>
        public CadAcshHistoryNode HistoryNode
        {
            get { return this._historyNode; }
            // The setter takes any value, including null or a node shared with another object.
            set { this._historyNode = value; }
        }

        private int _major;

        /// <summary>
        /// Gets the major version.
        /// </summary>
        /// <value>
        /// The major version.
        /// </value>
        public int Major
        {
            get { return this._major; }
            set { this._major = value; }
        }

        private int _minor;

        /// <summary>
        /// Gets the minor version.
        /// </summary>
        /// <value>
        /// The minor version.
        /// </value>
        public int Minor
        {
            get { return this._minor; }
            set { this._minor = value; }
        }

        /// <summary>
        /// The radius is not validated, so zero or negative values are kept.
        /// </summary>
        private double _radius;

        /// <summary>
        /// Gets the radius of the sphere.
        /// </summary>
        /// <value>
        /// The radius of the sphere.
        /// </value>
        public double Radius
        {
            get { return this._radius; }
            set { this._radius = value; }
        }
    }
}
