using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelSequence in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelSequence4X3 : IfcRelConnects4X3 {
private IfcProcess4X3 genp;
private IfcProcess4X3 genq;
private IfcLagTime4X3 genr;
private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSequenceEnum4X3> gens;
private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 gent;

#region Properties

/// <summary>
/// Attribute RelatingProcess
/// </summary>
[EntityAttribute]
        public IfcProcess4X3 RelatingProcess {
            get {
                return genp;
            }
            set {
                genp = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatedProcess
/// </summary>
[EntityAttribute]
        public IfcProcess4X3 RelatedProcess {
            get {
                return genq;
            }
            set {
                genq = value;
            }
        }
        
        
/// <summary>
/// Attribute TimeLag
/// </summary>
[EntityAttribute]
        public IfcLagTime4X3 TimeLag {
            get {
                return genr;
            }
            set {
                genr = value;
            }
        }
        
        
/// <summary>
/// Attribute SequenceType
/// </summary>
[EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSequenceEnum4X3> SequenceType {
            get {
                return gens;
            }
            set {
                gens = value;
            }
        }
        
        
/// <summary>
/// Attribute UserDefinedSequenceType
/// </summary>
[EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 UserDefinedSequenceType {
            get {
                return gent;
            }
            set {
                gent = value;
            }
        }
        #endregion
}
}
