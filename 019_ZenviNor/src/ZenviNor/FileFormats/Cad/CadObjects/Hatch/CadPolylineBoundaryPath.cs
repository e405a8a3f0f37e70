using System.Collections.Generic;

using ZenviNor.Primitives;

namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    /// <summary>
    /// NCad Polyline Boundary Path.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadPolylineBoundaryPath : ICadBoundaryPath
    {

        private int maxArrayLen;
        private List<Point2D> vertices;
        private List<double> bugles;

        private ByteBitSet flags = new ByteBitSet(0);
        /// <summary>
        /// Initializes a new instance of the <see cref="CadPolylineBoundaryPath"/> class.
        /// </summary>
        public CadPolylineBoundaryPath()
        {
        }
        /// <summary>
        /// The has bugle.
        /// </summary>
        public bool HasBugle { get { return this.flags[0]; } set { flags[0] = value; } }

        /// <summary>
        /// The is closed.
        /// </summary>
        public bool IsClosed { get { return this.flags[1]; } set { flags[1] = value; } }

        /// <summary>
        ///     Gets or sets the maximum length of the array.
        /// </summary>
        /// <value>
        ///     Length of the maximum array.
        /// </value>
        public int MaxArrayLen { get { return this.maxArrayLen; } set { maxArrayLen = value; } }

        /// <summary>
        /// Vertices.
        /// </summary>
        public List<Point2D> Vertices { get { return vertices; } set { vertices = value; } }

        /// <summary>
        /// BUGLES.
        /// </summary>
        public List<double> Bugles { get { return bugles; } set { bugles = value; } }
    }
}
