using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadObjects.Vertices
{
    /// <summary>
    /// Represents a polygon mesh vertex in a Cad drawing.
    /// </summary>
    [ComVisible(false)]
    public class CadPolygonMeshVertex : CadVertexBase
    {
        /// <summary>
        /// Gets 3d point of a Vertex. (code 10, 20, 30)  
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbPolygonMeshVertex", false)]
        public override Cad3DPoint LocationPoint
        {
            // Storage stays in the base. The override tags codes 10/20/30 with the
            // AcDbPolygonMeshVertex marker, as a MustHave value.
            get => base.LocationPoint;
            set => base.LocationPoint = value;
        }

        /// <summary>
        /// Gets bugle (optional; default = 0).
        /// The bulge is the tangent of one fourth the included angle for an arc segment, made negative if the arc goes clockwise from the start point to the endpoint.
        /// A bulge of 0 indicates a straight segment, and a bulge of 1 is a semicircle
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.Optional, "AcDbPolygonMeshVertex", HasDefaultValue = true)]
        public override double Bugle
        {
            // Reads 0 when unset, matching HasDefaultValue. A bulge of 1 spans 4·atan(1), which is
            // 180 degrees.
            get => base.Bugle;
            set => base.Bugle = value;
        }

        /// <summary>
        /// Gets curve fit tangent direction
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.Optional, "AcDbPolygonMeshVertex")]
        public override double? CurveFitTangentDirection
        {
            // No declared default, so an unset direction reads as null.
            get => base.CurveFitTangentDirection;
            set => base.CurveFitTangentDirection = value;
        }

        /// <summary>
        /// Gets ending width (optional; default = 0)
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbPolygonMeshVertex", HasDefaultValue = true)]
        public override double EndingWidth
        {
            // Ending and starting widths both read 0 until set.
            get => base.EndingWidth;
            set => base.EndingWidth = value;
        }

        /// <summary>
        /// Gets starting width (optional; default = 0)
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDbPolygonMeshVertex", HasDefaultValue = true)]
        public override double StartingWidth
        {
            get => base.StartingWidth;
            set => base.StartingWidth = value;
        }

        /// <summary>
        /// Gets flags.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbPolygonMeshVertex")]
        public override short? Flags
        {
            // No default is declared here, so unset flags read null, not 0.
            get => base.Flags;
            set => base.Flags = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index1.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbPolygonMeshVertex")]
        public override short? MeshVertexIndex1
        {
            // Codes 71 to 74 each read null until set. short.MinValue cannot be stored as a real
            // index.
            get => base.MeshVertexIndex1;
            set => base.MeshVertexIndex1 = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index2.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDbPolygonMeshVertex")]
        public override short? MeshVertexIndex2
        {
            get => base.MeshVertexIndex2;
            set => base.MeshVertexIndex2 = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index3.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDbPolygonMeshVertex")]
        public override short? MeshVertexIndex3
        {
            get => base.MeshVertexIndex3;
            set => base.MeshVertexIndex3 = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index4.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDbPolygonMeshVertex")]
        public override short? MeshVertexIndex4
        {
            get => base.MeshVertexIndex4;
            set => base.MeshVertexIndex4 = value;
        }

        /// <summary>
        /// Gets vertexId (present onlu if bitcode 128 is set) (optional) (Is stored in a 32-bit integer)
        /// Note also that the value of 0 is reserved for the vertex identification
        /// for vertices created by non-upgraded objects or that do not represent
        /// splines or curve-fit vertices
        /// </summary>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.Optional, "AcDbPolygonMeshVertex")]
        public override int? VertexId
        {
            // Code 91 is a 32-bit value that reads null until set.
            get => base.VertexId;
            set => base.VertexId = value;
        }

        /// <summary>
        /// Gets the object type.
        /// </summary>       
        internal override Dwg.AcDBObjects.AcDbObjectType GetObjectType() => Dwg.AcDBObjects.AcDbObjectType.VERTEX_MESH;

        /// <summary>
        /// Clone object values to another object
        /// </summary>
        /// <param name="inSource">Source object to copy from</param>
        internal override void CopyFrom(CadObjectBase inSource)
        {
            // Base entity state is copied before any vertex fields.
            base.CopyFrom(inSource);
            if (inSource is CadVertexPolyFaceMesh typedEnt)
            {
                CopyVertexState(typedEnt);
            }
        }
    }
}
