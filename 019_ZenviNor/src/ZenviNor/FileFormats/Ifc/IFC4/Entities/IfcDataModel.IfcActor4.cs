using ZenviNor.FileFormats.Ifc.IFC4.QueryResultObject;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// An actor is the actual person (or possible also software or machine that performs a sequence of actions - as
    /// bearer of an occupation or a person type.
    ///
    /// NOTE  Person or organization is the external agency that perform actions in their corresponding role, and
    /// could also be defined in a human resource system outside the scope of IFC. Therefore the entity person and
    /// organization are not included in the IFC schema itself.
    ///
    /// HISTORY New entity in IFC Release 1.0
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcActor4 : IfcObject4
    {
        private IfcActorSelect4 theActor;
        /// <summary>
        /// Specifies the Actor that is assigned to the occupation.This actor may either be an individual person or an
        /// organization. .
        ///
        /// HISTORY New entity in IFC Release 1.0
        /// </summary>
        [EntityAttribute]
        public IfcActorSelect4 TheActor { get => theActor; set => theActor = value; }

        private bool IsRelatingActor(IfcRelAssignsToActor4 relation)
        {
            return relation.RelatingActor != null && relation.RelatingActor.Equals(this);
        }
    }
}
