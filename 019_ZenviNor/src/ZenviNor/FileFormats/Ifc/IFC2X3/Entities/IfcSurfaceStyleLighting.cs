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
    public class IfcSurfaceStyleLighting : IfcEntityBase {
        private IfcColourRgb diffuseTransmissionColour;
        private IfcColourRgb diffuseReflectionColour;
        private IfcColourRgb transmissionColour;
        private IfcColourRgb reflectanceColour;

        [DirectAttribute]
        public IfcColourRgb DiffuseTransmissionColour {
            get {
                return this.diffuseTransmissionColour;
            }

            set {
                this.diffuseTransmissionColour = value;
            }
        }

        [DirectAttribute]
        public IfcColourRgb DiffuseReflectionColour {
            get {
                return this.diffuseReflectionColour;
            }

            set {
                this.diffuseReflectionColour = value;
            }
        }

        [DirectAttribute]
        public IfcColourRgb TransmissionColour {
            get {
                return this.transmissionColour;
            }

            set {
                this.transmissionColour = value;
            }
        }

        [DirectAttribute]
        public IfcColourRgb ReflectanceColour {
            get {
                return this.reflectanceColour;
            }

            set {
                this.reflectanceColour = value;
            }
        }
    }
}
