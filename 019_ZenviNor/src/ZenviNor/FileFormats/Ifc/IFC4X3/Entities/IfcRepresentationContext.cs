using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>IfcRepresentationContext represents the context in which an object representation, such as for the IfcProduct, is defined. Users may also use IfcRepresentationContext to indicate the project or building discipline view, for example, architecture, engineering, interior design, electrical design or facility management.</para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcRepresentationContext: IfcEntityBase
    {
        private Types.IfcLabel _ContextIdentifier;
        private Types.IfcLabel _ContextType;
        [EntityAttribute]
        public Types.IfcLabel ContextIdentifier {get { return _ContextIdentifier;  } set {  _ContextIdentifier = value;} }
        [EntityAttribute]
        public Types.IfcLabel ContextType {get { return _ContextType;  } set {  _ContextType = value;} }

        

        #region Inverse Attribute Semantics

        private bool __IsDefinedInRepresentation(IfcRepresentation x) => (x.ContextOfItems != null && x.ContextOfItems.Equals(this));    
        #endregion
    }
    
}
