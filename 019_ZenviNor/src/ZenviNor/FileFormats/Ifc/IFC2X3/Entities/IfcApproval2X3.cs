using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
    /// <summary>Defines a piece of information, or summarizing terms, about an event.  Examples are: approval, acceptance, certification, qualification, validation, verification.</summary>
    /// <remarks>
    /// 	<para>An Approval describes the situation in which a certain data, process, and/or any product has been approved or certified by a certain authorised authority or a party with a certain qualification to approve such a product.  This entity provides the overall container of such an approval.</para>
    /// 	<para>Approval can be referenced anywhere such audit trail information could be expressed, and can be referenced anywhere from IFC and by anyone claiming conformance with IFC.</para>
    /// 	<para>
    /// 		<i>HISTORY</i> New entity in IFC Release 2.0.</para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcApproval2X3 : IfcEntityBase
    {
        /// <summary>Additional text to further qualify the approval.</summary>
        /// <remarks>
        /// 	<para>Additional text that provides information to qualify an  Approval to further specify how the approval has been obtained,  from where, from whom.</para>
        /// 	<para>The generic text should always be accompanied by the  relation to document information to specify the exact source of the approval.</para>
        /// </remarks>
        /// <value>Optional property of type IfcText. The maximum length of the text is 255 characters.</value>
        [EntityAttribute]
        public IfcText2X3 Description
        {
            get
            {
                return description;
            }
            set
            {
                this.description = value;
            }
        }
        /// <summary>The formal date to which the approval is applicable.</summary>
        /// <remarks>
        /// 	<para>Formal statement of the date at which the approval has been obtained.  The date could be given as plain date or as date and time, depending what is known about the approval and what is relevant to provide here.</para>
        /// 	<para>In the case when only plain date (not as date and time) is given, it is assumed that the approval has been obtained at 12 noon at the given day.</para>
        /// </remarks>
        /// <value>Mandatory attribute of type DateTimeSelect. For temporal validity, the forms of IfcDateAndTime are to be used. If the issue date of a document or drawing should be provided, the forms of IfcCalendarDate can be used.</value>
        [EntityAttribute]
        public IfcDateTimeSelect2X3 ApprovalDateTime
        {
            get
            {
                return approvalDateTime;
            }
            set
            {
                this.approvalDateTime = value;
            }
        }
        /// <summary>An identifier describing the nature of the approval, the degree of its validity. The identifier is given by a user defined and agreed code list for the use on a specific project, plant, or industry.</summary>
        /// <remarks>
        /// 	<para>Provides a unique identifier for the Approval. It is unique due to a coding system, as agreed between the partners of an information exchange. For example "for information only" or "for comments in draft" or "for approval" or "as-built" or "change accepted" or "change requested".</para>
        /// </remarks>
        /// <value>Optional property of type IfcLabel. The maximum length of the text is 255 characters. It might be given through an entry in an agreed identifier list.</value>
        [EntityAttribute]
        public IfcLabel2X3 ApprovalStatus
        {
            get
            {
                return approvalStatus;
            }
            set
            {
                this.approvalStatus = value;
            }
        }
        /// <summary>An identifier describing the level of approval, the level could be also identified by a text which is given by a user defined and agreed code list for the use on a specific project, plant, or industry.</summary>
        /// <remarks>
        /// 	<para>The Level attribute is named identifications of the level at which the approval has been obtained, e.g. "Project Level", "General Design Level", or "Detail Design Level"</para>
        /// 	<para>Note that possible qualifications of the level are possible by the Qualifier attribute.</para>
        /// </remarks>
        /// <value>Optional property of type IfcLabel. The maximum length of the text is 255 characters. It might be given through an entry in an agreed identifier list.</value>
        [EntityAttribute]
        public IfcLabel2X3 ApprovalLevel
        {
            get
            {
                return approvalLevel;
            }
            set
            {
                this.approvalLevel = value;
            }
        }
        /// <summary>Textual description of special constraints or conditions for the approval.</summary>
        /// <value>Optional property of type IfcText. The maximum length of the text is 255 characters.</value>
        [EntityAttribute]
        public IfcText2X3 ApprovalQualifier
        {
            get
            {
                return approvalQualifier;
            }
            set
            {
                this.approvalQualifier = value;
            }
        }
        /// <summary>Common label for approval, which is used mainly to refer to the approval in human dialogue.</summary>
        /// <remarks>
        /// 	<para>The common label is used to provide a meaningful human understandable reference to the approval.</para>
        /// 	<para>It can be used both for internal or external (customer) reference. The common label should not be more than 255 characters long, and shall consist of printable ASCII characters only.</para>
        /// </remarks>
        /// <value>Optional property of type IfcLabel. The maximum length of the text is 255 characters.</value>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return name;
            }
            set
            {
                this.name = value;
            }
        }
        /// <summary>The identifier of an approval, as maintained in the library, or which the Approval describes.</summary>
        /// <remarks>
        /// 	<para>Approval identifier that labels the approval within the life of the project or entity. It may come from an identifier list (like Uniclass, or OCCS), or be the identifier allocated by a database engine to the Approval when it is saved (such as the Microsoft Access Index Field).</para>
        /// </remarks>
        /// <value>Optional property of type IfcIdentifier. The maximum length of the text is 255 characters. It usually is given by an entry in an identifier list.</value>
        [EntityAttribute]
        public IfcIdentifier2X3 Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                this.identifier = value;
            }
        }
        IfcText2X3 description;

        IfcDateTimeSelect2X3 approvalDateTime;

        IfcLabel2X3 approvalStatus;

        IfcLabel2X3 approvalLevel;

        IfcText2X3 approvalQualifier;

        IfcLabel2X3 name;

        IfcIdentifier2X3 identifier;

        bool IsActorRelationshipOfThis(IfcApprovalActorRelationship2X3 relationship)
        {
            if (relationship.Approval != null)
                return relationship.Approval.Equals(this);
            else
                return false;
        }

        bool IsRelatedApprovalOfThis(IfcApprovalRelationship2X3 relationship)
        {
            if (relationship.RelatedApproval != null)
                return relationship.RelatedApproval.Equals(this);
            else
                return false;
        }

        bool IsRelatingApprovalOfThis(IfcApprovalRelationship2X3 relationship)
        {
            if (relationship.RelatingApproval != null)
                return relationship.RelatingApproval.Equals(this);
            else
                return false;
        }

    }

    /// <summary>Defines the relationship between an Approval and the actors  who play a role in the approval.</summary>
    /// <remarks>
    /// 	<para>The ApprovalActorRelationship is an association to connect  approvals to actors.</para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcApprovalActorRelationship2X3 : IfcEntityBase
    {
        /// <summary>The Actor related to the Approval and playing a role defined in the Role attribute.</summary>
        /// <remarks>
        /// 	<para>The Actor who is assigned the Approval.</para>
        /// </remarks>
        /// <value>Mandatory property of type IfcActorSelect.</value>
        [EntityAttribute]
        public IfcActorSelect2X3 Actor
        {
            get
            {
                return actor;
            }
            set
            {
                this.actor = value;
            }
        }
        /// <summary>The Approval to which the Actor is related.</summary>
        /// <remarks>
        /// 	<para>The reference to an Approval which is subject of the attributes Actor and Role.  The Approval to which an Actor is assigned, and which provides the  audit trail information about that approval.</para>
        /// </remarks>
        /// <value>Mandatory attribute of type IfcApproval.</value>
        [EntityAttribute]
        public IfcApproval2X3 Approval
        {
            get
            {
                return approval;
            }
            set
            {
                this.approval = value;
            }
        }
        /// <summary>The role type of the Actor with respect to an Approval.</summary>
        /// <remarks>
        /// 	<para>The Role provides specialisation of the actor in his responsibility for an Approval. For example the Role could relate to an Owner, Developer, Designer (Architect, Client representative, or Mechanical Designer), Constructor, Maintenance and operations personnel.</para>
        /// </remarks>
        /// <value>Mandatory property of type IfcActorRole.</value>
        [EntityAttribute]
        public IfcActorRole2X3 Role
        {
            get
            {
                return role;
            }
            set
            {
                this.role = value;
            }
        }
        IfcActorSelect2X3 actor;

        IfcApproval2X3 approval;

        IfcActorRole2X3 role;

    }

    /// <summary>Defines the relationship between an Approval and the properties for which the approval is provided.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcApprovalPropertyRelationship2X3 : IfcEntityBase
    {
        /// <summary>The properties which are covered by the approval.</summary>
        /// <value>Mandatory set of IfcProperty.</value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProperty2X3))]
        public IfcCollection<IfcProperty2X3> ApprovedProperties
        {
            get
            {
                return approvedProperties;
            }
            set
            {
                this.approvedProperties = value;
            }
        }
        /// <summary>The Approval given for the related properties.</summary>
        /// <value>Mandatory attribute of type IfcApproval.</value>
        [EntityAttribute]
        public IfcApproval2X3 Approval
        {
            get
            {
                return approval;
            }
            set
            {
                this.approval = value;
            }
        }
        IfcCollection<IfcProperty2X3> approvedProperties;

        IfcApproval2X3 approval;

    }

    /// <summary>Defines the relationship that exists between two Approval objects, where one Approval relates to  another Approval in a specific context.</summary>
    /// <remarks>
    /// 	<para>This relationship allows an approval to be broadcast  across a number of products or individuals.</para>
    /// 	<para>It should be noted that this relationship and the relationship IfcApprovalActorRelationship are two distinct relationships on approval objects.</para>
    /// 	<para>
    /// 		<i>HISTORY</i> New entity in IFC Release 2.0.</para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcApprovalRelationship2X3 : IfcEntityBase
    {
        /// <summary>The Approval that is related to the relating approval.</summary>
        /// <value>Mandatory attribute of type IfcApproval.</value>
        [EntityAttribute]
        public IfcApproval2X3 RelatedApproval
        {
            get
            {
                return relatedApproval;
            }
            set
            {
                this.relatedApproval = value;
            }
        }
        /// <summary>Reference to the Approval,  to which the approval described in RelatedApproval  is assigned.</summary>
        /// <value>Mandatory attribute of type IfcApproval.</value>
        [EntityAttribute]
        public IfcApproval2X3 RelatingApproval
        {
            get
            {
                return relatingApproval;
            }
            set
            {
                this.relatingApproval = value;
            }
        }
        /// <summary>Descriptive text qualifying the relationship of the related to the relating approval.</summary>
        /// <value>Optional property of type IfcText. The maximum length of the text is 255 characters.</value>
        [EntityAttribute]
        public IfcText2X3 Description
        {
            get
            {
                return description;
            }
            set
            {
                this.description = value;
            }
        }
        /// <summary>Label qualifying the relationship of the related to the relating approval.</summary>
        /// <value>Property of type IfcLabel. The maximum length of the text is 255 characters.</value>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return name;
            }
            set
            {
                this.name = value;
            }
        }
        IfcApproval2X3 relatedApproval;

        IfcApproval2X3 relatingApproval;

        IfcText2X3 description;

        IfcLabel2X3 name;

    }
    #endregion
}
