using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.Sources;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfGradientFill"/> record corresponds to the <see cref="NativeMethods.GradientFill"/> method, 
    /// and represents a logical <see cref="EmfDrawingRecordType"/> record.
    /// </summary>
    public sealed class EmfGradientFill : EmfDrawingRecordType
    {
        private Rectangle bounds;
        /// <summary>
        /// Count of vertices held in VertexData. The setter does not check it against what
        /// VertexData actually contains.
        /// </summary>
        private int nVer;
        /// <summary>
        /// Counts triangles or rectangles depending on UlMode, so the same number describes
        /// different shapes when the mode changes.
        /// </summary>
        private int nTri;
        /// <summary>
        /// Fully qualified because the enum in Consts has the same name as this class. Inside the
        /// class, the short name would refer to the record itself.
        /// </summary>
        private SelneNo.FileFormats.Emf.Emf.Consts.EmfGradientFill ulMode;
        /// <summary>
        /// Vertices and shapes together. NVer and NTri describe its contents, and nothing here
        /// checks that they stay consistent.
        /// </summary>
        private EmfVertexData vertexData;

        /// <summary>
        /// <para>The Rectangle object that defines the resulting extents of <see cref="VertexData"/> field in logical coordinates.</para>
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }

            set
            {
                bounds = value;
            }
        }

        /// <summary>
        /// <para>The number of <see cref="VertexData"/>objects in the <see cref="VertexData"/> field.</para>
        /// </summary>
        public int NVer
        {
            get
            {
                return nVer;
            }

            set
            {
                nVer = value;
            }
        }

        /// <summary>
        /// <para>The number of triangle or rectangle objects in the <see cref="VertexData"/> field.</para>
        /// </summary>
        public int NTri
        {
            get
            {
                return nTri;
            }

            set
            {
                nTri = value;
            }
        }

        /// <summary>
        /// <para>A GradientFill value that specifies the gradient fill mode to be used for the gradient.</para>
        /// </summary>
        public SelneNo.FileFormats.Emf.Emf.Consts.EmfGradientFill UlMode
        {
            get
            {
                return ulMode;
            }

            set
            {
                ulMode = value;
            }
        }

        /// <summary>
        /// <para>A VertexData that defines a sequence of triangles that represent the resulting mesh.</para>
        /// </summary>
        public EmfVertexData VertexData
        {
            get
            {
                return vertexData;
            }

            set
            {
                vertexData = value;
            }
        }
    }
}
