using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// vCard records of Organizational Properties.
    /// </summary>
    [ComVisible(false)]
    public class VCardOrganizationalRecordset : VCardRecordset
    { 
        /// <summary>
        /// Gets all embedded title records.
        /// </summary>
        //Property contained the job title, functional position or function of the object the vCard represents.
        public VCardTextRecord[] TitleRecords => GetRecordsByName<VCardTextRecord>("TITLE");

        /// <summary>
        /// Gets values of all embedded title records.
        /// </summary>
        //Property contained the job title, functional position or function of the object the vCard represents.
        public string[] Titles => GetRecordsValueByType("TITLE");

        /// <summary>
        /// Gets all embedded role records.
        /// </summary>
        //Property defined the role, occupation, or business category of the object the vCard represents.
        public VCardTextRecord[] RoleRecords => GetRecordsByName<VCardTextRecord>("ROLE");
        
        /// <summary>
        /// Gets values of all embedded role records.
        /// </summary>
        //Property defined the role, occupation, or business category of the object the vCard represents.
        public string[] Roles => GetRecordsValueByType("ROLE");

        /// <summary>
        /// Gets all embedded logo records.
        /// </summary>
        //Property specified an image or photograph information that annotated the logo or another logo of the object the vCard represents.
        public VCardRecord[] LogoRecords => GetRecordsByType("LOGO");

        /// <summary>
        /// Gets all embedded agent records.
        /// </summary>
        //Property specified information about another person who had agent on behalf of the object the vCard represents.
        public VCardRecord[] AgentRecords => GetRecordsByType("AGENT");
        
        /// <summary>
        /// Gets uri values of all embedded agent records.
        /// </summary>
        //Property specified information about another person who had agent on behalf of the object the vCard represents.
        public string[] UriAgents => GetRecordsValueByType("AGENT");
    
        /// <summary>
        /// Gets all embedded organization name records.
        /// </summary>
        //Property specified the name of an organization and any see also.
        public VCardTextRecord[] OrganizationNameRecords => GetRecordsByName<VCardTextRecord>("ORG");

        /// <summary>
        /// Gets values of all embedded organization name records.
        /// </summary>
        //Property specified the name of an organization and any see also.
        public string[] OrganizationNames => GetRecordsValueByType("ORG");

        /// <summary>
        /// Gets all embedded member records.
        /// </summary>
        //Property defined a member of the group. A MEMBER property MUST only be specified within a vCard for a group (i.e., the value of the "KIND" property is "group").
        public VCardTextRecord[] MemberRecords => GetRecordsByName<VCardTextRecord>("MEMBER");
        
        /// <summary>
        /// Gets values of all embedded member records.
        /// </summary>
        //Property defined a member of the group. A MEMBER property MUST only be specified within a vCard for a group (i.e., the value of the "KIND" property is "group").
        public string[] Members => GetRecordsValueByType("MEMBER");

        /// <summary>
        /// Gets all embedded relationship records.
        /// </summary>
        //Property defined a relationship of object the vCard represents to other person or entity.
        public VCardTextRecord[] RelationshipRecords => GetRecordsByName<VCardTextRecord>("RELATED");

        /// <summary>
        /// Get values of all embedded relationship records.
        /// </summary>
        //Property defined a relationship of object the vCard represents to other person or entity.
        public string[] Relationships => GetRecordsValueByType("RELATED");
    }
}
