using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //*ENTITY

    //IfcActorRole
    //*SUBTYPE OF
    //IfcEntityBase

    //*ATTRIBUTES 

    //  Role : IfcRoleEnum
    //  UserDefinedRole : IfcLabel
    //  Description : OPTIONAL IfcText
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActorRole : IfcEntityBase
    {
        [IfcProperty]
        public System.Nullable<IfcRoleEnum> Role { get; set; }
        [IfcProperty]
        public IfcLabel UserDefinedRole { get; set; }
        [IfcProperty]
        public IfcText Description { get; set; }
        //		INVERSE ATTRIBUTES

        //		HasExternalReference : SET [0..1] OF IfcExternalReferenceRelationship
        private Boolean hasExternalReference(IfcExternalReferenceRelationship q)
        {
            return (q.RelatedResourceObjects == null) ? false : q.RelatedResourceObjects.Select<object>(a => a.Value).Contains(this);
        }
    }
}
