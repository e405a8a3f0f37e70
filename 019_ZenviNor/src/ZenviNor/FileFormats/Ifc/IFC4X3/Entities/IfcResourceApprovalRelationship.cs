using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>IfcResourceApprovalRelationship defines how a resource (IfcResource) is related to an approval (IfcApproval).</para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcResourceApprovalRelationship: IfcResourceLevelRelationship
    {
        private IfcCollection<IfcResourceObjectSelect> _RelatedResourceObjects;
        private IfcApproval _RelatingApproval;
        [EntityAttribute]
        [IfcEntityListProperty(ItemType = typeof(IfcResourceObjectSelect))]
        public IfcCollection<IfcResourceObjectSelect> RelatedResourceObjects {get { return _RelatedResourceObjects;  } set {  _RelatedResourceObjects = value;} }
        [EntityAttribute]
        public IfcApproval RelatingApproval {get { return _RelatingApproval;  } set {  _RelatingApproval = value;} }
    }
    
}
