using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadObjects.Vertices
{
    /// <summary>
    /// Base class for vertices implementation
    /// </summary>
    [ComVisible(false)]
    public class CadVertexBase : CadEntityBase
    {
        private Cad3DPoint locationPoint;

        /// <summary>
        /// NaN marks a double as not set. The getters turn it into 0 or null, so assigning NaN
        /// resets a field to its unset state.
        /// </summary>
        internal double StartWidth = double.NaN;
        internal double EndWidth = double.NaN;
        internal double Bulge = double.NaN;
        internal double TangentDirection = double.NaN;
        /// <summary>
        /// MinValue marks an integer as not set. Storing -32768 here, or int.MinValue in
        /// VertexIdentifier, reads back as null.
        /// </summary>
        internal short FlagBits = short.MinValue;
        internal short MeshIndex1 = short.MinValue;
        internal short MeshIndex2 = short.MinValue;
        internal short MeshIndex3 = short.MinValue;
        internal short MeshIndex4 = short.MinValue;
        internal int VertexIdentifier = int.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadVertexBase"/> class.
        /// </summary>
        public CadVertexBase()
        {
            // This goes through the virtual setter, so a subclass override runs here, before the
            // subclass constructor body.
            this.LocationPoint = new Cad3DPoint();
        }

        /// <summary>
        /// Gets string type name for the entity.
        /// </summary>
        public override CadEntityTypeName TypeName => CadEntityTypeName.VERTEX;

        /// <summary>
        /// Gets 3d point of a Vertex. (code 10, 20, 30)
        /// </summary>
        public virtual Cad3DPoint LocationPoint
        {
            get => this.locationPoint;
            set => this.locationPoint = value;
        }

        /// <summary>
        /// Gets bugle (optional; default = 0).
        /// The bulge is the tangent of one fourth the included angle for an arc segment, made negative if the arc goes clockwise from the start point to the endpoint.
        /// A bulge of 0 indicates a straight segment, and a bulge of 1 is a semicircle
        /// </summary>
        public virtual double Bugle
        {
            // An unset bulge reports 0, a straight segment. Set 1 for a counter-clockwise
            // semicircle and -1 for a clockwise one.
            get => (double.IsNaN(this.Bulge)) ? 0.0 : this.Bulge;
            set => this.Bulge = value;
        }

        /// <summary>
        /// Gets curve fit tangent direction
        /// </summary>
        public virtual double? CurveFitTangentDirection
        {
            get => (double.IsNaN(this.TangentDirection)) ? (double?)null : this.TangentDirection;
            // Null is stored as NaN, so assigning double.NaN also reads back as null.
            set => this.TangentDirection = value.GetValueOrDefault(double.NaN);
        }

        /// <summary>
        /// Gets ending width (optional; default = 0)
        /// </summary>
        public virtual double EndingWidth
        {
            get => (double.IsNaN(this.EndWidth)) ? 0.0 : this.EndWidth;
            set => this.EndWidth = value;
        }

        /// <summary>
        /// Gets starting width (optional; default = 0)
        /// </summary>
        public virtual double StartingWidth
        {
            get => (double.IsNaN(this.StartWidth)) ? 0.0 : this.StartWidth;
            set => this.StartWidth = value;
        }

        /// <summary>
        /// Gets flags. Bit-coded; default = 0:
        /// 1 = Extra vertex created by curve-fitting. 2 = curve-fit tangent defined for this vertex.
        /// A curve-fit tangent direction of 0 may be omitted from the DXF output,
        /// but is significant if this bit is set.
        /// 4 = Not used. 8 = This vertex is the spline frame control point. These are not meant to be stored in the drawing database,
        /// but rather represent a spline frame control point
        /// that was not used to modify the polyline.
        /// 16 = 3D Polyline vertex. 32 = 3D polygon mesh. 64 = Polyface mesh vertex.
        /// </summary>
        public virtual short? Flags
        {
            // Null is stored as short.MinValue. Setting -32768 therefore reads back as null.
            get => (this.FlagBits == short.MinValue) ? (short?)null : this.FlagBits;
            set => this.FlagBits = value.GetValueOrDefault(short.MinValue);
        }

        /// <summary>
        /// Gets or sets the mesh vertex index1.
        /// </summary>
        public virtual short? MeshVertexIndex1
        {
            get => (this.MeshIndex1 == short.MinValue) ? (short?)null : this.MeshIndex1;
            set => this.MeshIndex1 = value.GetValueOrDefault(short.MinValue);
        }

        /// <summary>
        /// Gets or sets the mesh vertex index2.
        /// </summary>
        public virtual short? MeshVertexIndex2
        {
            get => (this.MeshIndex2 == short.MinValue) ? (short?)null : this.MeshIndex2;
            set => this.MeshIndex2 = value.GetValueOrDefault(short.MinValue);
        }

        /// <summary>
        /// Gets or sets the mesh vertex index3.
        /// </summary>
        public virtual short? MeshVertexIndex3
        {
            get => (this.MeshIndex3 == short.MinValue) ? (short?)null : this.MeshIndex3;
            set => this.MeshIndex3 = value.GetValueOrDefault(short.MinValue);
        }

        /// <summary>
        /// Gets or sets the mesh vertex index4.
        /// </summary>
        public virtual short? MeshVertexIndex4
        {
            get => (this.MeshIndex4 == short.MinValue) ? (short?)null : this.MeshIndex4;
            set => this.MeshIndex4 = value.GetValueOrDefault(short.MinValue);
        }

        /// <summary>
        /// Gets vertexId (present onlu if bitcode 128 is set) (optional) (Is stored in a 32-bit integer)
        /// Note also that the value of 0 is reserved for the vertex identification
        /// for vertices created by non-upgraded objects or that do not represent
        /// splines or curve-fit vertices
        /// </summary>
        public virtual int? VertexId
        {
            // Null is stored as int.MinValue, and that value can never be read back as an
            // identifier.
            get => (this.VertexIdentifier == int.MinValue) ? (int?)null : this.VertexIdentifier;
            set => this.VertexIdentifier = value.GetValueOrDefault(int.MinValue);
        }

        /// <summary>
        /// Clone values from another instance
        /// </summary>
        /// <param name="other">Object to clone values from</param>
        internal void CopyVertexState(CadVertexBase other)
        {
            // Raw fields are copied instead of properties. An unset bulge or width stays NaN
            // rather than becoming 0, and unset flags, indices and identifier stay null.
            this.LocationPoint = other.LocationPoint;
            this.Bulge = other.Bulge;
            this.TangentDirection = other.TangentDirection;
            this.EndWidth = other.EndWidth;
            this.StartWidth = other.StartWidth;
            this.FlagBits = other.FlagBits;
            this.MeshIndex1 = other.MeshIndex1;
            this.MeshIndex2 = other.MeshIndex2;
            this.MeshIndex3 = other.MeshIndex3;
            this.MeshIndex4 = other.MeshIndex4;
            this.VertexIdentifier = other.VertexIdentifier;
        }
    }
}
