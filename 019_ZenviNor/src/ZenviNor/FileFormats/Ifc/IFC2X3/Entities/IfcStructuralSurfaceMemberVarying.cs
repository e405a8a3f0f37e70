using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Actor;
using ZenviNor.FileFormats.Ifc.IFC2X3.ExternalReferenceResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.GeometricConstraintResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.GeometricModelResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.GeometryResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.ProductExtension;
using ZenviNor.FileFormats.Ifc.IFC2X3.RepresentationResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.StructuralElementsDomain;
using ZenviNor.FileFormats.Ifc.IFC2X3.TopologyResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IfcToCadConverter;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    [GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcStructuralSurfaceMemberVarying : IfcStructuralSurfaceMember {
        private IfcCollection<IfcPositiveLengthMeasure> subsequentThickness;
        private IfcShapeAspect varyingThicknessLocation;

        [DirectAttribute][InverseAttribute(ItemType = typeof(IfcPositiveLengthMeasure))]
        public IfcCollection<IfcPositiveLengthMeasure> SubsequentThickness {
            get {
                return this.subsequentThickness;
            }

            set {
                this.subsequentThickness = value;
            }
        }

        [DirectAttribute]
        public IfcShapeAspect VaryingThicknessLocation {
            get {
                return this.varyingThicknessLocation;
            }

            set {
                this.varyingThicknessLocation = value;
            }
        }
    }
}
