using ZenviNor.FileFormats.Ifc.IFC4.QueryResultObject;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// An actor role is an association of a behavior (e.g. for a person, supplier) with an actor.
    ///
    /// Forward inverse relationships:
    /// This entity references other entities by an inverse attribute. Those forward inverse relationships are defined
    /// on the respective entity:
    /// IfcActor (via IfcRelAssignsToActor)
    /// IfcActor (via IfcActor.TheActor)
    /// IfcMaterialProperties (via IfcExtendedMaterialProperties.ApplicableOccurrence)
    ///
    /// IFC definition (from IFC4.3 RC1): An actor role is an association of a behavior (e.g. for a person, supplier) with an actor.
    ///
    ///
    /// Pset_ActorRoleCommon is a common property set for all actor roles.
    ///
    /// HISTORY: This entity is new in Release 2.0 of the IFC Schema.
    ///
    /// Note that the inherited Name attribute can be used to name the role, and the Description attribute can be
    /// used to provide additional text explaining the role.
    ///
    /// Definition from IAI: The 'ActorRole' claims that an actor acts in a particular role - either officially, which is indicated by the 'Role' attribute,
    /// or temporarily for specific occasions, then 'UserDefinedRole' attribute is asserted by a string which provides values for that 'IfcLabel'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcActorRole4 : IfcEntityBase
    {
        private IfcRoleEnum4? role;
        private IfcLabel4 userDefinedRole;
        private IfcText4 description;

        /// <summary>
        /// The 'Role' attribute designates a specific role of an actor. If none of the enumerated role suits, then use 'USERDEFINED'.
        ///
        /// HISTORY: This entity is new in Release 2.0 of the IFC Schema.
        ///
        /// Definition from IAI: Explicit assignment of a role that an actor may take part. The roles are officially designated and according to reference standards.
        /// </summary>
        [EntityAttribute]
        public IfcRoleEnum4? Role { get => role; set => role = value; }
        /// <summary>
        /// The 'UserDefinedRole' attribute is asserted in case the string given by the 'Role' attribute is 'USERDEFINED'.
        ///
        /// HISTORY: This entity is new in Release 2.0 of the IFC Schema.
        ///
        /// Definition from IAI: Name of the role, defined by the user and being used for the referenced actor.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4 UserDefinedRole { get => userDefinedRole; set => userDefinedRole = value; }
        /// <summary>
        /// The 'Description' attribute inherited from IfcRoot may optionally provide additional information about the role.
        ///
        /// HISTORY: This entity is new in Release 2.0 of the IFC Schema.
        ///
        /// Definition from IAI: The description that describes the role within the concerned context. The usual name of the role will be moved to the 'Name' attribute.
        /// </summary>
        [EntityAttribute]
        public IfcText4 Description { get => description; set => description = value; }

        private bool IsRelatedResource(IfcExternalReferenceRelationship4 relationship)
        {
            return relationship.RelatedResourceObjects != null && relationship.RelatedResourceObjects.Select<object>(s => s.Value).Contains(this);
        }
    }
}
