using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcResource: IfcObject
    {
        private Types.IfcIdentifier _Identification;
        private Types.IfcText _LongDescription;
        [EntityAttribute]
        public Types.IfcIdentifier Identification {get { return _Identification;  } set {  _Identification = value;} }
        [EntityAttribute]
        public Types.IfcText LongDescription {get { return _LongDescription;  } set {  _LongDescription = value;} }

        

        #region Inverse Attribute Semantics

        private bool __IsCorrectObjectAssignment(IfcRelAssignsToResource x) => (x.RelatingResource != null && x.RelatingResource.Equals(this));    
        #endregion
    }
    
}
