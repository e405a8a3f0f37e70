using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>IfcResourceConstraintRelationship defines how a resource (IfcResource) is related to a constraint (IfcConstraint).</para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcResourceConstraintRelationship: IfcResourceLevelRelationship
    {
        private IfcConstraint _RelatingConstraint;
        private IfcCollection<IfcResourceObjectSelect> _RelatedResourceObjects;
        [EntityAttribute]
        public IfcConstraint RelatingConstraint {get { return _RelatingConstraint;  } set {  _RelatingConstraint = value;} }
        [EntityAttribute]
        [IfcEntityListProperty(ItemType = typeof(IfcResourceObjectSelect))]
        public IfcCollection<IfcResourceObjectSelect> RelatedResourceObjects {get { return _RelatedResourceObjects;  } set {  _RelatedResourceObjects = value;} }
    }
    
}
