using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.Primitives;

namespace ZenviNor.FileFormats.Cad.CadObjects.Polylines
{
    /// <summary>
    ///  Represents a 3D polyline.
    /// </summary>
    [ComVisible(false)]
    public class CadPolyline3D : CadPolylineBase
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
            // POLYLINE_3D tells this kind apart from the flat and mesh polylines, which share the
            // POLYLINE type name.
            return AcDbObjectType.POLYLINE_3D;
        }

        /// <summary>
        /// Gets or sets the extrusion direction.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, CadParameterType.Optional, "AcDb3dPolyline", false)]
        public override Cad3DPoint ExtrusionDirection
        {
            // This override binds group codes 210, 220 and 230 to the base value under the
            // AcDb3dPolyline marker; nothing is stored here.
            get { return base.ExtrusionDirection; }
            set { base.ExtrusionDirection = value; }
        }

        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDb3dPolyline")]
        public override double Elevation
        {
            // Group code 30 is the one MustHave value in this subclass.
            get { return base.Elevation; }
            set { base.Elevation = value; }
        }

        /// <summary>
        /// Gets or sets the width of the end.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDb3dPolyline", HasDefaultValue = true)]
        public override double EndWidth
        {
            get { return base.EndWidth; }
            set { base.EndWidth = value; }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDb3dPolyline", HasDefaultValue = true)]
        internal override Int16 Flags
        {
            get { return base.Flags; }
            set { base.Flags = value; }
        }

        /// <summary>
        /// Gets or sets the mesh M vertex count.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDb3dPolyline", HasDefaultValue = true)]
        public override Int16 MeshMVertexCount
        {
            get { return base.MeshMVertexCount; }
            set { base.MeshMVertexCount = value; }
        }

        /// <summary>
        /// Gets or sets the mesh n vertex count.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDb3dPolyline", HasDefaultValue = true)]
        public override Int16 MeshNVertexCount
        {
            get { return base.MeshNVertexCount; }
            set { base.MeshNVertexCount = value; }
        }

        /// <summary>
        /// Gets or sets the width of the start.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDb3dPolyline", HasDefaultValue = true)]
        public override double StartWidth
        {
            get { return base.StartWidth; }
            set { base.StartWidth = value; }
        }

        /// <summary>
        /// Gets or sets the surface M density.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDb3dPolyline", HasDefaultValue = true)]
        public override Int16 SurfaceMDensity
        {
            get { return base.SurfaceMDensity; }
            set { base.SurfaceMDensity = value; }
        }

        /// <summary>
        /// Gets or sets the surface n density.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDb3dPolyline", HasDefaultValue = true)]
        public override Int16 SurfaceNDensity
        {
            get { return base.SurfaceNDensity; }
            set { base.SurfaceNDensity = value; }
        }

        /// <summary>
        /// Gets or sets the type of the surface.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad075, CadParameterType.Optional, "AcDb3dPolyline", HasDefaultValue = true)]
        public override Int16 SurfaceType
        {
            get { return base.SurfaceType; }
            set { base.SurfaceType = value; }
        }

        /// <summary>
        /// Gets or sets the thickness.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad039, CadParameterType.Optional, "AcDb3dPolyline", HasDefaultValue = true)]
        public override double Thickness
        {
            get { return base.Thickness; }
            set { base.Thickness = value; }
        }

        /// <summary>
        /// Determines whether the polyline can be placed into a block.
        /// </summary>
        /// <param name="rb">The block dictionary.</param>
        /// <param name="optimized">Whether optimized processing is used.</param>
        /// <returns>Always true.</returns>
        internal override bool IsInBlock(CadBlockDictionary rb, bool optimized)
        {
            // The polyline is accepted into any block; the dictionary and the optimized flag have
            // no effect.
            return true;
        }

        /// <summary>
        /// Transforms the polyline vertices by the given matrix.
        /// </summary>
        /// <param name="matrix">The transformation matrix.</param>
        /// <param name="insert">The insert object.</param>
        internal override void Explode(Matrix4 matrix, CadInsertObject insert)
        {
            Point3D pt = new Point3D();
            for (int i = 0; i < ChildObjects.Count; i++)
            {
                // The SEQEND marker has no location and is skipped. Every other child must be a
                // CadVertexBase, or the cast throws InvalidCastException. An empty child list
                // leaves the polyline unchanged.
                if (!(ChildObjects[i] is CadSeqend))
                {
                    CadVertexBase vertex = (CadVertexBase)ChildObjects[i];
                    Point3D sourcePoint = vertex.LocationPoint.ToPoint3D();
                    pt = sourcePoint;
                    // The matrix is applied to the full point, so a rotation or scaling still uses
                    // the source Z when computing X and Y.
                    pt.Transform(matrix);
                    // Z is taken from the transformed point, as X and Y are. With a matrix that
                    // translates by (10, 5, 2), a vertex at (1, 2, 3) ends at (11, 7, 5). Vertices
                    // change in place, so a second call transforms X, Y and Z again.
                    vertex.LocationPoint = new Cad3DPoint(pt.X, pt.Y, pt.Z);
                }
            }
        }
    }
}
