using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcResourceLevelRelationship: IfcEntityBase
    {
        private Types.IfcLabel _Name;
        private Types.IfcText _Description;
        [EntityAttribute]
        public Types.IfcLabel Name {get { return _Name;  } set {  _Name = value;} }
        [EntityAttribute]
        public Types.IfcText Description {get { return _Description;  } set {  _Description = value;} }
    }
    
}
