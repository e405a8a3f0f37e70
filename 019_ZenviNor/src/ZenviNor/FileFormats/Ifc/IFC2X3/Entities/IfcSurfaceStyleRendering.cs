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
    public class IfcSurfaceStyleRendering : IfcSurfaceStyleShading {
        private IfcNormalisedRatioMeasure transparency;
        private IfcColourOrFactor diffuseColour;
        private IfcColourOrFactor transmissionColour;
        private IfcColourOrFactor diffuseTransmissionColour;
        private IfcColourOrFactor reflectionColour;
        private IfcColourOrFactor specularColour;
        private IfcSpecularHighlightSelect specularHighlight;
        private IfcReflectanceMethodEnum? reflectanceMethod;

        [DirectAttribute]
        public IfcNormalisedRatioMeasure Transparency {
            get {
                return this.transparency;
            }

            set {
                this.transparency = value;
            }
        }

        [DirectAttribute]
        public IfcColourOrFactor DiffuseColour {
            get {
                return this.diffuseColour;
            }

            set {
                this.diffuseColour = value;
            }
        }

        [DirectAttribute]
        public IfcColourOrFactor TransmissionColour {
            get {
                return this.transmissionColour;
            }

            set {
                this.transmissionColour = value;
            }
        }

        [DirectAttribute]
        public IfcColourOrFactor DiffuseTransmissionColour {
            get {
                return this.diffuseTransmissionColour;
            }

            set {
                this.diffuseTransmissionColour = value;
            }
        }

        [DirectAttribute]
        public IfcColourOrFactor ReflectionColour {
            get {
                return this.reflectionColour;
            }

            set {
                this.reflectionColour = value;
            }
        }

        [DirectAttribute]
        public IfcColourOrFactor SpecularColour {
            get {
                return this.specularColour;
            }

            set {
                this.specularColour = value;
            }
        }

        [DirectAttribute]
        public IfcSpecularHighlightSelect SpecularHighlight {
            get {
                return this.specularHighlight;
            }

            set {
                this.specularHighlight = value;
            }
        }

        [DirectAttribute]
        public IfcReflectanceMethodEnum? ReflectanceMethod {
            get {
                return this.reflectanceMethod;
            }

            set {
                this.reflectanceMethod = value;
            }
        }
    }
}
