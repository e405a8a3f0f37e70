using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Polylines
{
    /// <summary>
    ///  Polyline that represents a 3D polygon mesh.
    /// </summary>
    [ComVisible(false)]
    public class CadPolygonMesh : CadPolylineBase
    {
        /// <summary>
        /// Gets the type name.
        /// </summary>
        /// <value>
        /// The type name.
        /// </value>
        public override CadEntityTypeName TypeName => CadEntityTypeName.POLYLINE;

        /// <summary>
        /// Gets the object type.
        /// </summary>
        /// <returns>
        /// The object type.
        /// </returns>
        internal override AcDbObjectType GetObjectType()
        {
            // All three heavy polyline kinds report the same POLYLINE type name. This object type
            // is the only thing here that marks the entity as a polygon mesh rather than a flat or
            // 3D polyline.
            return AcDbObjectType.POLYLINE_MESH;
        }

        /// <summary>
        /// Gets or sets the extrusion direction.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, CadParameterType.Optional, "AcDbPolygonMesh", false)]
        public override Cad3DPoint ExtrusionDirection
        {
            // These overrides store nothing of their own. Each one ties a base value to its group
            // code under the AcDbPolygonMesh subclass marker. Here, codes 210, 220 and 230 carry
            // the X, Y and Z of the direction.
            get { return base.ExtrusionDirection; }
            set { base.ExtrusionDirection = value; }
        }

        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbPolygonMesh")]
        public override double Elevation
        {
            // Elevation, group code 30, is the only MustHave value in this subclass; every other
            // property here is Optional.
            get { return base.Elevation; }
            set { base.Elevation = value; }
        }

        /// <summary>
        /// Gets or sets the width of the end.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbPolygonMesh", HasDefaultValue = true)]
        public override double EndWidth
        {
            get { return base.EndWidth; }
            set { base.EndWidth = value; }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbPolygonMesh", HasDefaultValue = true)]
        internal override Int16 Flags
        {
            // Flags stays internal while the other coded values are public, so outside callers
            // cannot set group code 70 directly.
            get { return base.Flags; }
            set { base.Flags = value; }
        }

        /// <summary>
        /// Gets or sets the mesh M vertex count.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbPolygonMesh", HasDefaultValue = true)]
        public override Int16 MeshMVertexCount
        {
            // Group codes 71 and 72 hold the M and N vertex counts as 16-bit values, so each count
            // is capped at 32767.
            get { return base.MeshMVertexCount; }
            set { base.MeshMVertexCount = value; }
        }

        /// <summary>
        /// Gets or sets the mesh n vertex count.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDbPolygonMesh", HasDefaultValue = true)]
        public override Int16 MeshNVertexCount
        {
            get { return base.MeshNVertexCount; }
            set { base.MeshNVertexCount = value; }
        }

        /// <summary>
        /// Gets or sets the width of the start.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDbPolygonMesh", HasDefaultValue = true)]
        public override double StartWidth
        {
            get { return base.StartWidth; }
            set { base.StartWidth = value; }
        }

        /// <summary>
        /// Gets or sets the surface M density.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDbPolygonMesh", HasDefaultValue = true)]
        public override Int16 SurfaceMDensity
        {
            get { return base.SurfaceMDensity; }
            set { base.SurfaceMDensity = value; }
        }

        /// <summary>
        /// Gets or sets the surface n density.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDbPolygonMesh", HasDefaultValue = true)]
        public override Int16 SurfaceNDensity
        {
            get { return base.SurfaceNDensity; }
            set { base.SurfaceNDensity = value; }
        }

        /// <summary>
        /// Gets or sets the type of the surface.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad075, CadParameterType.Optional, "AcDbPolygonMesh", HasDefaultValue = true)]
        public override Int16 SurfaceType
        {
            get { return base.SurfaceType; }
            set { base.SurfaceType = value; }
        }

        /// <summary>
        /// Gets or sets the thickness.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad039, CadParameterType.Optional, "AcDbPolygonMesh", HasDefaultValue = true)]
        public override double Thickness
        {
            get { return base.Thickness; }
            set { base.Thickness = value; }
        }

    }
}
