using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelNests in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelNests4X3 : IfcRelDecomposes4X3 {
private IfcObjectDefinition4X3 genh;
private IfcCollection<IfcObjectDefinition4X3> geni;

#region Properties

/// <summary>
/// Attribute RelatingObject
/// </summary>
[EntityAttribute]
        public IfcObjectDefinition4X3 RelatingObject {
            get {
                return genh;
            }
            set {
                genh = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatedObjects
/// </summary>
[EntityAttribute]
        [TypeReference(TargetType = typeof(IfcObjectDefinition4X3))]         
        public IfcCollection<IfcObjectDefinition4X3> RelatedObjects {
            get {
                return geni;
            }
            set {
                geni = value;
            }
        }
        #endregion
}
}
