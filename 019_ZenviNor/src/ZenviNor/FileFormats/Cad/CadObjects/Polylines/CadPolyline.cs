using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.Primitives;

namespace ZenviNor.FileFormats.Cad.CadObjects.Polylines
{
    /// <summary>
    /// The most flexible kind of polyline consists of one or more vertex objects, each of which stores location, 
    /// starting width, ending width and bulge (for a curved segment) information. 
    /// Sometimes called a heavy-weight polyline, a POLYLINE entity is used to create three-dimensional polylines, polyhedral meshes and polygon meshes.
    /// </summary>
    [ComVisible(false)]
    public class CadPolyline : CadPolylineBase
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
            // This kind shares the POLYLINE type name with the 3D and mesh kinds, so POLYLINE_2D
            // is what identifies it as the flat kind.
            return AcDbObjectType.POLYLINE_2D;
        }

        /// <summary>
        /// Gets or sets the extrusion direction.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, CadParameterType.Optional, "AcDb2dPolyline", false)]
        public override Cad3DPoint ExtrusionDirection
        {
            // These overrides only bind the base values to group codes under the AcDb2dPolyline
            // marker; storage stays in the base class.
            get { return base.ExtrusionDirection; }
            set { base.ExtrusionDirection = value; }
        }

        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDb2dPolyline")]
        public override double Elevation
        {
            // Group code 30 is MustHave here, the only required value of this subclass.
            get { return base.Elevation; }
            set { base.Elevation = value; }
        }

        /// <summary>
        /// Gets or sets the width of the end.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDb2dPolyline", HasDefaultValue = true)]
        public override double EndWidth
        {
            get { return base.EndWidth; }
            set { base.EndWidth = value; }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDb2dPolyline", HasDefaultValue = true)]
        internal override Int16 Flags
        {
            get { return base.Flags; }
            set { base.Flags = value; }
        }

        /// <summary>
        /// Gets or sets the mesh M vertex count.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDb2dPolyline", HasDefaultValue = true)]
        public override Int16 MeshMVertexCount
        {
            get { return base.MeshMVertexCount; }
            set { base.MeshMVertexCount = value; }
        }

        /// <summary>
        /// Gets or sets the mesh n vertex count.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDb2dPolyline", HasDefaultValue = true)]
        public override Int16 MeshNVertexCount
        {
            get { return base.MeshNVertexCount; }
            set { base.MeshNVertexCount = value; }
        }

        /// <summary>
        /// Gets or sets the width of the start.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDb2dPolyline", HasDefaultValue = true)]
        public override double StartWidth
        {
            get { return base.StartWidth; }
            set { base.StartWidth = value; }
        }

        /// <summary>
        /// Gets or sets the surface M density.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDb2dPolyline", HasDefaultValue = true)]
        public override Int16 SurfaceMDensity
        {
            get { return base.SurfaceMDensity; }
            set { base.SurfaceMDensity = value; }
        }

        /// <summary>
        /// Gets or sets the surface n density.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDb2dPolyline", HasDefaultValue = true)]
        public override Int16 SurfaceNDensity
        {
            get { return base.SurfaceNDensity; }
            set { base.SurfaceNDensity = value; }
        }

        /// <summary>
        /// Gets or sets the type of the surface.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad075, CadParameterType.Optional, "AcDb2dPolyline", HasDefaultValue = true)]
        public override Int16 SurfaceType
        {
            get { return base.SurfaceType; }
            set { base.SurfaceType = value; }
        }

        /// <summary>
        /// Gets or sets the thickness.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad039, CadParameterType.Optional, "AcDb2dPolyline", HasDefaultValue = true)]
        public override double Thickness
        {
            get { return base.Thickness; }
            set { base.Thickness = value; }
        }

        /// <summary>
        /// Applies the given watermark target to this polyline.
        /// </summary>
        /// <param name="watermarkable">The watermark target.</param>
        /// <returns>Always true.</returns>
        internal override bool ShouldDraw(IWatermarkable watermarkable)
        {
            // The watermark target receives this polyline before the draw decision. The result is
            // true whatever the target does, so this check never hides a watermarked polyline.
            watermarkable.ApplyTo(this);
            return true;
        }

        /// <summary>
        /// Determines whether the polyline can be placed into a block.
        /// </summary>
        /// <param name="rb">The block dictionary.</param>
        /// <param name="optimized">Whether optimized processing is used.</param>
        /// <returns>Always true.</returns>
        internal override bool IsInBlock(CadBlockDictionary rb, bool optimized)
        {
            // The polyline is always accepted into a block; neither the dictionary nor the
            // optimized flag is consulted.
            return true;
        }

        /// <summary>
        /// Transforms the polyline vertices by the given matrix.
        /// </summary>
        /// <param name="matrix">The transformation matrix.</param>
        /// <param name="insert">The insert object.</param>
        internal override void Explode(Matrix4 matrix, CadInsertObject insert)
        {
            // This starting value is never read, because pt is reassigned from each vertex before
            // use.
            Point3D pt = new Point3D();
            for (int i = 0; i < ChildObjects.Count; i++)
            {
                // The SEQEND child closes the vertex list and has no location, so it is skipped.
                // Any other child is cast to CadVertexBase, and a child of another type throws
                // InvalidCastException. With no children, nothing changes.
                if (!(ChildObjects[i] is CadSeqend))
                {
                    CadVertexBase vertex = (CadVertexBase)ChildObjects[i];
                    Point3D sourcePoint = vertex.LocationPoint.ToPoint3D();
                    pt = sourcePoint;
                    // Transform changes pt in place, and the vertex sees the result only through
                    // the assignment below.
                    pt.Transform(matrix);
                    // Vertices are overwritten in place, so each call applies the matrix again.
                    // The transformed Z is kept: with a matrix that translates by (10, 5, 2), a
                    // vertex at (1, 2, 3) ends at (11, 7, 5).
                    vertex.LocationPoint = new Cad3DPoint(pt.X, pt.Y, pt.Z);
                }
            }
        }
    }
}
