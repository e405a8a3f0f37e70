using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelProjectsElement in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelProjectsElement4X3 : IfcRelDecomposes4X3 {
private IfcElement4X3 genl;
private IfcFeatureElementAddition4X3 genm;

#region Properties

/// <summary>
/// Attribute RelatingElement
/// </summary>
[EntityAttribute]
        public IfcElement4X3 RelatingElement {
            get {
                return genl;
            }
            set {
                genl = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatedFeatureElement
/// </summary>
[EntityAttribute]
        public IfcFeatureElementAddition4X3 RelatedFeatureElement {
            get {
                return genm;
            }
            set {
                genm = value;
            }
        }
        #endregion
}
}
