using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.Vertices
{
    /// <summary>
    /// Represents a 3D Polyline vertex in a Cad drawing.
    /// </summary>
    [ComVisible(false)]
    public class Cad3DVertex : CadVertexBase
    {
        /// <summary>
        /// Gets 3d point of a Vertex. (code 10, 20, 30)
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave,
            "AcDb3dPolylineVertex", false)]
        public override Cad3DPoint LocationPoint
        {
            // Storage lives in CadVertexBase. This override only attaches group codes 10/20/30
            // under the AcDb3dPolylineVertex marker, as a MustHave value.
            get => base.LocationPoint;
            set => base.LocationPoint = value;
        }
             
        /// <summary>
        /// Gets bugle (optional; default = 0).
        /// The bulge is the tangent of one fourth the included angle for an arc segment, made negative if the arc goes clockwise from the start point to the endpoint.
        /// A bulge of 0 indicates a straight segment, and a bulge of 1 is a semicircle
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.Optional, "AcDb3dPolylineVertex", HasDefaultValue = true)]
        public override double Bugle
        {
            // HasDefaultValue matches the base getter, which reports 0 when no bulge was set. A
            // bulge b spans an arc of 4·atan(b), so 0.4142 gives about 90 degrees, 1 gives 180 and
            // -1 gives 180 clockwise.
            get => base.Bugle;
            set => base.Bugle = value;
        }
             
        /// <summary>
        /// Gets curve fit tangent direction
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.Optional, "AcDb3dPolylineVertex")]
        public override double? CurveFitTangentDirection
        {
            // No default is declared here, so an unset direction stays null instead of reading as
            // 0 like the widths.
            get => base.CurveFitTangentDirection;
            set => base.CurveFitTangentDirection = value;
        }

        /// <summary>
        /// Gets ending width (optional; default = 0)
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDb3dPolylineVertex", HasDefaultValue = true)]
        public override double EndingWidth
        {
            // Reads 0 until set, matching the declared default.
            get => base.EndingWidth;
            set => base.EndingWidth = value;
        }  

        /// <summary>
        /// Gets starting width (optional; default = 0)
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDb3dPolylineVertex", HasDefaultValue = true)]
        public override double StartingWidth
        {
            get => base.StartingWidth;
            set => base.StartingWidth = value;
        }

        /// <summary>
        /// Gets flags. Bit-coded; default = 0:
        /// 1 = Extra vertex created by curve-fitting. 2 = curve-fit tangent defined for this vertex.
        /// A curve-fit tangent direction of 0 may be omitted from the DXF output,
        /// but is significant if this bit is set.
        /// 4 = Not used. 8 = This vertex is the spline frame control point. 
        /// These are not meant to be stored in the drawing database, but rather represent a spline frame control point
        /// that was not used to modify the polyline.
        /// 16 = 3D Polyline vertex. 32 = 3D polygon mesh. 64 = Polyface mesh vertex.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDb3dPolylineVertex")]
        public override short? Flags
        {
            // The bit meanings apply to the stored short. A set value of 0 is kept apart from no
            // value, which reads as null.
            get => base.Flags;
            set => base.Flags = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index1.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDb3dPolylineVertex")]
        public override short? MeshVertexIndex1
        {
            // Codes 71 to 74 each read null until set.
            get => base.MeshVertexIndex1;
            set => base.MeshVertexIndex1 = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index2.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDb3dPolylineVertex")]
        public override short? MeshVertexIndex2
        {
            get => base.MeshVertexIndex2;
            set => base.MeshVertexIndex2 = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index3.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDb3dPolylineVertex")]
        public override short? MeshVertexIndex3
        {
            get => base.MeshVertexIndex3;
            set => base.MeshVertexIndex3 = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index4.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDb3dPolylineVertex")]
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
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.Optional, "AcDb3dPolylineVertex")]
        public override int? VertexId
        {
            // Group code 91 holds a 32-bit value, hence int rather than short. Nothing here checks
            // bit 128 of Flags before reading or writing it.
            get => base.VertexId;
            set => base.VertexId = value;
        }

        /// <summary>
        /// Gets the object type.
        /// </summary>       
        internal override AcDbObjectType GetObjectType() => AcDbObjectType.VERTEX_3D;

        /// <summary>
        /// Clone object values to another object
        /// </summary>
        /// <param name="inSource">Source object to copy from</param>
        internal override void CopyFrom(CadObjectBase inSource)
        {
            // Entity-level state is copied first. Vertex fields follow only when the source is
            // also a Cad3DVertex.
            base.CopyFrom(inSource);
            // For a source of any other type, this method copies none of the vertex fields.
            if (inSource is Cad3DVertex typedEnt)
            {
                CopyVertexState(typedEnt);
            }
        }
    }
}
