using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //*ENTITY

    //IfcActor
    //*SUBTYPE OF
    //IfcObject

    //*ATTRIBUTES 

    //  TheActor : IfcActorSelect
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActor : IfcObject
    {
        [IfcProperty]
        public IfcActorSelect TheActor { get; set; }
        //		INVERSE ATTRIBUTES

        //		IsActingUpon : SET [0..*] OF IfcRelAssignsToActor
        private Boolean isActingUpon(IfcRelAssignsToActor q)
        {
            return (q.RelatingActor != null) && (q.RelatingActor.Equals(this));
        }
    }
}
