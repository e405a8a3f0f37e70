namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

    /// <summary>
    /// Holds the recorded creation parameters of a cone solid, with its own version pair and a
    /// history node.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAcshConeClass : CadDbEvalExpr
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcshConeClass"/> class.
        /// </summary>
        public CadAcshConeClass()
        {
            // The node is created here, so a new cone never starts with a null node. Only the
            // setter can put null here.
            this.HistoryNode = new CadAcshHistoryNode();
        }
        /// <summary>
        /// The reader uses this value to tell a cone record apart from the other solid records.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.ACSH_CONE_CLASS;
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
            // Version numbers are stored exactly as given. No range is checked.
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

        private double _height;

        /// <summary>
        /// Gets the height of the cone.
        /// </summary>
        /// <value>
        /// The height of the cone.
        /// </value>
        public double Height
        {
            get { return this._height; }
            set { this._height = value; }
        }

        /// <summary>
        /// The major radius, minor radius and radius are stored independently. No relation between
        /// them is enforced.
        /// </summary>
        private double _majorRadius;

        /// <summary>
        /// Gets the major radius of the cone.
        /// </summary>
        /// <value>
        /// The major radius of the cone.
        /// </value>
        public double MajorRadius
        {
            get { return this._majorRadius; }
            set { this._majorRadius = value; }
        }

        private double _minorRadius;

        /// <summary>
        /// Gets the minor radius of the cone.
        /// </summary>
        /// <value>
        /// The minor radius of the cone.
        /// </value>
        public double MinorRadius
        {
            get { return this._minorRadius; }
            set { this._minorRadius = value; }
        }

        private double _radius;

        /// <summary>
        /// Gets the radius of the cone.
        /// </summary>
        /// <value>
        /// The radius of the cone.
        /// </value>
        public double Radius
        {
            get { return this._radius; }
            set { this._radius = value; }
        }
    }
}
