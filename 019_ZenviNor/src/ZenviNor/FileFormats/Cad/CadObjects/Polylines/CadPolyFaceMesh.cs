/*
 * Maps a polyface mesh onto the shared polyline base class. Each property override only forwards
 * to the base storage. Each override exists to attach its own attribute, which gives a group code,
 * whether the value is required or optional, and the AcDbPolyFaceMesh marker. The entity type name
 * stays POLYLINE, while GetObjectType returns a polyface-specific code.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.Generic;

namespace ZenviNor.FileFormats.Cad.CadObjects.Polylines
{
    [ComVisible(false)]
    public class CadPolyFaceMesh : CadPolylineBase
    {
        /// <summary>
        /// The getter returns a constant, so reading TypeName on this class always gives POLYLINE,
        /// the same name as other polylines.
        /// </summary>
        public override CadEntityTypeName TypeName => CadEntityTypeName.POLYLINE;

        /// <summary>
        /// The extrusion vector takes three codes, one per coordinate, and unlike the other
        /// optional overrides it declares no default value.
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230,
            CadParameterType.Optional, "AcDbPolyFaceMesh", false) ]
        public override Cad3DPoint ExtrusionDirection { get=> base.ExtrusionDirection; set => base.ExtrusionDirection = value; }

        /// <summary>
        /// Elevation is the only property in this class marked MustHave. Every other property here
        /// is Optional.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbPolyFaceMesh")]
        public override double Elevation { get => base.Elevation; set => base.Elevation = value; }

        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbPolyFaceMesh", HasDefaultValue = true)]
        public override double EndWidth { get => base.EndWidth; set => base.EndWidth = value; }

        /// <summary>
        /// This override stays internal while the others are public, because an override must keep
        /// the access of the base member.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbPolyFaceMesh", HasDefaultValue = true)]
        internal override short PolylineFlags { get => base.PolylineFlags; set => base.PolylineFlags = value; }

        /// <summary>
        /// The M and N vertex counts are separate codes, 071 and 072, and both are optional with
        /// default values.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbPolyFaceMesh", HasDefaultValue = true)]
        public override short MeshMVertexCount { get => base.MeshMVertexCount; set => base.MeshMVertexCount = value; }

        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDbPolyFaceMesh", HasDefaultValue = true)]
        public override short MeshNVertexCount { get => base.MeshNVertexCount; set => base.MeshNVertexCount = value; }

        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDbPolyFaceMesh", HasDefaultValue = true)]
        public override double StartWidth { get => base.StartWidth; set => base.StartWidth = value; }

        /// <summary>
        /// The surface densities and surface type are likewise stored in the base class. This class
        /// only retags them.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDbPolyFaceMesh", HasDefaultValue = true)]
        public override short SurfaceMDensity { get => base.SurfaceMDensity; set => base.SurfaceMDensity = value; }

        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDbPolyFaceMesh", HasDefaultValue = true)]
        public override short SurfaceNDensity { get => base.SurfaceNDensity; set => base.SurfaceNDensity = value; }

        [CadShort(CadEntityAttribute.Cad075, CadParameterType.Optional, "AcDbPolyFaceMesh", HasDefaultValue = true)]
        public override short SurfaceType { get => base.SurfaceType; set => base.SurfaceType = value; }

        [CadDouble(CadEntityAttribute.Cad039, CadParameterType.Optional, "AcDbPolyFaceMesh", HasDefaultValue = true)]
        public override double Thickness { get => base.Thickness; set => base.Thickness = value; }

        /// <summary>
        /// This method gives the polyface-specific object type. TypeName alone does not supply it,
        /// since TypeName is only POLYLINE.
        /// </summary>
        internal override Dwg.AcDBObjects.AcDbObjectType GetObjectType()
        {
            return Dwg.AcDBObjects.AcDbObjectType.POLYLINE_PFACE;
        }
    }
}
