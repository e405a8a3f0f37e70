namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

    /// <summary>
    /// Holds the recorded creation parameters of a torus solid, with its own version pair and a
    /// history node.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAcshTorusClass : CadDbEvalExpr
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcshTorusClass"/> class.
        /// </summary>
        public CadAcshTorusClass()
        {
            // The node is created here, so a new torus never starts with a null node. Only the
            // setter can put null here.
            this.HistoryNode = new CadAcshHistoryNode();
        }
        /// <summary>
        /// The reader uses this value to tell a torus record apart from the other solid records.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.ACSH_TORUS_CLASS;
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

        /// <summary>
        /// The major and minor radii are stored independently. No ordering between them is
        /// enforced.
        /// </summary>
        private double _majorRadius;

        /// <summary>
        /// Gets the major radius of the torus.
        /// </summary>
        /// <value>
        /// The major radius of the torus.
        /// </value>
        public double MajorRadius
        {
            get { return this._majorRadius; }
            set { this._majorRadius = value; }
        }

        private double _minorRadius;

        /// <summary>
        /// Gets the minor radius of the torus.
        /// </summary>
        /// <value>
        /// The minor radius of the torus.
        /// </value>
        public double MinorRadius
        {
            get { return this._minorRadius; }
            set { this._minorRadius = value; }
        }
    }
}
