using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //*ENTITY

    //IfcAddress
    //*SUBTYPE OF
    //IfcEntityBase
    //*SUPERTYPE OF (ONEOF(IfcPostalAddress, IfcTelecomAddress))

    //*ATTRIBUTES 

    //  Purpose : OPTIONAL IfcAddressTypeEnum
    //  Description : OPTIONAL IfcText
    //  UserDefinedPurpose : OPTIONAL IfcLabel
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcAddress : IfcEntityBase
    {
        [IfcProperty]
        public System.Nullable<IfcAddressTypeEnum> Purpose { get; set; }
        [IfcProperty]
        public IfcText Description { get; set; }
        [IfcProperty]
        public IfcLabel UserDefinedPurpose { get; set; }
        //		INVERSE ATTRIBUTES

        //		OfPerson : SET [0..1] OF IfcPerson
        private Boolean ofPerson(IfcPerson q)
        {
            return (q.Addresses != null) && q.Addresses.Contains(this);
        }
        //		OfOrganization : SET [0..1] OF IfcOrganization
        private Boolean ofOrganization(IfcOrganization q)
        {
            return (q.Addresses != null) && q.Addresses.Contains(this);
        }
    }
}
