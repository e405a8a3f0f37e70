namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

    /// <summary>
    /// Holds the recorded creation parameters of a box solid, with its own version pair and a
    /// history node.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAcshBoxClass : CadDbEvalExpr
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcshBoxClass"/> class.
        /// </summary>
        public CadAcshBoxClass()
        {
            // The node is created here, so a new box never starts with a null node. Only the
            // setter can put null here.
            this.HistoryNode = new CadAcshHistoryNode();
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
        /// The box dimensions below are not validated, so zero or negative values are kept as they
        /// are.
        /// </summary>
        private double _length;

        /// <summary>
        /// Gets the length of the box.
        /// </summary>
        /// <value>
        /// The length of the box.
        /// </value>
        public double Length
        {
            get { return this._length; }
            set { this._length = value; }
        }

        private double _width;

        /// <summary>
        /// Gets the width of the box.
        /// </summary>
        /// <value>
        /// The width of the box.
        /// </value>
        public double Width
        {
            get { return this._width; }
            set { this._width = value; }
        }

        private double _height;

        /// <summary>
        /// Gets the height of the box.
        /// </summary>
        /// <value>
        /// The height of the box.
        /// </value>
        public double Height
        {
            get { return this._height; }
            set { this._height = value; }
        }
    }
}
