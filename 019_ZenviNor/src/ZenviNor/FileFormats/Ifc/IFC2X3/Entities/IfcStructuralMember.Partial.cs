using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcStructuralMember : IfcStructuralItem
    {
        private bool IsRelatedMember(IfcRelConnectsStructuralElement relation) { return relation.RelatedStructuralMember != null && relation.RelatedStructuralMember.Equals(this); } private bool IsRelatingMember(IfcRelConnectsStructuralMember relation) { return relation.RelatingStructuralMember != null && relation.RelatingStructuralMember.Equals(this); }
    }
}
