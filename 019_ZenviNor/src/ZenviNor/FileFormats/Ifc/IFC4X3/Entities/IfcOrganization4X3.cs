using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  This entity defines an organization. Most commonly this will be to define a business that participates on a project
    ///  for which contact persons will be specified or which has a defined role on a project. However, it can also be used
    ///  to define groups, divisions, etc. that do not participate in projects but whose existence is useful in the implementation
    ///  of workflows and other kinds of automation.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOrganization4X3 : IfcEntityBase
    {
        private IfcIdentifier4X3 identification;
        private IfcLabel4X3 name;
        private IfcText4X3 description;
        private IfcCollection<IfcActorRole4X3> roles;
        private IfcCollection<IfcAddress4X3> addresses;
        [EntityAttribute]
        public IfcIdentifier4X3 Identification
        {
            get { return identification; }
            set { identification = value; }
        }
        [EntityAttribute]
        public IfcLabel4X3 Name
        {
            get { return name; }
            set { name = value; }
        }
        [EntityAttribute]
        public IfcText4X3 Description
        {
            get { return description; }
            set { description = value; }
        }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcActorRole4X3))]
        public IfcCollection<IfcActorRole4X3> Roles
        {
            get { return roles; }
            set { roles = value; }
        }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcAddress4X3))]
        public IfcCollection<IfcAddress4X3> Addresses
        {
            get { return addresses; }
            set { addresses = value; }
        }
        private bool IsRelatedOrganizationOf(IfcOrganizationRelationship4X3 relationship)
        {
            return relationship.RelatedOrganizations != null &&
                   relationship.RelatedOrganizations.Contains(this);
        }

        private bool IsRelatingOrganizationOf(IfcOrganizationRelationship4X3 relationship)
        {
            return relationship.RelatingOrganization != null &&
                   relationship.RelatingOrganization.Equals(this);
        }

        private bool IsOrganizationOf(IfcPersonAndOrganization4X3 personAndOrganization)
        {
            return personAndOrganization.TheOrganization != null &&
                   personAndOrganization.TheOrganization.Equals(this);
        }
    }
}
