using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.Vertices
{
    /// <summary>
    /// Class for CAD Polyface mesh vertex AcDbPolyFaceMeshVertex entity
    /// </summary>
    [ComVisible(false)]
    public class CadVertexPolyFaceMesh : CadVertexBase
    {
        /// <summary>
        /// CAD entity location point. [Always 3] Vertex location.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbPolyFaceMeshVertex", false)]
        public override Cad3DPoint LocationPoint
        {
            // The override keeps storage in the base class and only adds the binding of group
            // codes 10, 20 and 30 under the AcDbPolyFaceMeshVertex subclass marker as a required
            // field.
            get { return base.LocationPoint; }
            set { base.LocationPoint = value; }
        }
        /// <summary>
        /// Line bulge (optional; default = 0). Present only if not 0.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.Optional, "AcDbPolyFaceMeshVertex", HasDefaultValue = true)]
        public override double Bugle
        {
            // Declared optional with a default, which fits the rule in the doc comment that group
            // 42 appears only when the value is nonzero.
            get { return base.Bugle; }
            set { base.Bugle = value; }
        }
        /// <summary>
        /// Curve fit tangent direction. Present only if this field is set.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.Optional, "AcDbPolyFaceMeshVertex")]
        public override double? CurveFitTangentDirection
        {
            // Nullable, so a missing group 50 reads as null and stays distinct from an explicit 0,
            // which still matters when flag bit 2 is set.
            get { return base.CurveFitTangentDirection; }
            set { base.CurveFitTangentDirection = value; }
        }
        /// <summary>
        /// Default ending width (optional; default = 0). Present only if not 0.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbPolyFaceMeshVertex", HasDefaultValue = true)]
        public override double EndingWidth
        {
            get { return base.EndingWidth; }
            set { base.EndingWidth = value; }
        }
        /// <summary>
        /// Default starting width (optional; default = 0). Present only if not 0.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDbPolyFaceMeshVertex", HasDefaultValue = true)]
        public override double StartingWidth
        {
            get { return base.StartingWidth; }
            set { base.StartingWidth = value; }
        }
        /// <summary>
        /// Vertex flags (bit-coded); default = 0:
        /// <para>1 = Extra vertex created by curve-fitting</para>
        /// <para>2 = Curve-fit tangent defined for this vertex. A curve-fit tangent direction of 0 may be omitted from the DXF output but is significant if this bit is set.</para>
        /// <para>4 = Spline vertex created by spline-fitting</para>
        /// <para>8 = Spline frame control point</para>
        /// <para>16 = 3D polyline vertex</para>
        /// <para>32 = 3D polygon mesh</para>
        /// <para>64 = Polyface mesh vertex</para>
        /// <para>128 = Position defined by Location point.</para>
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbPolyFaceMeshVertex")]
        public override short? Flags
        {
            // Nullable, so a vertex with no group 70 can be told apart from one whose flags are
            // written as 0.
            get { return base.Flags; }
            set { base.Flags = value; }
        }
        /// <summary>
        /// Polyface mesh vertex. Vertex index; present only if this field is nonzero.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbPolyFaceMeshVertex")]
        public override short? MeshVertexIndex1
        {
            // Null means the group was absent; an explicit 0 stays distinct from null. The same
            // rule holds for the other three index fields.
            get { return base.MeshVertexIndex1; }
            set { base.MeshVertexIndex1 = value; }
        }

        /// <summary>
        /// For a polyface mesh, vertex index of second vertex of a face(RL entity MeshVertexIndexes) (see MeshVertexIndex1)
        /// </summary>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDbPolyFaceMeshVertex")]
        public override short? MeshVertexIndex2
        {
            get { return base.MeshVertexIndex2; }
            set { base.MeshVertexIndex2 = value; }
        }

        /// <summary>
        /// For a 3D mesh, vertex index of third vertex of a face(see MeshVertexIndex1)
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDbPolyFaceMeshVertex")]
        public override short? MeshVertexIndex3
        {
            get { return base.MeshVertexIndex3; }
            set { base.MeshVertexIndex3 = value; }
        }

        /// <summary>
        /// For a 3D mesh, vertex index of fourth vertex of a face(see MeshVertexIndex1)
        /// </summary>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDbPolyFaceMeshVertex")]
        public override short? MeshVertexIndex4
        {
            get { return base.MeshVertexIndex4; }
            set { base.MeshVertexIndex4 = value; }
        }

        /// <summary>
        /// Vertex identifier (optional). Not maintained during successive AutoCAD sessions.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.Optional, "AcDbPolyFaceMeshVertex")]
        public override int? VertexId
        {
            get { return base.VertexId; }
            set { base.VertexId = value; }
        }

        /// <summary>
        /// The type comes from the class alone; it is VERTEX_PFACE whatever the Flags bits say.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.VERTEX_PFACE;
        }

        /// <summary>
        /// The base part is always copied first. Vertex state is copied only when the source is
        /// also a polyface mesh vertex. Any other source copies just the base part and does not
        /// throw.
        /// </summary>
        internal override void CopyFrom(CadObjectBase cadObjectBase)
        {
            base.CopyFrom(cadObjectBase);
            CadVertexPolyFaceMesh cadVertexPolyFaceMesh = cadObjectBase as CadVertexPolyFaceMesh;
            if (cadVertexPolyFaceMesh != null)
                CopyVertexState(cadVertexPolyFaceMesh);
        }
    }
}
