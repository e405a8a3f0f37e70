namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using System.Collections.Generic;

    /// <summary>
    /// Shared history data for each solid: a version pair, transform values, color, step and
    /// material handle.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAcshHistoryNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcshHistoryNode"/> class.
        /// </summary>
        public CadAcshHistoryNode()
        {
            // The list starts empty rather than null. No length is enforced, so callers must not
            // assume a fixed number of matrix entries.
            this.TransformMatrix = new List<double>();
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

        private List<double> _transformMatrix;

        /// <summary>
        /// Gets the double values of the transformation matrix.
        /// </summary>
        /// <value>
        /// The transformation matrix values.
        /// </value>
        public List<double> TransformMatrix
        {
            get { return this._transformMatrix; }
            // The setter replaces the whole list, so a null value or a list shared with another
            // object can end up here.
            set { this._transformMatrix = value; }
        }

        /// <summary>
        /// The color id is held as a short and defaults to 0.
        /// </summary>
        private short _colorId;
        /// <summary>
        /// Gets the color id.
        /// </summary>
        /// <value>
        /// The color id.
        /// </value>
        public short ColorId
        {
            get { return this._colorId; }
            set { this._colorId = value; }
        }

        /// <summary>
        /// The step id defaults to 0 until it is assigned.
        /// </summary>
        private int _stepId;

        /// <summary>
        /// Gets the step id.
        /// </summary>
        /// <value>
        /// The Step Id.
        /// </value>
        public int StepId
        {
            get { return this._stepId; }
            set { this._stepId = value; }
        }

        /// <summary>
        /// The handle is kept as hex text and is not parsed here. It stays null until it is set.
        /// </summary>
        private string _materialHandle;

        /// <summary>
        /// Gets Material Handle.
        /// </summary>
        /// <value>
        /// The material handle (hexed).
        /// </value>
        public string MaterialHandle
        {
            get { return this._materialHandle; }
            set { this._materialHandle = value; }
        }
    }
}
