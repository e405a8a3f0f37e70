using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.Vertices
{
    /// <summary>
    /// Represents a PolyFace fase in a Cad drawing.
    /// </summary>
    [ComVisible(false)]
    public class CadFaceRecord : CadVertexBase
    {
        /// <summary>
        /// Gets 3d point of a Vertex. (code 10, 20, 30)  
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030,
            CadParameterType.MustHave,
            "AcDbFaceRecord", false)]
        public override Cad3DPoint LocationPoint
        {
            // Storage stays in the base. The override tags codes 10/20/30 with the AcDbFaceRecord
            // marker, as a MustHave value.
            get => base.LocationPoint;
            set => base.LocationPoint = value;
        }

        /// <summary>
        /// Gets bugle (optional; default = 0).
        /// The bulge is the tangent of one fourth the included angle for an arc segment, made negative if the arc goes clockwise from the start point to the endpoint.
        /// A bulge of 0 indicates a straight segment, and a bulge of 1 is a semicircle
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.Optional, "AcDbFaceRecord", HasDefaultValue = true)]
        public override double Bugle
        {
            // Reads 0 when unset, which is what HasDefaultValue on this attribute declares.
            get => base.Bugle;
            set => base.Bugle = value;
        }

        /// <summary>
        /// Gets curve fit tangent direction
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.Optional, "AcDbFaceRecord")]
        public override double? CurveFitTangentDirection
        {
            // Null until set, since this attribute declares no default.
            get => base.CurveFitTangentDirection;
            set => base.CurveFitTangentDirection = value;
        }

        /// <summary>
        /// Gets ending width (optional; default = 0)
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbFaceRecord", HasDefaultValue = true)]
        public override double EndingWidth
        {
            get => base.EndingWidth;
            set => base.EndingWidth = value;
        }

        /// <summary>
        /// Gets starting width (optional; default = 0)
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDbFaceRecord", HasDefaultValue = true)]
        public override double StartingWidth
        {
            get => base.StartingWidth;
            set => base.StartingWidth = value;
        }

        /// <summary>
        /// Gets flags. Always 128 for a PFace building vertex record.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbFaceRecord")]
        public override short? Flags
        {
            // The setter stores any short, and the getter returns null until one is set.
            get => base.Flags;
            set => base.Flags = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index1.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbFaceRecord")]
        public override short? MeshVertexIndex1
        {
            // Codes 71 to 74 are the four index slots of the record. Each reads null until set,
            // and short.MinValue can never be held as a real index.
            get => base.MeshVertexIndex1;
            set => base.MeshVertexIndex1 = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index2.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDbFaceRecord")]
        public override short? MeshVertexIndex2
        {
            get => base.MeshVertexIndex2;
            set => base.MeshVertexIndex2 = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index3.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDbFaceRecord")]
        public override short? MeshVertexIndex3
        {
            get => base.MeshVertexIndex3;
            set => base.MeshVertexIndex3 = value;
        }

        /// <summary>
        /// Gets or sets the mesh vertex index4.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDbFaceRecord")]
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
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.Optional, "AcDbFaceRecord")]
        public override int? VertexId
        {
            get => base.VertexId;
            // Null until set. Nothing here checks bit 128 of Flags before reading or writing it.
            set => base.VertexId = value;
        }

        /// <summary>
        /// Gets the object type.
        /// </summary>       
        internal override AcDbObjectType GetObjectType() => AcDbObjectType.VERTEX_PFACE_FACE;

        /// <summary>
        /// Clone object values to another object
        /// </summary>
        /// <param name="inSource">Source object to copy from</param>
        internal override void CopyFrom(CadObjectBase inSource)
        {
            // Base entity state is copied first. Vertex fields follow only when the source is also
            // a CadFaceRecord.
            base.CopyFrom(inSource);
            if (inSource is CadFaceRecord typedEnt)
            {
                // Raw fields are copied, so unset values stay unset instead of turning into 0.
                CopyVertexState(typedEnt);
            }
        }
    }
}
