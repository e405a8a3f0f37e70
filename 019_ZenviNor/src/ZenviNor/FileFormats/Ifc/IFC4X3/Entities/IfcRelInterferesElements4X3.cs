using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelInterferesElements in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelInterferesElements4X3 : IfcRelConnects4X3 {
private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInterferenceSelect4X3 genb;
private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInterferenceSelect4X3 genc;
private IfcConnectionGeometry4X3 gend;
private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 gene;
private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLogical4X3 genf;
private IfcSpatialZone4X3 geng;

#region Properties

/// <summary>
/// Attribute RelatingElement
/// </summary>
[EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInterferenceSelect4X3 RelatingElement {
            get {
                return genb;
            }
            set {
                genb = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatedElement
/// </summary>
[EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInterferenceSelect4X3 RelatedElement {
            get {
                return genc;
            }
            set {
                genc = value;
            }
        }
        
        
/// <summary>
/// Attribute InterferenceGeometry
/// </summary>
[EntityAttribute]
        public IfcConnectionGeometry4X3 InterferenceGeometry {
            get {
                return gend;
            }
            set {
                gend = value;
            }
        }
        
        
/// <summary>
/// Attribute InterferenceType
/// </summary>
[EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 InterferenceType {
            get {
                return gene;
            }
            set {
                gene = value;
            }
        }
        
        
/// <summary>
/// Attribute ImpliedOrder
/// </summary>
[EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLogical4X3 ImpliedOrder {
            get {
                return genf;
            }
            set {
                genf = value;
            }
        }
        
        
/// <summary>
/// Attribute InterferenceSpace
/// </summary>
[EntityAttribute]
        public IfcSpatialZone4X3 InterferenceSpace {
            get {
                return geng;
            }
            set {
                geng = value;
            }
        }
        #endregion
}
}
