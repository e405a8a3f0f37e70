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
    public class IfcSurfaceCurveSweptAreaSolid : IfcSweptAreaSolid {
        private IfcCurve directrix;
        private IfcParameterValue startParam;
        private IfcParameterValue endParam;
        private IfcSurface referenceSurface;

        [DirectAttribute]
        public IfcCurve Directrix {
            get {
                return this.directrix;
            }

            set {
                this.directrix = value;
            }
        }

        [DirectAttribute]
        public IfcParameterValue StartParam {
            get {
                return this.startParam;
            }

            set {
                this.startParam = value;
            }
        }

        [DirectAttribute]
        public IfcParameterValue EndParam {
            get {
                return this.endParam;
            }

            set {
                this.endParam = value;
            }
        }

        [DirectAttribute]
        public IfcSurface ReferenceSurface {
            get {
                return this.referenceSurface;
            }

            set {
                this.referenceSurface = value;
            }
        }
    }
}
